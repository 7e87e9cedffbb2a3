using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace YGlobalDefinitions
{
    /// <summary>
    /// Базовый класс для оператора, применимый в конечных автоматах, выполняющих роль проверки, имеет механизм сравнения для проеврки дубликатов
    /// </summary>
    [Serializable]
    public abstract class YOpType
    {
        /// <summary>
        /// When set on the stored last operator, no newly read operator may replace it, whatever
        /// its kind.
        /// </summary>
        public bool PreventOpReplace = false;

        /// <summary>
        /// Этот оператор должен заменить последнее сктрое в случае нескольких подряд <br/>
        /// В подавляющем большинстве случаев это идентификатор (бинпод обычно числовой пишется, а не ТОЧНО_МОЙ_ИДЕНТИФИКАТОР)
        /// </summary>
        public virtual bool ReplaceLastIdent
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// В случае замены оператора разными типами, вызывается эта функция <br/>
        /// Если функция вернет истину, то последний оператор будет заменен на этот
        /// </summary>
        /// <param name="LastOp">Последний оператор, которого нужно сравнить с этим операторо, не равен данному оператору</param>
        protected virtual bool p_ReplaceLastDiffOp(YOpType LastOp)
        {
            return false;
        }
        /// <summary>
        /// Получает булевское значение, обозначающее, что оператор нужно заменять
        /// </summary>
        /// <param name="LastOp">Храним здесь последний оператор, он уже есть.</param>
        /// <returns>True , если нужно заменить LastOp на это значене</returns>
        public bool CanReplaceOp(YOpType LastOp)
        {
            // The block is read from the stored operator LastOp, not from the new one.
            if (LastOp.PreventOpReplace)
                return false;
            // IsInstanceOfType also accepts subclasses, so a stored operator of a derived kind is
            // replaced too.
            if (this.ReplaceLastIdent && this.GetType().IsInstanceOfType(LastOp))
            {
                return true;
            }
            return p_ReplaceLastDiffOp(LastOp);
        }


        // Проверяет, содержит ли текущий оператор информацию о представлени, только для интерфейса
        public virtual bool ResizeIfNeeded
        {
            get
            {
                return false;
            }
        }

        public static bool operator ==(YOpType o1, YOpType o2)
        {
            // The casts to object compare references and keep this operator from calling itself.
            if ((object)o1 == null || (object)o2 == null)
            {
                if ((object)o1 == (object)o2)
                    return true;
                else
                    return false;
            }

            // Equal when either type derives from the other. Two sibling subclasses are unequal
            // even though each equals their common base.
            if (o1.GetType().IsInstanceOfType(o2))
                return true;

            // иначе проверим наоборот
            if (o2.GetType().IsInstanceOfType(o1))
                return true;

            return false;
        }
        public static bool operator !=(YOpType o1, YOpType o2)
        {
            return !(o1 == o2);
        }

        public override bool Equals(Object obj)
        {
            if (obj is YOpType)
            {
                return this == (YOpType)obj;
            }
            else
            {
                return (this as Object) == obj;
            }
        }

        /// <summary>
        /// Equal operators (one type derives from the other) share the topmost non-abstract type
        /// of their line, whose hash code is used.
        /// </summary>
        public override int GetHashCode()
        {
            Type top = GetType();
            for (Type t = top; t != typeof(YOpType); t = t.BaseType)
                if (!t.IsAbstract)
                    top = t;
            return top.GetHashCode();
        }

    }
}

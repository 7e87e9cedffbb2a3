/*
 * A SortedList whose Remove ignores keys that are not present, whose ToString joins the values
 * with commas, and whose DisposeAndClear disposes each disposable key and value before emptying
 * the list.
 */
using System;
using System.Collections;

using System.Text;

namespace YSurgery
{
    [Serializable]
    public class YSortedList : SortedList
    {
        public YSortedList()
        {
        }

        public YSortedList(IDictionary dic) : base(dic)
        {
        }

        public override void Remove(object key)
        {
            if (Contains(key))
                base.Remove(key);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach (DictionaryEntry de in this)
            {
                // Each value is cast to string, so a list holding other value types throws
                // InvalidCastException here.
                sb.Append((string)de.Value);
                sb.Append(", ");
            }

            // Drops the trailing separator, so values a and b give "a, b"; an empty list yields an
            // empty string.
            if (sb.Length > 0)
                sb.Remove(sb.Length - ", ".Length, ", ".Length);

            return sb.ToString();
        }

        public void DisposeAndClear()
        {
            foreach (DictionaryEntry de in this)
            {
                if (de.Key is IDisposable)
                    ((IDisposable)de.Key).Dispose();
                if (de.Value is IDisposable)
                    ((IDisposable)de.Value).Dispose();
            }
            Clear();
        }

    }
}

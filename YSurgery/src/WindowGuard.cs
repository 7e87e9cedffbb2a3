using System;

namespace YSurgery
{
    public class WindowGuard : ICloneable
    {
        #region var
        public uint SequenceNumber = 0;
        public long ActivatedTick = 0;
        private long lockTick = 0;
        public long LockTick { get { return lockTick; } }
        private YGlobalDefinitions.WindowID windowId = YGlobalDefinitions.WindowID.FromHandle(IntPtr.Zero);
        private bool hold = false;
        public bool IsLocked
        { 
            get { return isLocked; } 
            set
            {
                // Locking stamps LockTick; unlocking leaves the previous stamp in place.
                if (value)
                {
                    lockTick = YGlobalDefinitions.Utilities.CurrentTimeMillis();
                }
                isLocked = value;
            }
        }
        /// <summary>
        /// Starts locked, so IsRepeatClick returns false until Arm is called.
        /// </summary>
        private bool isLocked = true;
        #endregion var

        public WindowGuard()
        {
        }

        /// <summary>
        /// Shallow copy: the clone shares the stored window id and tick values.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public YWinBase Window
        {
            get
            {
                return YWinBase.GetYWindow(windowId);
            }

            set
            {
                windowId = YWinBase.GetWinID(value);
            }
        }

        public bool IsRepeatClick(YWinBase window)
        {
            YWinBase target = this.Window;

            if (target == null)
            {
                // With no resolvable target, the outcome depends on the stored id; otherwise the
                // clicked window's TopLevelParent stands in as the target.
                if (windowId.IsEmpty())
                {
                    return false;
                }

                target = window.TopLevelParent;
            }

            // A click counts as a repeat only while armed, on the same OwnerProcess as the target, and for a
            // window created before arming; windows created after arming are never treated as
            // repeats.
            bool matches = !this.IsLocked && target.OwnerProcess == window.OwnerProcess && window.CreateTickTime < this.ActivatedTick;
            if (matches)
            {
                if (target.HasIgnoredControls && window.IsIgnoredControlRelated(target)
                    || (target == window || window.IsChild(target)))
                {
                    return true;
                }
            }

            return false;
        }

        public void Arm(YWinBase window)
        {
            Arm(window, false);
        }

        public void Arm(YWinBase window, bool hold)
        {
            // ActivatedTick is set before unlocking so the creation-time check compares against
            // this arming.
            this.ActivatedTick = YGlobalDefinitions.Utilities.CurrentTimeMillis();
            this.IsLocked = false;
            this.Window = window;
            this.hold = hold;
        }
    }
}

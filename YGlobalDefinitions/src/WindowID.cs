/*
 * Identifies a window by a pair of pointer values that are compared field by field, and can build
 * one from a single window handle.
 */
using System;

namespace YGlobalDefinitions {
    [Serializable]
    public struct WindowID {
        public IntPtr Handle;
        public IntPtr hExtra;

        public static bool operator ==(WindowID ID1, WindowID ID2) {
            return ((ID1.Handle == ID2.Handle) && (ID1.hExtra == ID2.hExtra));
        }
        public static bool operator !=(WindowID ID1, WindowID ID2) {
            return !(ID1 == ID2);
        }
        public override bool Equals(object obj) {
            return ((obj is WindowID) && (((WindowID)obj) == this));
        }
        /// <summary>
        /// Both fields feed the hash, so IDs that are equal under == get equal hashes.
        /// </summary>
        public override int GetHashCode() {
            return Utilities.MakeLParam(Handle, hExtra);
        }

        /// <summary>
        /// FromHandle(IntPtr.Zero) gives an empty ID, since both fields are then zero.
        /// </summary>
        public bool IsEmpty() {
            return ((hExtra == IntPtr.Zero) && (Handle == IntPtr.Zero));
        }
        public static WindowID FromHandle(IntPtr hWnd) {
            WindowID ID;
            ID.Handle = hWnd;
            ID.hExtra = IntPtr.Zero;
            return ID;
        }
    }
}

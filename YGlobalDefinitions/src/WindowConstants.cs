/*
 * Collects Win32 style, flag and state values as uint constants inside abstract nested classes of
 * WindowConstants, which act only as named groups. It also converts a native rectangle into a
 * System.Drawing.Rectangle. ButtonState holds the one call into native code, a SendMessageW
 * request that reads a button's check state.
 */
namespace YGlobalDefinitions
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Security;

#pragma warning disable 1591, 1573

    /// <summary>
    /// Holds the conversion from NativeRect to Rectangle that interop code uses.
    /// </summary>
    public class RectangleConverter
    {
        /// <summary>
        /// The code reads the memory at r as four consecutive ints in left, top, right, bottom
        /// order. FromLTRB then computes the size, so (10, 20, 110, 70) becomes X 10, Y 20, Width
        /// 100, Height 50.
        /// </summary>
        internal static unsafe Rectangle FromNativeRect(
            NativeRect *r)
        {
            return Rectangle.FromLTRB(
                ((int*)r)[0],
                ((int*)r)[1],
                ((int*)r)[2],
                ((int*)r)[3]);
        }
    }

    /// <summary>
    /// Abstract and never instantiated; the nested classes only group constants by the kind of
    /// value they describe.
    /// </summary>
    public abstract class WindowConstants
    {
        /// <summary>
        /// Window style bits, combined with OR and tested against styles read through
        /// GetWindowLongW.
        /// </summary>
        public abstract class WindowStyles

        {

            public const uint Visible = ((uint)(0x10000000));

            public const uint Maximized = ((uint)(0x01000000));

            public const uint Border = ((uint)(0x20000000));

            /// <summary>
            /// Caption covers two bits, 0x00800000 and 0x00400000. The second bit is also
            /// ClipChildren, so test it with (style &amp; Caption) == Caption rather than with a
            /// nonzero check.
            /// </summary>
            public const uint Caption = ((uint)(0x00C00000));

            public const uint SysMenu = ((uint)(0x00200000));

            public const uint ThickFrame = ((uint)(0x00100000));

            public const uint MinimizeBox = ((uint)(0x00080000));

            public const uint Disabled = ((uint)(0x08000000));

            public const uint MaximizeBox = ((uint)(0x00040000));

            public const uint TabStop = ((uint)(0x04000000));

            public const uint ClipSiblings = ((uint)(0x00002000));

            public const uint ClipChildren = ((uint)(0x00400000));
        }

        /// <summary>
        /// Several of these values share bits, so OR-ing two of them can give a third: RadioFlag |
        /// UncheckedFlag is 0x3, the same as PopupFlag.
        /// </summary>
        public abstract class MenuFlags

        {

            public const uint Sizing = ((uint)(0x80));

            public const uint SeparatorFlag = ((uint)(0xB));

            public const uint PopupFlag = ((uint)(0x3));

            public const uint CheckedFlag = ((uint)(0xE));

            public const uint DisabledFlag = ((uint)(0xF));

            public const uint StringFlag = ((uint)(0xD));

            public const uint BitmapFlag = ((uint)(0xA));

            public const uint RadioFlag = ((uint)(0x2));

            public const uint UncheckedFlag = ((uint)(0x1));
        }

        /// <summary>
        /// Most of these are whole codes from 0x0 to 0xB rather than bits, and ShowNormal and
        /// ShowOpen are both 0. ShowDefaultSize and ShowFrame lie outside that range.
        /// </summary>
        public abstract class ShowFlags

        {

            public const uint ShowNormal = ((uint)(0x0));

            public const uint ShowMaximized = ((uint)(0x5));

            public const uint ShowMinimized = ((uint)(0x6));

            public const uint ShowHidden = ((uint)(0x3));

            public const uint ShowMinNoActive = ((uint)(0x2));

            public const uint ShowDefault = ((uint)(0x9));

            public const uint ShowNoActivate = ((uint)(0x1));

            public const uint ShowNa = ((uint)(0x7));

            public const uint ShowOpen = ((uint)(0x0));

            public const uint ShowRestore = ((uint)(0x4));

            public const uint ShowDefaultSize = ((uint)(0x1000));

            public const uint ShowTransition = ((uint)(0xB));

            public const uint ShowSelect = ((uint)(0x8));

            public const uint ShowFrame = ((uint)(0x20));
        }

        public abstract class ClassStyles

        {

            public const uint StaticStyle = ((uint)(0x4));

            public const uint ToolWindowStyle = ((uint)(0x2000));

            public const uint ClassDoubleClicks = ((uint)(0x20));

            public const uint ClassNoClose = ((uint)(0x800));
        }

        /// <summary>
        /// ButtonBorder and ButtonFrame have the same values as ExtBorder and ExtFrame, so check
        /// which group a value came from before you interpret it.
        /// </summary>
        public abstract class ControlStyles

        {

            public const uint ButtonBorder = ((uint)(0x10));

            public const uint ButtonFrame = ((uint)(0x20));

            public const uint ButtonTopmost = ((uint)(0x200));
        }

        public abstract class ExtendedControlStyles

        {

            public const uint ExtBorder = ((uint)(0x10));

            public const uint ExtFrame = ((uint)(0x20));

            public const uint ExtTopmost = ((uint)(0x40));

            public const uint ExtToolWindow = ((uint)(0x8));

            public const uint ExtClientEdge = ((uint)(0x800));
        }

        /// <summary>
        /// ButtonIndeterminate has the same value as ButtonAutoCheck, 0x4, so a mask cannot tell
        /// them apart.
        /// </summary>
        public abstract class ButtonState

        {

            public const uint ButtonNoPrefix = ((uint)(0x400));

            public const uint ButtonAutoCheck = ((uint)(0x4));

            public const uint ButtonUnchecked = ((uint)(0x1));

            public const uint ButtonChecked = ((uint)(0x3));

            public const uint ButtonIndeterminate = ((uint)(0x4));

            /// <summary>
            /// True only when every bit of flags is set in the button's check state (BM_GETCHECK), so
            /// flags of 0 always gives true. For example, with ButtonChecked (0x3) a result of 0x1
            /// gives false.
            /// </summary>
            public static unsafe bool IsButtonChecked(IntPtr handle, uint flags)
            {
                // The int result is reinterpreted as uint, so a negative return keeps its bit
                // pattern and has its high bits set.
                uint checkState = (uint)NativeMethods.SendMessageW((WindowHandle*)handle.ToPointer(), 0xF0u, 0u, 0);

                // With flags 0x3 and a state of 0x3 this is true; with a state of 0x4 it is false.
                return (checkState & flags) == flags;
            }
        }

        public abstract class ListViewStyles

        {

            public const uint ListViewFullRow = ((uint)(0x1000));

            public const uint ListViewGridLines = ((uint)(0x800));
        }

        public abstract class TabStyles

        {

            public const uint TabFixedSize = ((uint)(0x100));
        }

        public abstract class ScrollStyles

        {

            public const uint ScrollHorizontal = ((uint)(0x2000));
        }
    }

#pragma warning restore 1591, 1573
}

/*
 * Wraps NativeMethods calls for Windows Forms code, so callers pass a Control or an IntPtr instead
 * of native pointers. The theme state is read once, in the static constructor, and cached.
 * Scrolling works by sending WM_VSCROLL messages to the control's handle. A managed Bitmap can be
 * copied into a GDI bitmap that matches the screen, with the screen DC and the memory DC released
 * before the method returns.
 */
namespace YGlobalDefinitions
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

#pragma warning disable 1591

    public partial class WindowHelper
    {
        private const uint WM_VSCROLL = 0x0115;

        private const int LOGPIXELSX = 88;

        private const int LOGPIXELSY = 90;

        /// <summary>
        /// Set only by Initialize, so a theme change after the class is first used is not seen.
        /// </summary>
        private static bool isThemed;

        static WindowHelper()
        {
            Initialize();
        }

        public static bool IsThemed()
        {
            return isThemed;
        }

        /// <summary>
        /// Themed drawing is on when visual styles are on for this program and
        /// active on the desktop.
        /// </summary>
        private static void Initialize()
        {
            isThemed = NativeMethods.IsAppThemed() && NativeMethods.IsThemeActive();
        }

        public static unsafe void ScrollByLines(Control control, int lines)
        {
            // One message is sent per line: lines = -3 sends three messages with wParam 0, lines =
            // 2 sends two with wParam 1, and lines = 0 sends none.
            int count = Math.Abs(lines);

            for (int i = 0; i < count; i++)
            {
                uint direction = lines < 0 ? 0u : 1u;
                // Reading Control.Handle creates the window handle if the control does not have
                // one yet.
                IntPtr handle = control.Handle;

                NativeMethods.SendMessageW((WindowHandle*)handle.ToPointer(), WM_VSCROLL, direction, 0);
            }
        }

        public static unsafe void ScrollToTop(Control control)
        {
            IntPtr handle = control.Handle;

            NativeMethods.SendMessageW((WindowHandle*)handle.ToPointer(), WM_VSCROLL, 6u, 0);
        }

        public static unsafe void ScrollToBottom(Control control)
        {
            IntPtr handle = control.Handle;

            NativeMethods.SendMessageW((WindowHandle*)handle.ToPointer(), WM_VSCROLL, 7u, 0);
        }

        public static unsafe int GetControlId(IntPtr handle)
        {
            return NativeMethods.GetDlgCtrlID((WindowHandle*)handle.ToPointer());
        }

        public static unsafe IntPtr CreateScreenCompatibleBitmap(Bitmap bitmap)
        {
            // A null window gives the screen DC, which supplies both the DPI and the bitmap
            // format.
            DeviceContext* screenDc = NativeMethods.GetDC(null);

            if (screenDc == null)
            {
                // When no screen DC is available, the method returns a zero handle and leaves the
                // bitmap untouched.
                return new IntPtr(0);
            }

            Graphics graphics = null;
            DeviceContext* memoryDc = null;
            BitmapHandle* bitmapHandle = null;
            float oldHorizontalResolution = 0;
            float oldVerticalResolution = 0;

            try
            {
                oldHorizontalResolution = bitmap.HorizontalResolution;
                oldVerticalResolution = bitmap.VerticalResolution;

                float dpiX = NativeMethods.GetDeviceCaps(screenDc, LOGPIXELSX);
                float dpiY = NativeMethods.GetDeviceCaps(screenDc, LOGPIXELSY);
                // DrawImage at a point scales by the image's resolution, so setting it to the
                // screen DPI draws the bitmap at one device pixel per image pixel. For example, a
                // 96 DPI bitmap on a 120 DPI screen would otherwise be stretched by 120/96.
                bitmap.SetResolution(dpiX, dpiY);

                memoryDc = NativeMethods.CreateCompatibleDC(screenDc);
                bitmapHandle = NativeMethods.CreateCompatibleBitmap(screenDc, bitmap.Width, bitmap.Height);
                NativeMethods.SelectObject(memoryDc, bitmapHandle);

                graphics = Graphics.FromHdc(new IntPtr(memoryDc));
                graphics.DrawImage(bitmap, 0, 0);
            }
            finally
            {
                // Runs even when drawing throws, so the caller's Bitmap always gets its original
                // resolution back.
                bitmap.SetResolution(oldHorizontalResolution, oldVerticalResolution);

                if (graphics != null)
                {
                    graphics.Dispose();
                }

                // The bitmap stays alive after its DC is deleted. The caller owns the returned
                // handle and frees it with DeleteObject.
                NativeMethods.DeleteDC(memoryDc);
                NativeMethods.ReleaseDC(null, screenDc);
            }

            return new IntPtr(bitmapHandle);
        }

        public static int LowWord(int value)
        {
            // For 0x00030002, LowWord returns 2 and HighWord returns 3.
            return (ushort)(value & 0xFFFF);
        }

        public static int HighWord(int value)
        {
            // The shift keeps the sign, and the ushort cast then keeps only 16 bits, so -1 gives
            // 65535 from both methods.
            return (ushort)(value >> 16);
        }
    }

#pragma warning restore 1591
}

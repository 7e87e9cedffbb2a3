using System;

namespace CComponents
{
	public partial class CaptureControl
	{
		/// <summary>
		/// Marks the window under the cursor: a window of another process becomes the captured
		/// window and is shown inverted until EndCapture repaints it.
		/// </summary>
		private unsafe void MarkWindowUnderCursor()
		{
			System.Drawing.Point cursor = System.Windows.Forms.Cursor.Position;
			ScreenPoint point = new ScreenPoint { X = cursor.X, Y = cursor.Y };
			WindowHandle* window = NativeMethods.WindowFromPoint(point);
			uint windowProcess = 0;
			NativeMethods.GetWindowThreadProcessId(window, &windowProcess);
			if (window == null || windowProcess == (uint)processId)
			{
				return;
			}
			capturedWindow = new IntPtr(window);

			ScreenRect area;
			NativeMethods.GetWindowRect(window, &area);
			NativeMethods.OffsetRect(&area, -area.Left, -area.Top);
			DeviceContext* context = NativeMethods.GetWindowDC(window);
			NativeMethods.InvertRect(context, &area);
			NativeMethods.ReleaseDC(window, context);
		}
	}
}

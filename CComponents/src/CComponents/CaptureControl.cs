/*
 * Captures the mouse for this control and reports the end of the capture through the CaptureSet
 * event. BeginCapture takes the capture and sets isCapturing. While capturing, WndProc watches for
 * deactivation and cancel-mode messages and calls EndCapture, which releases the capture, repaints
 * any window held in capturedWindow and raises CaptureSet. mouseWasPressed is set by OnMouseDown,
 * and once it is set a deactivation no longer ends the capture.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using YGlobalDefinitions;

namespace CComponents
{
	public partial class CaptureControl : System.Windows.Forms.Control
	{
		#region Constants
		private const int WM_ACTIVATE = 0x06;
		private const int WM_CANCELMODE = 0x1F;
		private const uint RDW_INVALIDATE = 0x0001;
		private const uint RDW_ALLCHILDREN = 0x0080;
		private const uint RDW_UPDATENOW = 0x0100;
		private const uint RDW_FRAME = 0x0400;
		#endregion

		#region Constructors
		public CaptureControl()
		{
			captureSet = null;

			processId = (int) NativeMethods.GetCurrentProcessId();
		}

		#endregion

		#region Methods
		/// <summary>
		/// The cursor moves to position after the capture is taken, and mouseWasPressed is reset so
		/// only presses after this call count.
		/// </summary>
		public unsafe void BeginCapture(Point position)
		{
			NativeMethods.SetCapture((WindowHandle*)Handle.ToPointer());

			System.Windows.Forms.Cursor.Position = position;
			
			MarkWindowUnderCursor();
			
			mouseWasPressed = false;
			isCapturing = true;
		}
		
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if(isCapturing)
			{
				switch(m.Msg)
				{
					case WM_ACTIVATE:
					{
						// A low word of zero in wParam means the window is being deactivated; if
						// nothing was pressed yet, the capture ends and reports an empty
						// rectangle.
						if(!mouseWasPressed && (ushort)((long)m.WParam & 0xffff) == 0)
						{
							EndCapture( new Rectangle());
						}
						break;
					}
					case WM_CANCELMODE:
					{
						EndCapture( new Rectangle());
						break;
					}
				}
			}
			// Every message still reaches the base handler, including the ones that ended the
			// capture.
			base.WndProc( ref m );
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			mouseWasPressed = true;
			base.OnMouseDown(e);
		}
		#endregion
		
		#region Events
		public event CaptureEventHandler CaptureSet
		{
			[method: MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				captureSet = (CaptureEventHandler)Delegate.Combine(captureSet, value);
			} 
			[method: MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				captureSet = (CaptureEventHandler)Delegate.Remove(captureSet, value);
			}
		}
		#endregion

		#region helpers
		protected unsafe void EndCapture(Rectangle area)
		{
			NativeMethods.ReleaseCapture();

			// The flag is cleared before the event is raised, so CaptureSet handlers see the
			// control as no longer capturing.
			isCapturing = false;

			if( capturedWindow != new IntPtr(0))
			{
				RefreshWindow((WindowHandle*)capturedWindow.ToPointer());
			}

			capturedWindow = new IntPtr(0);

			if( captureSet != null)
			{
				raise_CaptureSet(this, new CaptureEventArgs(area));
			}
		}
		
		
		protected unsafe void RefreshWindow(WindowHandle* window)
		{
			if( window == null) return;

			NativeMethods.InvalidateRect( window, null, 1);

			NativeMethods.UpdateWindow( window);

			NativeMethods.RedrawWindow(window, null, null, RDW_INVALIDATE | RDW_ALLCHILDREN | RDW_UPDATENOW | RDW_FRAME);
		}

		/// <summary>
		/// This is synchronized on the instance like the add and remove accessors, so raising the
		/// event cannot interleave with a subscription change.
		/// </summary>
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		protected void raise_CaptureSet(object sender, CaptureEventArgs e)
		{
			if( captureSet != null)
			captureSet(sender, e);
		}
		#endregion

		#region Class fields
		private CaptureEventHandler captureSet;

		private bool isCapturing = false;
		private bool mouseWasPressed = false;

		private IntPtr capturedWindow;

		private int processId;
		#endregion
	}
}

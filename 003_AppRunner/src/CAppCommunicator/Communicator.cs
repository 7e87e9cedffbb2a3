using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using YGlobalDefinitions;
using YSurgery;

namespace CAppCommunicator
{
	/// <summary>
	/// The player's hold on the target application: taking control starts the library's playback
	/// state and brings the target's top window to the front; releasing ends it.
	/// </summary>
	public abstract class Communicator
	{
		/// <summary>the top window of the application being played, once the engine has found it.</summary>
		public static IntPtr TargetWindow;

		[DllImport("user32.dll")]
		private static extern int SetForegroundWindow(IntPtr hWnd);

		public static bool IsUnderControl
		{
			get { return PlaybackState.bInit; }
		}

		public static void ActivateWindow()
		{
			if (!Globals.IsRunning)
				Globals.Initialize();
			PlaybackState.bInit = true;
			if (TargetWindow != IntPtr.Zero && SetForegroundWindow(TargetWindow) == 0)
				throw new YControlNotFoundException();
		}

		public static void ReleaseControl()
		{
			PlaybackState.bInit = false;
			if (Globals.IsRunning)
				Globals.Terminate();
		}
	}

	/// <summary>
	/// Reports Ctrl+Shift+key presses in the player; a press a handler marks as handled goes no
	/// further. It watches the player's message loop from the first subscription on.
	/// </summary>
	public class KeyboardMonitor : IMessageFilter
	{
		private const int WM_KEYDOWN = 0x100;
		private static SpecialKeysEventHandler ctrlShiftKeyPress;
		private static KeyboardMonitor filter;

		public static event SpecialKeysEventHandler OnCtrlShiftKeyPress
		{
			add
			{
				if (filter == null)
				{
					filter = new KeyboardMonitor();
					Application.AddMessageFilter(filter);
				}
				ctrlShiftKeyPress += value;
			}
			remove { ctrlShiftKeyPress -= value; }
		}

		public bool PreFilterMessage(ref Message m)
		{
			if (m.Msg != WM_KEYDOWN || Control.ModifierKeys != (Keys.Control | Keys.Shift) || ctrlShiftKeyPress == null)
				return false;
			SpecialKeysEventArgs args = new SpecialKeysEventArgs((Keys)m.WParam.ToInt32() & Keys.KeyCode);
			ctrlShiftKeyPress(this, args);
			return args.Handled;
		}
	}
}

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
			TargetWindow = IntPtr.Zero;
			if (Globals.IsRunning)
				Globals.Terminate();
		}
	}

	/// <summary>
	/// Reports Ctrl+Shift+key presses in the player; a press a handler marks as handled goes no
	/// further. It watches the player's message loop from the first subscription on, and the keys
	/// registered as hot keys whichever window is in front.
	/// </summary>
	public class KeyboardMonitor : IMessageFilter
	{
		private const int WM_KEYDOWN = 0x100, WM_HOTKEY = 0x312;
		private const uint MOD_CONTROL = 0x2, MOD_SHIFT = 0x4;
		private static SpecialKeysEventHandler ctrlShiftKeyPress;
		private static KeyboardMonitor filter;
		private static Keys[] hotKeys = new Keys[0];

		[DllImport("user32.dll")]
		private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint modifiers, uint key);

		[DllImport("user32.dll")]
		private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		/// <summary>Ctrl+Shift+each key reaches the handlers from any window, until released.</summary>
		public static void RegisterHotKeys(params Keys[] keys)
		{
			hotKeys = keys;
			for (int i = 0; i < keys.Length; i++)
				RegisterHotKey(IntPtr.Zero, i + 1, MOD_CONTROL | MOD_SHIFT, (uint)keys[i]);
		}

		public static void ReleaseHotKeys()
		{
			for (int i = 0; i < hotKeys.Length; i++)
				UnregisterHotKey(IntPtr.Zero, i + 1);
			hotKeys = new Keys[0];
		}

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
			bool hotKey = m.Msg == WM_HOTKEY;
			if (!hotKey && (m.Msg != WM_KEYDOWN || Control.ModifierKeys != (Keys.Control | Keys.Shift)) || ctrlShiftKeyPress == null)
				return false;
			Keys key = hotKey ? (Keys)(m.LParam.ToInt64() >> 16 & 0xFFFF) : (Keys)m.WParam.ToInt32() & Keys.KeyCode;
			SpecialKeysEventArgs args = new SpecialKeysEventArgs(key);
			ctrlShiftKeyPress(this, args);
			return args.Handled;
		}
	}
}

using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using YGlobalDefinitions;
using YGlobalDefinitions.YOpTypes;
using YOpType = YGlobalDefinitions.YOpType;
using YSurgery;
using YSurgery.YWindows;

namespace CPlayBack
{
	/// <summary>
	/// Plays recorded operations on the target application's windows: it waits its turn, finds the
	/// live window the operation's preserved window stands for, and performs the operation on it
	/// through window messages and input. A failure throws the matching playback exception.
	/// </summary>
	public class PlaybackEngine : IDisposable
	{
		/// <summary>the playing speed, in percent of the fastest: 100 plays without waiting.</summary>
		public static int SpeedPercent;

		/// <summary>the wait between two steps at speed 0.</summary>
		private const int SlowestStepMs = 2000;

		private bool disposed;

		public void PlayOperation(YOperation op)
		{
			Wait(SlowestStepMs * (100 - SpeedPercent) / 100);
			IntPtr window = FindLiveWindow(op.WinClone);
			if (!Win32.IsWindowEnabled(window))
				throw new YControlDisabledException();
			if (op.EventData != null)
				Play(op, window, op.EventData);
			else
				PlayByType(op.OpType, window);
		}

		public void Dispose()
		{
			disposed = true;
		}

		#region Waiting
		/// <summary>
		/// Waits the given time and as long as playback is paused, pumping the player's messages
		/// so Pause and Stop still work; ends with the cancel exception once control is released.
		/// </summary>
		private void Wait(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			do
			{
				Application.DoEvents();
				if (disposed || !PlaybackState.bInit)
					throw new YStopException(null);
				Thread.Sleep(10);
			}
			while (PlaybackState.Pause || DateTime.Now < end);
		}
		#endregion

		#region Finding the window
		/// <summary>
		/// The top window by class and text, then each child down the preserved chain by control
		/// id, class and text. The top window is brought to the front and, when the option says so,
		/// given its recorded size.
		/// </summary>
		private IntPtr FindLiveWindow(YWinPreserved clone)
		{
			Stack chain = new Stack();
			for (YWinBase win = clone; win != null; win = win.Parent)
				chain.Push(win);
			YWinBase top = (YWinBase)chain.Pop();
			IntPtr window = Win32.FindWindowW(top.ClassName, top.Text);
			if (window == IntPtr.Zero)
				throw new YControlNotFoundException();
			CAppCommunicator.Communicator.TargetWindow = window;
			Win32.SetForegroundWindow(window);
			if (AppSettingsStore.GetBool(AppSettingsStore.ResizeWinOnPlayKey))
				Win32.SetWindowPos(window, IntPtr.Zero, 0, 0, top.TotalSize.Width, top.TotalSize.Height, Win32.SWP_NOMOVE | Win32.SWP_NOZORDER);
			while (chain.Count > 0)
				window = FindChild(window, (YWinBase)chain.Pop());
			return window;
		}

		private IntPtr FindChild(IntPtr parent, YWinBase clone)
		{
			IntPtr child = IntPtr.Zero;
			while ((child = Win32.FindWindowExW(parent, child, clone.ClassName, null)) != IntPtr.Zero)
			{
				if (clone.GetControlID != 0 ? Win32.GetDlgCtrlID(child) == clone.GetControlID : Win32.GetText(child) == clone.Text)
					return child;
			}
			throw new YControlNotFoundException();
		}
		#endregion

		#region Performing
		private void Play(YOperation op, IntPtr window, YPlay data)
		{
			if (data is YPlayMouseDrag)
				Drag(op.OpType, window, ((YPlayMouseDrag)data).StartPos, ((YPlayMouseDrag)data).EndPos);
			else if (data is YPlayMouse)
				Click(op.OpType, window, ((YPlayMouse)data).StartPos);
			else if (data is YPlayContextMenu)
				Click(new Mouse_RClick(), window, ((YPlayContextMenu)data).MousePos);
			else if (data is YPlayKeyDown)
				PressKey(window, ((YPlayKeyDown)data).key, ((YPlayKeyDown)data).ModifierKeys);
			else if (data is YPlayButtonCheck)
				SetCheck(op.OpType, window, ((YPlayButtonCheck)data).State);
			else if (data is YPlayComboSel)
			{
				Select(window, Win32.CB_SETCURSEL, Win32.CB_GETCURSEL, ((YPlayComboSel)data).SelectedIndex, new YComboBoxSelectException());
				Notify(window, Win32.CBN_SELCHANGE);
			}
			else if (data is YPlayChangeSel)
				SelectTab(window, (YPlayChangeSel)data);
			else if (data is YPlayListBoxSel)
				SelectListBoxItems(op.OpType, window, ((YPlayListBoxSel)data).Items);
			else if (data is YPlayListViewSel)
				SelectListViewItems(op.OpType, window, (YPlayListViewSel)data);
			else if (data is YPlayTreeViewSel)
				SelectTreeItem(window, ((YPlayTreeViewSel)data).SelItem);
			else if (data is YPlayMenuSel)
				SelectMenu(window, (YPlayMenuSel)data);
			else if (data is YPlayToolBarClick)
				PressToolButton(op.OpType, window, (YPlayToolBarClick)data);
			else if (data is YPlayTrackBarSel)
				SetSliderPosition(op.OpType, window, ((YPlayTrackBarSel)data).SelRatio);
		}

		/// <summary>operations recorded without event data, by their kind.</summary>
		private void PlayByType(YOpType opType, IntPtr window)
		{
			if (opType is CheckBox_Check || opType is Custom_Check || opType is Radio_Select)
				SetCheck(opType, window, enumButtonCheckState.Checked);
			else if (opType is CheckBox_UnCheck || opType is Custom_UnCheck)
				SetCheck(opType, window, enumButtonCheckState.UnChecked);
			else if (opType is CheckBox_MiddleCheck || opType is Custom_MiddleCheck)
				SetCheck(opType, window, enumButtonCheckState.Middle);
			else if (opType is ListBox_Clear)
				SelectListBoxItems(opType, window, null);
			else if (opType is ListView_Clear)
				SelectListViewItems(opType, window, new YPlayListViewSel());
			else if (opType is OpButton)
				Win32.SendMessageW(window, Win32.BM_CLICK, IntPtr.Zero, IntPtr.Zero);
			else if (opType is Window_Close)
				Win32.SendMessageW(window, Win32.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
		}

		/// <summary>
		/// A check box is given the state and its parent told; a radio button is clicked, so the others
		/// of its group clear; an owner-drawn button keeps no check state and is only clicked.
		/// </summary>
		private void SetCheck(YOpType opType, IntPtr window, enumButtonCheckState state)
		{
			int check = state == enumButtonCheckState.Checked ? 1 : state == enumButtonCheckState.Middle ? 2 : 0;
			if (opType is Custom_OpCheck || opType is Radio_Select)
				Win32.SendMessageW(window, Win32.BM_CLICK, IntPtr.Zero, IntPtr.Zero);
			else
			{
				Win32.SendMessageW(window, Win32.BM_SETCHECK, (IntPtr)check, IntPtr.Zero);
				Notify(window, Win32.BN_CLICKED);
			}
			if (!(opType is Custom_OpCheck) && Win32.SendMessageW(window, Win32.BM_GETCHECK, IntPtr.Zero, IntPtr.Zero).ToInt32() != check)
				throw new YCheckBoxStateException();
		}

		/// <summary>tells the control's parent of the change, as the control does on a user's change.</summary>
		private static void Notify(IntPtr window, int code)
		{
			IntPtr command = (IntPtr)((code << 16) | (Win32.GetDlgCtrlID(window) & 0xFFFF));
			Win32.SendMessageW(Win32.GetParent(window), Win32.WM_COMMAND, command, window);
		}

		private void Select(IntPtr window, uint setMessage, uint getMessage, int index, YPlaybackException failure)
		{
			Win32.SendMessageW(window, setMessage, (IntPtr)index, IntPtr.Zero);
			if (Win32.SendMessageW(window, getMessage, IntPtr.Zero, IntPtr.Zero).ToInt32() != index)
				throw failure;
		}

		/// <summary>
		/// a tab selection is recorded on the tab control's parent; TargetWin is the tab control. The
		/// tab is chosen by focus, which sends the control's own notifications.
		/// </summary>
		private void SelectTab(IntPtr window, YPlayChangeSel data)
		{
			if (data.TargetWin != null)
				window = FindLiveWindow(data.TargetWin);
			Select(window, Win32.TCM_SETCURFOCUS, Win32.TCM_GETCURSEL, data.SelectedIndex, new YTabPageException());
		}

		/// <summary>the slider's parent is told as by a drag of the thumb.</summary>
		private void SetSliderPosition(YOpType opType, IntPtr window, float ratio)
		{
			int min = Win32.SendMessageW(window, Win32.TBM_GETRANGEMIN, IntPtr.Zero, IntPtr.Zero).ToInt32();
			int max = Win32.SendMessageW(window, Win32.TBM_GETRANGEMAX, IntPtr.Zero, IntPtr.Zero).ToInt32();
			int position = min + (int)Math.Round(ratio * (max - min));
			Win32.SendMessageW(window, Win32.TBM_SETPOS, (IntPtr)1, (IntPtr)position);
			if (Win32.SendMessageW(window, Win32.TBM_GETPOS, IntPtr.Zero, IntPtr.Zero).ToInt32() != position)
				throw new YSliderPositionException();
			Win32.SendMessageW(Win32.GetParent(window), opType is TrackBar_VScroll ? Win32.WM_VSCROLL : Win32.WM_HSCROLL,
				(IntPtr)((position << 16) | Win32.TB_THUMBPOSITION), window);
		}

		/// <summary>
		/// The recorded items become the whole selection, each taken by LB_SETSEL in a list box of
		/// several selections and by LB_SETCURSEL in one of a single selection; the parent is told,
		/// and of a double-click too.
		/// </summary>
		private void SelectListBoxItems(YOpType opType, IntPtr window, SortedList items)
		{
			bool several = (Win32.GetWindowLongW(window, Win32.GWL_STYLE) & (Win32.LBS_MULTIPLESEL | Win32.LBS_EXTENDEDSEL)) != 0;
			if (several)
				Win32.SendMessageW(window, Win32.LB_SETSEL, IntPtr.Zero, (IntPtr)(-1));
			else
				Win32.SendMessageW(window, Win32.LB_SETCURSEL, (IntPtr)(-1), IntPtr.Zero);
			if (items != null)
				foreach (object index in items.Keys)
				{
					int item = Convert.ToInt32(index);
					if (!several)
						Select(window, Win32.LB_SETCURSEL, Win32.LB_GETCURSEL, item, new YListSelectionException());
					else if (Win32.SendMessageW(window, Win32.LB_SETSEL, (IntPtr)1, (IntPtr)item).ToInt32() < 0)
						throw new YListSelectionException();
				}
			Notify(window, Win32.LBN_SELCHANGE);
			if (opType is ListBox_DClick)
				Notify(window, Win32.LBN_DBLCLK);
		}

		/// <summary>
		/// The recorded selection replaces the one before; an activation is the Enter key on the
		/// selected item, as the user activates it.
		/// </summary>
		private void SelectListViewItems(YOpType opType, IntPtr window, YPlayListViewSel data)
		{
			Win32.LVITEM none = new Win32.LVITEM { stateMask = Win32.LVIS_SELECTED };
			if (data.SelectedItems != null || opType is ListView_Clear)
				Win32.SendMessageW(window, Win32.LVM_SETITEMSTATE, (IntPtr)(-1), ref none);
			SetListViewState(window, data.SelectedItems, Win32.LVIS_SELECTED, Win32.LVIS_SELECTED);
			SetListViewState(window, data.CheckedItems, Win32.LVIS_CHECKED, Win32.LVIS_STATEIMAGEMASK);
			SetListViewState(window, data.UnCheckedItems, Win32.LVIS_UNCHECKED, Win32.LVIS_STATEIMAGEMASK);
			if (opType is ListView_Activate)
				PressKey(window, Keys.Enter, Keys.None);
		}

		private void SetListViewState(IntPtr window, SortedList items, uint state, uint mask)
		{
			if (items == null)
				return;
			foreach (object index in items.Keys)
			{
				Win32.LVITEM item = new Win32.LVITEM { state = state, stateMask = mask };
				if (Win32.SendMessageW(window, Win32.LVM_SETITEMSTATE, (IntPtr)Convert.ToInt32(index), ref item) == IntPtr.Zero)
					throw new YItemSelectionException();
			}
		}

		/// <summary>walks the path of item texts from the root and selects its last item.</summary>
		private void SelectTreeItem(IntPtr window, YTreeViewSubItem[] path)
		{
			IntPtr item = Win32.SendMessageW(window, Win32.TVM_GETNEXTITEM, (IntPtr)Win32.TVGN_ROOT, IntPtr.Zero);
			for (int level = 0; level < path.Length; level++)
			{
				while (item != IntPtr.Zero && Win32.GetTreeItemText(window, item) != path[level].Text)
					item = Win32.SendMessageW(window, Win32.TVM_GETNEXTITEM, (IntPtr)Win32.TVGN_NEXT, item);
				if (item == IntPtr.Zero)
					throw new YTreeItemSelectException();
				if (level < path.Length - 1)
					item = Win32.SendMessageW(window, Win32.TVM_GETNEXTITEM, (IntPtr)Win32.TVGN_CHILD, item);
			}
			if (Win32.SendMessageW(window, Win32.TVM_SELECTITEM, (IntPtr)Win32.TVGN_CARET, item) == IntPtr.Zero)
				throw new YTreeItemSelectException();
		}

		/// <summary>
		/// The live menu the selection was made in (the top window's menu bar, its window menu, or the
		/// open popup menu) is walked down the pressed items by position, and the last item's command
		/// is sent: its id, or the id at its position. A window menu's goes to the top window as a
		/// system command.
		/// </summary>
		private void SelectMenu(IntPtr window, YPlayMenuSel data)
		{
			IntPtr top = window;
			for (IntPtr parent; (parent = Win32.GetParent(top)) != IntPtr.Zero; )
				top = parent;
			IntPtr menu = data.IsWindowMenu ? Win32.GetSystemMenu(top, false) : data.IsMenuBarSel ? Win32.GetMenu(top)
				: Win32.SendMessageW(Win32.FindWindowW(Win32.PopupMenuClass, null), Win32.MN_GETHMENU, IntPtr.Zero, IntPtr.Zero);
			YMenuItem item = data.PressedItems[data.PressedItems.Length - 1];
			for (int i = 0; i < data.PressedItems.Length - 1 && menu != IntPtr.Zero; i++)
				menu = Win32.GetSubMenu(menu, data.PressedItems[i].Index);
			int id = menu == IntPtr.Zero ? -1 : item.IsIndexByPos ? Win32.GetMenuItemID(menu, item.Index) : item.Index;
			if (id == -1)
				throw new YMenuNotFoundException();
			if (data.IsWindowMenu)
				Win32.SendMessageW(top, Win32.WM_SYSCOMMAND, (IntPtr)id, IntPtr.Zero);
			else
				Win32.SendMessageW(data.IsMenuBarSel ? top : window, Win32.WM_COMMAND, (IntPtr)id, IntPtr.Zero);
		}

		/// <summary>
		/// A highlight only places the cursor over the button, a drop-down click presses the arrow at
		/// the button's right end, and a click is the button's command on the toolbar's parent.
		/// </summary>
		private void PressToolButton(YOpType opType, IntPtr window, YPlayToolBarClick data)
		{
			Win32.RECT button;
			if (Win32.SendMessageW(window, Win32.TB_GETRECT, (IntPtr)(int)data.CommandID, out button) == IntPtr.Zero)
				throw new YToolButtonNotFoundException();
			int middle = (button.Top + button.Bottom) / 2;
			if (opType is OpToolBarHighlight)
				MoveCursor(window, new Point((button.Left + button.Right) / 2, middle));
			else if (opType is OpToolBar_DropDown_Click)
				Click(opType, window, new Point(button.Right - DropDownArrowWidth / 2, middle));
			else
				Win32.SendMessageW(Win32.GetParent(window), Win32.WM_COMMAND, (IntPtr)(int)data.CommandID, window);
		}

		/// <summary>the width of a drop-down button's arrow part.</summary>
		private const int DropDownArrowWidth = 14;

		private void Click(YOpType opType, IntPtr window, Point clientPoint)
		{
			MoveCursor(window, clientPoint);
			int clicks = opType is Mouse_DClick ? 2 : 1;
			for (int i = 0; i < clicks; i++)
			{
				Win32.mouse_event(ButtonFlags(opType, true), 0, 0, 0, IntPtr.Zero);
				Win32.mouse_event(ButtonFlags(opType, false), 0, 0, 0, IntPtr.Zero);
			}
		}

		private void Drag(YOpType opType, IntPtr window, Point start, Point end)
		{
			MoveCursor(window, start);
			Win32.mouse_event(ButtonFlags(opType, true), 0, 0, 0, IntPtr.Zero);
			MoveCursor(window, end);
			Win32.mouse_event(ButtonFlags(opType, false), 0, 0, 0, IntPtr.Zero);
		}

		private void MoveCursor(IntPtr window, Point clientPoint)
		{
			Win32.POINT point = new Win32.POINT { X = clientPoint.X, Y = clientPoint.Y };
			Win32.ClientToScreen(window, ref point);
			if (!Win32.SetCursorPos(point.X, point.Y))
				throw new YMousePositionException();
		}

		private static uint ButtonFlags(YOpType opType, bool down)
		{
			if (opType is Mouse_RClick || opType is Mouse_RDrag || opType is Mouse_RDClick)
				return down ? Win32.MOUSEEVENTF_RIGHTDOWN : Win32.MOUSEEVENTF_RIGHTUP;
			if (opType is Mouse_MClick || opType is Mouse_MDrag || opType is Mouse_MDClick)
				return down ? Win32.MOUSEEVENTF_MIDDLEDOWN : Win32.MOUSEEVENTF_MIDDLEUP;
			return down ? Win32.MOUSEEVENTF_LEFTDOWN : Win32.MOUSEEVENTF_LEFTUP;
		}

		/// <summary>
		/// The window gets the focus, through its thread's input as it is another process's; the
		/// modifiers go down around the key, and come up after it.
		/// </summary>
		private void PressKey(IntPtr window, Keys key, Keys modifiers)
		{
			uint process, thread = Win32.GetWindowThreadProcessId(window, out process), own = Win32.GetCurrentThreadId();
			Win32.AttachThreadInput(own, thread, true);
			Win32.SetFocus(window);
			Win32.AttachThreadInput(own, thread, false);
			Keys[] held = { Keys.ControlKey, Keys.ShiftKey, Keys.Menu };
			Keys[] flags = { Keys.Control, Keys.Shift, Keys.Alt };
			for (int i = 0; i < held.Length; i++)
				if ((modifiers & flags[i]) != 0)
					Win32.keybd_event((byte)held[i], 0, 0, IntPtr.Zero);
			Win32.keybd_event((byte)(key & Keys.KeyCode), 0, 0, IntPtr.Zero);
			Win32.keybd_event((byte)(key & Keys.KeyCode), 0, Win32.KEYEVENTF_KEYUP, IntPtr.Zero);
			for (int i = held.Length - 1; i >= 0; i--)
				if ((modifiers & flags[i]) != 0)
					Win32.keybd_event((byte)held[i], 0, Win32.KEYEVENTF_KEYUP, IntPtr.Zero);
		}
		#endregion
	}

	/// <summary>The Windows calls through which the engine acts on the target's windows.</summary>
	internal static class Win32
	{
		public const uint WM_CLOSE = 0x10, WM_COMMAND = 0x111, WM_SYSCOMMAND = 0x112, WM_HSCROLL = 0x114, WM_VSCROLL = 0x115;
		public const int BN_CLICKED = 0, CBN_SELCHANGE = 1, LBN_SELCHANGE = 1, LBN_DBLCLK = 2, TB_THUMBPOSITION = 4;
		public const int GWL_STYLE = -16, LBS_MULTIPLESEL = 0x8, LBS_EXTENDEDSEL = 0x800;
		public const uint BM_GETCHECK = 0xF0, BM_SETCHECK = 0xF1, BM_CLICK = 0xF5;
		public const uint CB_GETCURSEL = 0x147, CB_SETCURSEL = 0x14E;
		public const uint LB_SETSEL = 0x185, LB_SETCURSEL = 0x186, LB_GETCURSEL = 0x188;
		public const uint TCM_GETCURSEL = 0x130B, TCM_SETCURFOCUS = 0x1330;
		public const uint TBM_GETPOS = 0x400, TBM_GETRANGEMIN = 0x401, TBM_GETRANGEMAX = 0x402, TBM_SETPOS = 0x405;
		public const uint TB_GETRECT = 0x433;
		public const uint MN_GETHMENU = 0x1E1;
		public const string PopupMenuClass = "#32768";
		public const uint LVM_SETITEMSTATE = 0x102B;
		public const uint LVIS_SELECTED = 0x2, LVIS_STATEIMAGEMASK = 0xF000, LVIS_UNCHECKED = 0x1000, LVIS_CHECKED = 0x2000;
		public const uint TVM_GETNEXTITEM = 0x110A, TVM_SELECTITEM = 0x110B, TVM_GETITEMW = 0x113E;
		public const int TVGN_ROOT = 0, TVGN_NEXT = 1, TVGN_CHILD = 4, TVGN_CARET = 9;
		public const uint TVIF_TEXT = 0x1;
		public const uint SWP_NOMOVE = 0x2, SWP_NOZORDER = 0x4;
		public const uint MOUSEEVENTF_LEFTDOWN = 0x2, MOUSEEVENTF_LEFTUP = 0x4, MOUSEEVENTF_RIGHTDOWN = 0x8,
			MOUSEEVENTF_RIGHTUP = 0x10, MOUSEEVENTF_MIDDLEDOWN = 0x20, MOUSEEVENTF_MIDDLEUP = 0x40;
		public const uint KEYEVENTF_KEYUP = 0x2;

		[StructLayout(LayoutKind.Sequential)]
		public struct POINT { public int X, Y; }

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT { public int Left, Top, Right, Bottom; }

		[StructLayout(LayoutKind.Sequential)]
		public struct LVITEM
		{
			public uint mask;
			public int iItem, iSubItem;
			public uint state, stateMask;
			public IntPtr pszText;
			public int cchTextMax, iImage;
			public IntPtr lParam;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct TVITEM
		{
			public uint mask;
			public IntPtr hItem;
			public uint state, stateMask;
			public IntPtr pszText;
			public int cchTextMax, iImage, iSelectedImage, cChildren;
			public IntPtr lParam;
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr FindWindowW(string className, string windowName);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr FindWindowExW(IntPtr parent, IntPtr childAfter, string className, string windowName);

		[DllImport("user32.dll")]
		public static extern int GetDlgCtrlID(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern int GetWindowTextW(IntPtr hWnd, StringBuilder text, int maxCount);

		[DllImport("user32.dll")]
		public static extern bool IsWindowEnabled(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr insertAfter, int x, int y, int cx, int cy, uint flags);

		[DllImport("user32.dll")]
		public static extern IntPtr SendMessageW(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern IntPtr SendMessageW(IntPtr hWnd, uint msg, IntPtr wParam, ref LVITEM lParam);

		[DllImport("user32.dll")]
		public static extern IntPtr SendMessageW(IntPtr hWnd, uint msg, IntPtr wParam, ref TVITEM lParam);

		[DllImport("user32.dll")]
		public static extern IntPtr SendMessageW(IntPtr hWnd, uint msg, IntPtr wParam, out RECT lParam);

		[DllImport("user32.dll")]
		public static extern int GetWindowLongW(IntPtr hWnd, int index);

		[DllImport("user32.dll")]
		public static extern IntPtr GetMenu(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool revert);

		[DllImport("user32.dll")]
		public static extern IntPtr GetSubMenu(IntPtr hMenu, int position);

		[DllImport("user32.dll")]
		public static extern int GetMenuItemID(IntPtr hMenu, int position);

		[DllImport("user32.dll")]
		public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

		[DllImport("kernel32.dll")]
		public static extern uint GetCurrentThreadId();

		[DllImport("user32.dll")]
		public static extern bool AttachThreadInput(uint thread, uint toThread, bool attach);

		[DllImport("user32.dll")]
		public static extern IntPtr SetFocus(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool ClientToScreen(IntPtr hWnd, ref POINT point);

		[DllImport("user32.dll")]
		public static extern bool SetCursorPos(int x, int y);

		[DllImport("user32.dll")]
		public static extern void mouse_event(uint flags, int dx, int dy, int data, IntPtr extraInfo);

		[DllImport("user32.dll")]
		public static extern void keybd_event(byte key, byte scan, uint flags, IntPtr extraInfo);

		public static string GetText(IntPtr window)
		{
			StringBuilder text = new StringBuilder(1024);
			GetWindowTextW(window, text, text.Capacity);
			return text.ToString();
		}

		public static string GetTreeItemText(IntPtr tree, IntPtr item)
		{
			IntPtr buffer = Marshal.AllocHGlobal(1024 * 2);
			try
			{
				TVITEM data = new TVITEM { mask = TVIF_TEXT, hItem = item, pszText = buffer, cchTextMax = 1024 };
				SendMessageW(tree, TVM_GETITEMW, IntPtr.Zero, ref data);
				return Marshal.PtrToStringUni(buffer);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}
	}
}

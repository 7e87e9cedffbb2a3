/*
 * Holds what is tracked for one process: its id and name, a handle to wait on it, an event that
 * marks the end of an enumeration, enumeration flags, a window-class table and stacks of menu
 * handles. Dispose removes the wait registration before closing the process handle and then the
 * event, and skips any that is null.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

namespace YGlobalDefinitions
{
	[Serializable]
	public class ProcessData:IDisposable
	{
		public uint ProcessID;
		public string ProcessName;

		[NonSerialized]
		public ProcessWaitHandle hProcess;
		[NonSerialized]
		public ManualResetEvent hEnumFinish;

		public IntPtr hRequestWindow;
		[NonSerialized]
		public RegisteredWaitHandle hWait;
		
		public bool WasEnumerated = false;
		public bool IsEnumerating = false;

		[NonSerialized]
		public Hashtable WinClassNamesTypes;

		[NonSerialized]
		public Stack LastActiveMenuHandles;

		public bool IsActiveMenu = false;
		public bool IsActiveMenuFromBar;

		public IntPtr WindowMenu;

		public Stack OpenMenus = new Stack ();

		/// <summary>
		/// Fields marked NonSerialized, including this table, are null in a deserialized copy.
		/// </summary>
		public ProcessData()
		{
			WinClassNamesTypes = new Hashtable ();
		}

		public void Dispose ()
		{
			if (hWait != null)
			{
				// Unregistered before hProcess is closed; nothing is signalled once the wait is
				// removed (a process handle is no event).
				hWait.Unregister (null);
			}

			if (hProcess != null)
			{
				hProcess.Close ();
			}

			if (hEnumFinish != null)
			{
				hEnumFinish.Close ();
			}
		}
	}
}

using System;
using System.Collections;
using System.Windows.Forms;
using YGlobalDefinitions;
using YSurgery.YWindows;


namespace YSurgery {
	#region YWinBase
	/// <summary>
	/// window wrapper
	/// </summary>
	public abstract class WindowFactory {

		#region YWinSpecialization

		/// <summary>
		/// Create a windows...with a specific type..
		/// </summary>
		/// <param name="wID">window handle</param>
		/// <param name="Accessor">the window/control to specilize, it's ADO ptr is copied, it's only a wrapper</param>
		/// <param name="wPlacement">Place of new win in (ref to accessor?) YWindows list</param>
		/// <param name="ClassName">ClassName of native Control. If non-standard (==inside a given type) then generic YWindow is returned</param>
		/// <returns>A generic YWindow or Specialized</returns>
		public static YWinBase CreateWindow(WindowID wID, string ClassName, YWinBase Accessor, enumWinPlacement wPlacement, YGlobalDefinitions.ProcessData MyProcData) {

			// create class codes hash table.
			if (YWinInit.ClassCodes == null) {
				// Built once on first use; the codes follow the switch cases below and are not
				// read here.
				Hashtable tmp = new Hashtable(34,(float)0.5);
				tmp.Add("button",0); //btn
				tmp.Add("edit",1);
				tmp.Add("static",2); //group box, picture
				tmp.Add("combobox",3); //combo
				tmp.Add("comboboxex32",4);
				tmp.Add("listbox",5); //list
				tmp.Add("syslistview32",6); //list
				tmp.Add("sysheader32",7); //header
				tmp.Add("scrollbar",8);
				tmp.Add("systreeview32",9); //tree
				tmp.Add("systabcontrol32",10); //tab
				tmp.Add("toolbarwindow32",11); //toolbar
				tmp.Add("msctls_trackbar32",12);
				tmp.Add("msctls_updown32",13);
				tmp.Add("traynotifywnd",14);
				tmp.Add("shell_traywnd",15);
				YWinInit.ClassCodes = tmp;
			}
			
			// Class names are matched case-insensitively; the original casing is still stored on
			// the result and used for the fallback YWindow.
			string ClassNameLower = ClassName.ToLower();

			// checkign destroy function of old window (if active...)
			YWinBase info = YWinBase.GetYWindow(wID);
			WindowCollection YWindowsPreserve = null;
			if (info != null) {
				// destroying..
				YWindowsPreserve = info.YWindows;
				info.Dispose(true);	// this should be the destroy function
			}

			// operate like an switch of offsets... finally we got the type of the class!
			bool SpecializedWindow = false;

			YWinBase oRes;

			// Rich edit classes come in several names, so they are tested before the exact-name
			// switch.
			if (YSurgery.YWindows.YRichEdit.IsRichEditClassName(ClassNameLower) == true) {
				// Constructors register the wrapper themselves; the result is fetched by handle
				// afterwards rather than taken from new.
				new YRichEdit(wID, Accessor);
			} else {
				switch (ClassNameLower) {
					case "button":
						new YButton(wID, Accessor);
						break;
					case "edit":
						new YEdit(wID, Accessor);
						break;
					case "static":
						new YStatic(wID, Accessor);
						break;
					case "combobox":
						new YComboBox(wID, Accessor);
						break;
					case "comboboxex32":
						new YComboBoxEx(wID, Accessor);
						break;
					case "listbox":
						new YListBox(wID, Accessor);
						break;
					case "syslistview32":
						new YListView(wID, Accessor);
						break;
					case "sysheader32":
						new YHeader(wID, Accessor);
						break;
					case "scrollbar":
						new YScrollBar(wID, Accessor);
						break;
					case "systreeview32":
						new YTreeView(wID, Accessor);
						break;
					case "systabcontrol32":
						new YTabControl(wID, Accessor);
						break;
					case "toolbarwindow32":
						new YToolBar(wID, Accessor);
						break;
					case "msctls_trackbar32":
						new YTrackBar(wID, Accessor);
						break;
					case "msctls_updown32":
						new YUpDown(wID, Accessor);
						break;
					case "traynotifywnd":
						new YSysTray(wID, Accessor);
						break;
					case "shell_traywnd":
						new YSysStartBar(wID, Accessor);
						break;
					default:
						{
							// unstandard class names... maybe i forgot one, mayb is'nt ont of the standard ones.
							Type PostSpecialization = (Type)MyProcData.WinClassNamesTypes[ClassName];

							if (PostSpecialization != null) {
								oRes = YSpecializedWindow.CreateWindow(PostSpecialization, wID, Accessor);

								if (oRes != null) {
									SpecializedWindow = true;
								}
							}

							// If no registered type exists or its creation returns null, fall back
							// to the generic wrapper.
							if (SpecializedWindow == false) {
								// use Classname - that's important for button or OK button!, recorder will record differently!
								new YWindow(wID, Accessor, ClassName); //specific
							}
						}
						break;
				}
			}

			oRes = YWinBase.GetYWindow( wID );
			// A null here means no constructor registered this handle, for example when the handle
			// is zero.
			Utilities.AssertCondition( oRes != null, "created YWin is null - chk id==0!!!");

			// change the new win's name...
			oRes.ClassName = ClassName;
			oRes.OwnerProcess = MyProcData;

			// change the placement of it's accessor - which contains it.
			oRes.ChangePlace(wPlacement, null);

			// The prev winbase windows (children of the refreshed window) get the new window as parent.
			if (YWindowsPreserve != null) {
				// If the new wrapper built no child list, the old list is reused whole; otherwise
				// each old child is appended with Top placement.
				if (oRes.YWindows == null) {
					oRes.YWindows = YWindowsPreserve;
				} else {
					foreach (YWinBase element in YWindowsPreserve) {
						oRes.YWindows.Add(element, enumWinPlacement.Top, null);
					}
				}
			}

			return oRes;
		}
		


		#endregion YWinSpecialization
	
	}



	#endregion YWinBase


	/// <summary>
	/// represents a collection of YWinBase objects. enables also to refind a window on the fly, based on its handle!!!
	/// does not enable duplicates using same window!!! based on the Parent pointer - and i don't bother changing the dupliactor to his match.
	/// </summary>
	public class WindowCollection: IEnumerable {

		#region Data Members
		/// <summary>
		/// first window in list. It's NextWindow is always null. first opened.
		/// </summary>
		public YWinBase FirstWindow;

		/// <summary>
		/// last window in list. It's PrevoiusWindow is always null. last opened.
		/// </summary>
		public YWinBase LastWindow;

		/// <summary>
		/// an owner for GetWindow functions.
		/// </summary>
		private WindowID MyOwner;

		/// <summary>
		/// no need for iteration in count.
		/// </summary>
		public int Count = 0;

		#endregion Data Members

		// Constructors
		public WindowCollection(YWinBase MyOwner) {
			// Only the handle is stored, so Owner always resolves to whichever wrapper is current
			// for that handle after a refresh.
			this.MyOwner = YWinBase.GetWinID(MyOwner);
		}


		#region Window Methods
		/// <summary>
		/// get YWin owner object. thread throue...
		/// </summary>
		public YWinBase Owner {
			get {
				return YWinBase.GetYWindow( MyOwner );
			}
		}
	
		/// <summary>
		/// returns the total nummber of windows (counts all comming from children windows)
		/// </summary>
		public int TotalCount {
			get {
				int total = 0;
				foreach (YWinBase win in this) {
					// Recursive: each child's own list is counted; a child with no list adds none.
					if (win.YWindows != null) total += win.YWindows.TotalCount;
				}
				total += Count;
				return total;
			}
		}
		#endregion
		

		#region IEnumerable Members

		/// <summary>
		/// returns the enumerator - only readonly...
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator() {
			// The enumerator snapshots the list through ToArray, so iteration is unaffected by
			// later Add or Remove calls.
			lock (this) {
				return new WindowEnumerator(this);		//for each
			}
		}
		
		/// <summary>
		/// a thread safe copy of the list, from the first window to the last.
		/// </summary>
		/// <returns></returns>
		public YWinBase[] ToArray() {
			ArrayList myTemp = new ArrayList(Count);
			lock (this) {
				// The walk goes from FirstWindow through PreviousWindow, so first to last means
				// oldest to newest.
				for (YWinBase window=this.FirstWindow;window!=null;window=window.PreviousWindow) {
					myTemp.Add(window);
				}
			}

			// that's an array copied from a thread safe loop... and i maintain the sorting (only in children)
			return (YWinBase[])myTemp.ToArray(typeof(YWinBase));
		}
		
		
		#endregion IEnumerable Members

	
		public void Add(YWinBase Wnew, enumWinPlacement WinPlacement, YWinBase OpenerWinB) {
  
			lock (this) {
				DropTextAssociations();
				// increase count
				Count++;
      
				// add this window
				Wnew.PreviousWindow = null;
				Wnew.NextWindow = null;

				// The first window becomes both head and tail, and no placement is applied.
				if (Count == 1) {
					FirstWindow = Wnew;
					LastWindow = Wnew;
					return;
				}

				// A new window is linked at the LastWindow end before Reposition moves it to the
				// requested place.
				Wnew.NextWindow = LastWindow;
				LastWindow.PreviousWindow = Wnew;
				LastWindow = Wnew;
				Reposition(Wnew, WinPlacement, OpenerWinB);
			}
		}
		
		/// <summary>
		/// Links run backwards: NextWindow points toward FirstWindow and PreviousWindow toward
		/// LastWindow.
		/// </summary>
		public void Reposition(YWinBase Wnew, enumWinPlacement WinPlacement, YWinBase OpenerWinB) {
			// this header is changed - the handle has changed owner = owner is presenting a new window!!!
			if ((FirstWindow.ID == Wnew.ID) && (Wnew != FirstWindow)) {
				FirstWindow = Wnew;
			}
			// check case it's the last window of it's kind...
			if ((LastWindow.ID == Wnew.ID) && (Wnew != LastWindow)) {
				LastWindow = Wnew;
			}
      
			lock (this) {
				if (Count <= 1) {
					return;
				}
							
				// none present, insert
				switch (WinPlacement) {
					case enumWinPlacement.Bottom: //last
						// With no opener, the window moves to the FirstWindow end; with an opener,
						// it is placed directly on the LastWindow side of it.
						if (OpenerWinB == null) {
							if (FirstWindow != Wnew) {
							// concat links
								Cut(Wnew);

								// new LINKS
								FirstWindow.NextWindow = Wnew;
								Wnew.PreviousWindow = FirstWindow;
								Wnew.NextWindow = null;	//!
							}
						} else {
							// Already adjacent to the opener; relinking would be a no-op.
							if (Wnew.NextWindow != OpenerWinB) {
							// concat links
								Cut(Wnew);

								// new LINKS
								Wnew.PreviousWindow = OpenerWinB.PreviousWindow;
								OpenerWinB.PreviousWindow = Wnew; //but should also be...
								if (Wnew.PreviousWindow != null) {
									Wnew.PreviousWindow.NextWindow = Wnew;
								}
								Wnew.NextWindow = OpenerWinB;
							}
						}
						break;

					case enumWinPlacement.Top: //first
						// Moves the window to the LastWindow end.
						if (LastWindow != Wnew) {
							// concat links
							Cut(Wnew);

							// new LINKS
							Wnew.NextWindow = LastWindow;
							LastWindow.PreviousWindow = Wnew;
							Wnew.PreviousWindow = null;	//!
						}
						break;

					// Despite the name, this case behaves the same as Bottom with no opener.
					case enumWinPlacement.Normal:	//leave be
						if (FirstWindow != Wnew) {
							// concat links
							Cut(Wnew);

							// new LINKS
							FirstWindow.NextWindow = Wnew;
							Wnew.PreviousWindow = FirstWindow;
							Wnew.NextWindow = null;	//!
						}
						break;

					default:
						new YGlobalDefinitions.DebugAssert();
						break;

				} //switch
				
				// must set head and tail marks
				if (Wnew.PreviousWindow == null) {
					LastWindow = Wnew;
				}

				if (Wnew.NextWindow == null) {
					FirstWindow = Wnew;
				}

			} //lock

		}


		/// <summary>
		/// concat links
		/// </summary>
		/// <param name="Wnew"></param>
		private void Cut(YWinBase Wnew) {
			// Unlinks only the neighbours and the ends; Wnew keeps its own stale links until the
			// caller overwrites them.
			if (Wnew.PreviousWindow != null) {
				Wnew.PreviousWindow.NextWindow = Wnew.NextWindow; //prev may == null
			}
			if (Wnew.NextWindow != null) {
				Wnew.NextWindow.PreviousWindow  = Wnew.PreviousWindow; //next may == null
			}

			// If the tail is removed, its NextWindow neighbour becomes the tail; if the head is
			// removed, its PreviousWindow neighbour becomes the head.
			if (Wnew == LastWindow) {
				LastWindow = Wnew.NextWindow;
			}

			if (Wnew == FirstWindow) {
				FirstWindow = Wnew.PreviousWindow;
			}
		}

		/// <summary>
		/// dispose and remove Window from list including all children...
		/// </summary>
		/// <param name="Wnew"></param>
		public void Remove(YWinBase Wnew) {
			// The window is unlinked before HideOrDispose, so the list never holds a disposed
			// entry.
			lock(this) {
				// remove it from the list.
				RemoveWithoutDispose(Wnew);
				
				// this is the real diff from remove and dispose
				Wnew.HideOrDispose();
			}
		}

		/// <summary>
		/// remove Window from list including all children...
		/// </summary>
		/// <param name="Wnew"></param>
		internal void RemoveWithoutDispose(YWinBase Wnew) {
			lock(this) {
				// cuts links
				Cut(Wnew);

				Wnew.NextWindow = null;
				Wnew.PreviousWindow = null;
	  
				// devide count
				Count--;
				DropTextAssociations();
			}
		}

		/// <summary>
		/// the owner's top window builds its label search again once its windows change.
		/// </summary>
		private void DropTextAssociations() {
			if (Owner != null) Owner.TopLevelParent.TopData.TextAssociations = null;
		}

		public void DisposeAll() {
			lock(this) {
				// Each window's Dispose takes it out of the list and lowers Count; enumeration runs
				// on a snapshot, so disposing while iterating is allowed.
				foreach (YWinBase element in this) {
					element.Dispose();
				}
			}
		}
	}
	
	public class WindowEnumerator: IEnumerator {
		
		private YWinBase[] windows;
		/// <summary>
		/// Starts before the first element; reading Current before MoveNext throws.
		/// </summary>
		private int position=-1;

		public WindowEnumerator(WindowCollection col) {
			windows = col.ToArray();
		}

	
		#region IEnumerator Members

		public object Current {
			get {
				return windows[position];
			}
		}

		public bool MoveNext() {
			if (position < windows.Length - 1) {
				position++;
				return true;
			}
			return false;
		}

		public void Reset() {
			position = -1;
		}

	
		#endregion
	}

	/// <summary>
	/// registry of the created windows, found by their handle.
	/// </summary>
	public class WindowRegistry: IDisposable {
		#region Constructors

		public WindowRegistry() {
			YWinBase.WinAdded += new YWinBase.YOwinAddEventHandler(Register);
			YWinBase.WinRemoved += new YWinBase.YOwinRemoveEventHandler(Remove);
			
			// The comparer treats only equal handles as matches, and any other pair compares as 1.
			Registry = new Hashtable(5000, (IHashCodeProvider)null, new WindowIdComparer());
		}
		#endregion Constructors

		#region Data Members
		// window handle -> window
		private Hashtable Registry;
		#endregion

		#region IDisposable Members

		public void Dispose() {
			// Removing a newly created delegate works because delegate equality compares target
			// and method.
			YWinBase.WinAdded -= new YWinBase.YOwinAddEventHandler(Register);
			YWinBase.WinRemoved -= new YWinBase.YOwinRemoveEventHandler(Remove);
			
		}

		#endregion

		public void Register(YWinBase winB) {
			Registry[winB.ID] = winB;
		}
		public YWinBase Find(WindowID wID) {
			// A null handle always misses, so a zero handle can never be found even if it was
			// registered.
			if (wID.IsEmpty()) {
				return null;
			}
			return (YWinBase)Registry[wID];
		}

		public void Remove(WindowID wID) {
			Registry.Remove(wID);
		}

		public void Remove(YWinBase winB) {
			Remove(winB.ID);
		}
	
		//clears everything from it's variables...
		public void Clear() {
			Registry.Clear();
		}
	
		public int Count {
			get {
				return Registry.Count;
			}
		}
	}


	#region WindowIdComparer: IComparer
	
	public class WindowIdComparer: System.Collections.IComparer {
		#region IComparer Members

		public int Compare(object x, object y) {
			// x is the winid of the list... y is the searched one (WindowID only)
			if ((WindowID) x == (WindowID) y) {
				return 0;
			}

			// doesn't test further...
			return 1;
		}

		#endregion
	}

	#endregion WindowIdComparer: IComparer

	[Serializable()]
	public struct YWinStyles {

		public delegate void StyleChangedHandler(YWinBase sender, uint OldStyle);

		#region Data Members
		private uint m_NormalStyle;
		private uint m_ExtendedStyle;
		// for event invoking...
		private WindowID m_OwnerID;

		/// <summary>
		/// Static handlers are shared by every YWinStyles instance; a struct cannot hold
		/// per-instance subscribers here.
		/// </summary>
		private static StyleChangedHandler m_NormalStyleChanged;
		private static StyleChangedHandler m_ExtendedStyleChanged;

		public static event StyleChangedHandler NormalStyleChanged {
			add { m_NormalStyleChanged += value; }
			remove { m_NormalStyleChanged -= value; }
		}
		public static event StyleChangedHandler ExtendedStyleChanged {
			add { m_ExtendedStyleChanged += value; }
			remove { m_ExtendedStyleChanged -= value; }
		}

		#endregion Data Members

		public YWinStyles(uint MyNormalStyle, uint MyExtStyle, WindowID ownerID) {
			// for event invoking...
			m_OwnerID = ownerID;
			// assign default
			m_NormalStyle = MyNormalStyle;
			m_ExtendedStyle = MyExtStyle;
		}

		#region Properties
		public uint NormalStyle {
			get { return this.m_NormalStyle; }
			set {
				uint OldStyle = m_NormalStyle;
				m_NormalStyle = value;
				// Raised only on an actual change; the sender is looked up by owner handle and may
				// be null if it is not registered.
				if ((m_NormalStyle != OldStyle) && (m_NormalStyleChanged != null)) {
					// event on assignment.
					YWinBase sender = YWinBase.GetYWindow(m_OwnerID);
					m_NormalStyleChanged(sender, OldStyle);
				}
			}
		}

		public uint ExtendedStyle {
			get { return this.m_ExtendedStyle; }
			set {
				uint OldStyle = m_ExtendedStyle;
				m_ExtendedStyle = value;
				if ((m_ExtendedStyle != OldStyle) && (m_ExtendedStyleChanged != null)) {
					// event on assignment.
					YWinBase sender = YWinBase.GetYWindow(m_OwnerID);
					m_ExtendedStyleChanged(sender, OldStyle);
				}
			}
		}
		#endregion Properties

		#region Methods
		public bool HasNormalStyle(uint WinStyle) {
			// the window has all bits of this style
			return ((this.NormalStyle & WinStyle) == WinStyle);
		}

		public bool HasExtendedStyle(uint WinStyle) {
			// the window has all bits of this style
			return ((this.ExtendedStyle & WinStyle) == WinStyle);
		}

	
		public bool MatchesLowBits(uint WinStyle) {
			// the low four bits of the style equal this one
			return (WinStyle == (this.NormalStyle & 0xF));
		}

		public void AddNormalStyle(uint MyStyle2Add) {
			// Goes through the property setter, so adding bits that are already set raises no
			// event.
			this.NormalStyle = this.NormalStyle | MyStyle2Add;
		}

		public void AddExtendedStyle(uint MyStyle2Add) {
			this.ExtendedStyle = this.ExtendedStyle | MyStyle2Add;
		}

		public void RemoveNormalStyle(uint MyStyle2Remve) {
			this.NormalStyle = this.NormalStyle & ~MyStyle2Remve;
		}

		public void RemoveExtendedStyle(uint MyStyle2Remve) {
			this.ExtendedStyle = this.ExtendedStyle & ~MyStyle2Remve;
		}

		#endregion Methods
	}
}

internal class YWinInit {
	internal static Hashtable ClassCodes;
}

namespace YSurgery {
	public delegate void YBeforeOpAddEventHandler(object sender, BeforeOpAddEventArgs e);
	public delegate void YOperationAddEventHandler(object sender, OperationEventArgs e);
	public delegate void YOperationColAddEventHandler(object sender, CollectionAddEventArgs e);
	public delegate void YOperationRemoveEventHandler(object sender, RemoveEventArgs e);
}

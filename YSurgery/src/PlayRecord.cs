using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using YSurgery;
using YGlobalDefinitions;


namespace YSurgery {

	/// <summary>
	/// an abstract class for Play Recording, Also DISPOSABLE!
	/// </summary>
	[Serializable]
    public abstract class YPlay : IDisposable {

		/// <summary>
		/// dispose object using Reflection...
		/// </summary>
		/// <remarks>
		/// Mostly for StreamPlay - no need to override for each derived class.
		/// The StreamPlay object implement IDisposable, but, none of its members do.
		/// The Guilty field is DirectPlayList, which Stores IDisposable objects...
		/// </remarks>
		public virtual void Dispose() {
			// Failures are reported through YQ.Assert and swallowed, so Dispose never throws to
			// the caller.
			try {
				// get ref to all members
				System.Reflection.FieldInfo[] fields = GetMemebers(this);
				
				// go and dispose
				DisposeObject(fields, this);
			} catch (Exception ex) {
				Utilities.AssertCondition(false, "error disposing play, uses reflection... " + ex.ToString());
			}
		}
		
		private System.Reflection.FieldInfo[] GetMemebers(object O) {
			// the FlattenHierarchy|Instance is apperentialy unfit for instance...
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
			// Instance fields of the runtime type only; public and non-public both, because the
			// list fields being released are usually private.
			return O.GetType().GetFields(flags);
		}

		private void DisposeObject(System.Reflection.FieldInfo[] fields, object O) {
			object value;
			Array arr;
			
			// go and dispose obj (if implements IDisposable), else iterr as array
			foreach (System.Reflection.FieldInfo info in fields) {
				// Matched by interface name, so any field whose declared type implements an
				// IDisposable by that name is disposed, not only the framework one.
				if (info.FieldType.GetInterface(typeof(IDisposable).Name) != null) {
					value = info.GetValue(O);
					if (value != null) {
						((IDisposable)value).Dispose();
					}
				} else if (info.FieldType.IsArray) {
					// Array elements are not disposed themselves; each non-null element has its
					// own fields walked, so disposable fields one level inside array items get
					// released.
					arr = (Array)info.GetValue(O);
					if (arr != null) {
						foreach (object tmp in arr) {
							if (tmp != null) {
								// Recursion follows nested arrays of objects; a cycle through
								// arrays would not terminate.
								DisposeObject(GetMemebers(tmp), tmp);
							}
						}
					}
				}
			}
		}
	}

	
	/// <summary>
	/// for left click in mouse - both shim and mouse recording
	/// </summary>
	[Serializable]
	public class YPlayMouse: YPlay {
		/// <summary>
		/// Screen or client position of the left click; drags extend this with an end point.
		/// </summary>
		public Point StartPos;
	}

	
	/// <summary>
	/// for drag, left down to left up. normal clicks are YPlayMouse.
	/// </summary>
	[Serializable]
	public class YPlayMouseDrag: YPlayMouse {
		/// <remarks>
		/// begins being left down. ends with left up.
		/// </remarks>
		public Point EndPos;
	}


	/// <summary>
	/// for keyboard - both shim and mouse recording
	/// </summary>
	[Serializable]
	public class YPlayKeyDown: YPlay {
		/// <summary>
		/// these members are for Keyboard Shims.
		/// contain all info about a shortcut.
		/// </summary>
		public System.Windows.Forms.Keys key;
		public System.Windows.Forms.Keys ModifierKeys;
	}


	/// <summary>
	/// for clicking a button - only for manual mouse recording
	/// </summary>
	[Serializable]
	public class YPlayButtonCheck: YPlay {
		/// <summary>
		/// Target check state to apply on playback, not the state before the click.
		/// </summary>
		public enumButtonCheckState State;
	}

	
	/// <summary>
	/// for combobox selection - release memory of ItemData
	/// </summary>
	[Serializable]
	public class YPlayComboSel: YPlay {
		/// <summary>
		/// Zero-based index; playback can compare ItemsCount against the live combo before
		/// selecting.
		/// </summary>
		public int SelectedIndex;
		// this is set be recorder only! not playback
		public int ItemsCount;
	}
	
	
	/// <summary>
	/// for tabcontrol selection, releases memory
	/// </summary>
	[Serializable]
	public class YPlayChangeSel:	YPlay {
		//for things like tabcontrols.
		public int SelectedIndex;
		//better then id! os 9x will not document the same IDs, so this has to be better!!!
		public string SelectedText;
		//the target window
		public YSurgery.YWindows.YWinPreserved TargetWin;
	}

	
	/// <summary>
	/// for listbox selctions - records also listview... release memory and is player friendly
	/// </summary>
	[Serializable]
	public class YPlayListBoxSel:	YPlay {
		/// <summary>
		/// Items count at record time, used to check that the list still matches before
		/// reselecting.
		/// </summary>
		public int ItemsCount;
		//when loading, one needs to reselect on a new listbox object!
		public SortedList Items;
	}

	
	/// <summary>
	/// for listview selction - release memory and is player friendly
	/// </summary>
	[Serializable]
	public class YPlayListViewSel:	YPlay {
		// save and restore the selction of checkboxes.
		public SortedList SelectedItems;
		/// <summary>
		/// Checked and unchecked items are kept apart so playback can set both directions, not only
		/// add checks.
		/// </summary>
		public SortedList CheckedItems;
		public SortedList UnCheckedItems;
	}
	
	
	/// <summary>
	/// for treeview selction - release memory and is player friendly
	/// </summary>
	[Serializable]
	public class YPlayTreeViewSel: YPlay {
		// just like those above.
		public YTreeViewSubItem[] SelItem; //specific implementation for TreeView
	}

	
	/// <summary>
	/// for menu selection
	/// </summary>
	[Serializable]
	public class YPlayMenuSel: YPlay {
		// yes i know it's a list, but i want to make it independ,
		// copy the List in my own object will release the OS object.
		// btw, it contain only 1, for normal menu sel
		public YMenuItem[] PressedItems;
		/// <summary>
		/// Menu bar and window menu selections are replayed differently from a popup with a single
		/// pressed item.
		/// </summary>
		public bool IsMenuBarSel;
		public bool IsWindowMenu;

		// the check state was changed.
		public bool IsCheckSateChanged;
	}


	/// <summary>
	/// for toolbar select
	/// </summary>
	[Serializable]
	public class YPlayToolBarClick: YPlay {
		//for searches only... SkeletonCreate doesn't uses...
		public uint CommandID;
		//incase of multipile buttons without command ids... (0 based array)
		public int Index;
		//number of buttons
		public int ButtonCount;
		// the buttons text - only for display.
		public string Text;
		// the buttons icon - only for display.
		public Bitmap Icon;
	}
	

	/// <summary>
	/// for trackbar select
	/// </summary>
	[Serializable]
	public class YPlayTrackBarSel: YPlay {
		/// <summary>
		/// Position as a ratio of the range rather than an absolute value, so it still applies if
		/// the trackbar range differs on playback.
		/// </summary>
		public float SelRatio;
	}


	/// <summary>
	/// for context menu select
	/// </summary>
	[Serializable]
	public class YPlayContextMenu: YPlay {
		// mouse pos where it was open
		public Point MousePos;
	}
}

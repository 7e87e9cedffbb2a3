using System;
using System.Drawing;
using System.Text;
using YGlobalDefinitions;
using YSurgery.Proximity;
using YSurgery.YWindows;

namespace YSurgery {
	/// <summary>
	/// The wrapper of one native window, the base of every Y* window. A live wrapper registers
	/// itself by its handle and joins its parent's YWindows; it reads the window's text, size and
	/// place through the Windows API. A YWinPreserved is the same wrapper detached from the live
	/// window, keeping what an operation needs.
	/// </summary>
	[Serializable]
	public abstract class YWinBase : IDisposable {
		public delegate void YOwinAddEventHandler(YWinBase winB);
		public delegate void YOwinRemoveEventHandler(YWinBase winB);
		public delegate void WinChangedHandler(YWinBase win);

		/// <summary>raised when a live wrapper is created, and when it leaves for good.</summary>
		public static event YOwinAddEventHandler WinAdded;
		public static event YOwinRemoveEventHandler WinRemoved;
		/// <summary>raised when the look of a window changes.</summary>
		public static event WinChangedHandler OnWinChanged;

		/// <summary>the recorder's state: the current window and the time of the last operation.</summary>
		public static readonly RecorderStateMachine FSM = new RecorderStateMachine();
		public static readonly DesktopState YDesktop = new DesktopState();
		/// <summary>armed by the recorder's caller on a real user action; see WindowGuard.</summary>
		public static readonly WindowGuard Guard = new WindowGuard();
		/// <summary>set while a press started a selection, so its release is not a click.</summary>
		public static bool IsOnCheckSelRegionMode;
		/// <summary>set each time an operation is accepted for recording.</summary>
		public static bool WasOperationRecorded;
		/// <summary>whether tab controls count as shown, so their pages are searched for labels.</summary>
		public static bool TreatTabPageSelections = true;

		public WindowID ID;
		public string ClassName;
		public ProcessData OwnerProcess;
		[NonSerialized]
		public WindowCollection YWindows;
		public readonly long CreateTickTime;
		protected YWinStyles m_Style;
		private WindowID m_ParentID;
		private YWinBase m_Parent, m_Owner, m_NextWindow, m_PreviousWindow;
		/// <summary>a top window's label search, kept until its windows change (see WindowCollection).</summary>
		[NonSerialized]
		internal TopWinData TopData = new TopWinData();

		static YWinBase() {
			YWinStyles.NormalStyleChanged += delegate(YWinBase sender, uint OldStyle) {
				if (sender != null) sender.OnNormalStyleChange(OldStyle);
			};
		}

		/// <summary>
		/// A detached wrapper (YWinPreserved): its details are filled in by TransformSelf.
		/// </summary>
		protected YWinBase() {
			YWindows = new WindowCollection(this);
		}

		/// <summary>
		/// Wraps the live window: it joins the end of its parent's list (or Globals.RootWindow) and
		/// registers itself, taking the handle over from any wrapper it replaces.
		/// </summary>
		protected YWinBase(WindowID ID, YWinBase parent, string className) {
			this.ID = ID;
			m_Parent = parent;
			m_ParentID = GetWinID(parent);
			ClassName = className;
			CreateTickTime = Utilities.CurrentTimeMillis();
			m_Style = new YWinStyles((uint)NativeMethods.GetWindowLongW(ID.Handle, NativeMethods.GWL_STYLE),
				(uint)NativeMethods.GetWindowLongW(ID.Handle, NativeMethods.GWL_EXSTYLE), ID);
			if (parent != null) OwnerProcess = parent.OwnerProcess;
			YWindows = new WindowCollection(this);
			if (Siblings != null) Siblings.Add(this, enumWinPlacement.Top, null);
			if (WinAdded != null) WinAdded(this);
		}

		#region Finding wrappers
		/// <summary>the current wrapper of a handle, or null.</summary>
		public static YWinBase GetYWindow(WindowID wID) {
			return Globals.Registry == null ? null : Globals.Registry.Find(wID);
		}

		public static WindowID GetWinID(YWinBase win) {
			return win == null ? new WindowID() : win.ID;
		}

		/// <summary>the list this window stands in: its parent's children, or the top windows.</summary>
		private WindowCollection Siblings {
			get { return Parent != null ? Parent.YWindows : Globals.RootWindow; }
		}
		#endregion

		#region Relations
		/// <summary>
		/// Live wrappers are equal only to themselves; a preserved window equals the window it was
		/// taken from, by handle.
		/// </summary>
		public static bool operator ==(YWinBase win1, YWinBase win2) {
			if (ReferenceEquals(win1, win2)) return true;
			if ((object)win1 == null || (object)win2 == null) return false;
			return (win1 is YWinPreserved || win2 is YWinPreserved) && win1.ID == win2.ID;
		}

		public static bool operator !=(YWinBase win1, YWinBase win2) {
			return !(win1 == win2);
		}

		/// <summary>resolved by handle, so it is whichever wrapper is current for the parent.</summary>
		public virtual YWinBase Parent {
			get {
				YWinBase current = m_ParentID.IsEmpty() ? null : GetYWindow(m_ParentID);
				return current ?? m_Parent;
			}
			set { m_Parent = value; m_ParentID = GetWinID(value); }
		}

		/// <summary>the wrapper of the window's owner (GW_OWNER), else the one set.</summary>
		public virtual YWinBase Owner {
			get { return GetYWindow(WindowID.FromHandle(NativeMethods.GetWindow(ID.Handle, NativeMethods.GW_OWNER))) ?? m_Owner; }
			set { m_Owner = value; }
		}

		public virtual YWinBase NextWindow {
			get { return m_NextWindow; }
			set { m_NextWindow = value; }
		}

		public virtual YWinBase PreviousWindow {
			get { return m_PreviousWindow; }
			set { m_PreviousWindow = value; }
		}

		/// <summary>the top-level window this window belongs to (itself when it has no parent).</summary>
		public YWinBase TopLevelParent {
			get {
				YWinBase top = this;
				while (top.Parent != null) top = top.Parent;
				return top;
			}
		}

		/// <summary>the number of windows above this one.</summary>
		public int Level {
			get {
				int level = 0;
				for (YWinBase win = Parent; win != null; win = win.Parent) level++;
				return level;
			}
		}

		/// <summary>the window whose operations group this window's operations: the proximity
		/// container that borders it (a group box), else its parent.</summary>
		public virtual YWinBase UIContainer {
			get {
				if (Parent == null) return null;
				return TextAssociations.FindContainer(this) ?? Parent;
			}
		}

		/// <summary>whether child is this window or lies anywhere below it.</summary>
		public virtual bool IsChild(YWinBase child) {
			for (YWinBase win = child; win != null; win = win.Parent)
				if (win.ID == ID) return true;
			return false;
		}

		public bool IsDescendantOf(YWinBase win) {
			return win.IsChild(this);
		}

		/// <summary>whether one of the two windows contains the other.</summary>
		public bool IsRelatedTo(YWinBase win) {
			return IsChild(win) || win.IsChild(this);
		}

		/// <summary>a window blocks this one unless it is the parent or lies inside it.</summary>
		protected virtual bool IsWindowNonBlocked(YWinBase MyParent, YWinBase BlockingWin) {
			return BlockingWin == null || MyParent.IsChild(BlockingWin);
		}

		/// <summary>a composite control (a combo box) whose parts are not recorded on their own.</summary>
		public virtual bool HasIgnoredControls {
			get { return false; }
		}

		/// <summary>a part of a composite control.</summary>
		public bool IsLogicalChild {
			get { return Parent != null && Parent.HasIgnoredControls; }
		}

		/// <summary>whether this window is a part of target: a child, or a window of an excluded
		/// class (its drop-down list) in the same process.</summary>
		public bool IsIgnoredControlRelated(YWinBase target) {
			if (target.IsChild(this)) return true;
			foreach (string excluded in AppConstants.ExcludedClassNames)
				if (string.Compare(excluded, ClassName, true) == 0)
					return OwnerProcess == target.OwnerProcess;
			return false;
		}

		public bool IsMainWindow {
			get { return Parent == null && Owner == null; }
		}
		#endregion

		#region The live window
		public virtual string Text {
			get { return WindowText; }
			set { NativeMethods.SetWindowTextW(ID.Handle, value); }
		}

		/// <summary>the window's own text, with the '&amp;' of its hotkey.</summary>
		private string WindowText {
			get {
				StringBuilder text = new StringBuilder(1024);
				NativeMethods.GetWindowTextW(ID.Handle, text, text.Capacity);
				return text.ToString();
			}
		}

		public virtual string TypeName {
			get { return AppConstants.WindowClassNames.GenericWindowClass; }
		}

		/// <summary>read from the window each time, so a change raises NormalStyleChanged.</summary>
		public virtual YWinStyles Style {
			get {
				m_Style.NormalStyle = (uint)NativeMethods.GetWindowLongW(ID.Handle, NativeMethods.GWL_STYLE);
				m_Style.ExtendedStyle = (uint)NativeMethods.GetWindowLongW(ID.Handle, NativeMethods.GWL_EXSTYLE);
				return m_Style;
			}
		}

		public virtual int GetControlID {
			get { return NativeMethods.GetDlgCtrlID(ID.Handle); }
		}

		/// <summary>the window's top-left corner on the screen.</summary>
		public virtual Point Position {
			get {
				NativeMethods.RECT rect;
				NativeMethods.GetWindowRect(ID.Handle, out rect);
				return new Point(rect.Left, rect.Top);
			}
		}

		public virtual Size TotalSize {
			get {
				NativeMethods.RECT rect;
				NativeMethods.GetWindowRect(ID.Handle, out rect);
				return new Size(rect.Right - rect.Left, rect.Bottom - rect.Top);
			}
		}

		/// <summary>the client area's top-left corner within the window.</summary>
		public virtual Point ClientPosition {
			get {
				NativeMethods.POINT origin = new NativeMethods.POINT();
				NativeMethods.ClientToScreen(ID.Handle, ref origin);
				Point position = Position;
				return new Point(origin.X - position.X, origin.Y - position.Y);
			}
		}

		public virtual Size ClientSize {
			get {
				NativeMethods.RECT rect;
				NativeMethods.GetClientRect(ID.Handle, out rect);
				return new Size(rect.Right - rect.Left, rect.Bottom - rect.Top);
			}
		}

		/// <summary>the window's rectangle on the screen.</summary>
		public Rectangle Bounds {
			get { return new Rectangle(Position, TotalSize); }
		}

		public int Left { get { return Bounds.Left; } }
		public int Right { get { return Bounds.Right; } }
		public int Top { get { return Bounds.Top; } }
		public int Bottom { get { return Bounds.Bottom; } }
		public int Width { get { return Bounds.Width; } }
		public int Height { get { return Bounds.Height; } }
		public int ClientWidth { get { return ClientSize.Width; } }
		public int ClientHeight { get { return ClientSize.Height; } }

		public bool IsVisible {
			get { return Style.HasNormalStyle(WindowConstants.WindowStyles.Visible); }
		}

		public bool HasCaption {
			get { return Style.HasNormalStyle(WindowConstants.WindowStyles.Caption); }
		}

		/// <summary>laid out from right to left (WS_EX_LAYOUTRTL).</summary>
		public bool IsRightToLeft {
			get { return Style.HasExtendedStyle(0x400000); }
		}

		/// <summary>its text is aligned to the right (WS_EX_RIGHT).</summary>
		public bool IsRightAligned {
			get { return Style.HasExtendedStyle(0x1000); }
		}

		/// <summary>a window's text is shown when it has a title bar.</summary>
		public virtual bool IsTextShown {
			get { return HasCaption; }
		}

		public virtual bool IsMostlyShown {
			get { return IsVisible; }
		}

		/// <summary>hidden windows' children are not searched for labels.</summary>
		public bool AllowToBeSearchInner {
			get { return IsVisible; }
		}

		/// <summary>the label found before the control (to its left), or "".</summary>
		public virtual string PreText {
			get { return FindLabel(enumProximity.PreField); }
		}

		/// <summary>the label found after the control (to its right), or "".</summary>
		public virtual string PostText {
			get { return FindLabel(enumProximity.PostField); }
		}

		/// <summary>the label search over the top window, built on its first question.</summary>
		private ProximityFinder TextAssociations {
			get {
				TopWinData top = TopLevelParent.TopData;
				if (top.TextAssociations == null) top.TextAssociations = new ProximityFinder(this);
				return top.TextAssociations;
			}
		}

		private string FindLabel(enumProximity relationType) {
			ProximityRelation relation = TextAssociations.FindRelation(this, relationType);
			return relation == null ? "" : relation.Text.Text;
		}
		#endregion

		#region Coordinates and images
		public void ClientToScreenPos(ref Point pt) {
			pt = Utilities.AddPoints(pt, Utilities.AddPoints(Position, ClientPosition));
		}

		/// <summary>
		/// Converts pt from the client coordinates of from (the screen when IsScreenPoint) to the
		/// client coordinates of to.
		/// </summary>
		public static Point Win_ScreenToClient(YWinBase from, YWinBase to, Point pt, bool IsScreenPoint) {
			if (!IsScreenPoint) from.ClientToScreenPos(ref pt);
			Point origin = Point.Empty;
			to.ClientToScreenPos(ref origin);
			return new Point(pt.X - origin.X, pt.Y - origin.Y);
		}

		/// <summary>the client area, in client coordinates.</summary>
		public Rectangle ImageClipRegion {
			get { return new Rectangle(Point.Empty, ClientSize); }
		}

		/// <summary>whether the cursor stands in the client area.</summary>
		protected bool IsInSelectionRegion {
			get {
				NativeMethods.POINT cursor;
				NativeMethods.GetCursorPos(out cursor);
				return ImageClipRegion.Contains(Win_ScreenToClient(this, this, new Point(cursor.X, cursor.Y), true));
			}
		}

		/// <summary>keeps a client rectangle inside the client image.</summary>
		public void ClientImageRectCoordinates(ref Rectangle r) {
			r.Intersect(ImageClipRegion);
		}

		/// <summary>the image of the whole window from Globals.ImageProvider; null without one.</summary>
		public Bitmap WindowScreenShot {
			get { return Globals.ImageProvider == null ? null : Globals.ImageProvider(this, true); }
		}

		public Bitmap ClientImage {
			get { return Globals.ImageProvider == null ? null : Globals.ImageProvider(this, false); }
		}

		/// <summary>a wrapper keeps no images: each comes fresh from the provider and is its caller's.</summary>
		protected void CleanImages() {
		}
		#endregion

		#region Operations
		public void ExecOperation(YOpType opType, YPlay eventData, params object[] args) {
			Globals.Operations.AddOperation(this, opType, eventData, args);
		}

		public void ExecOperation(YOpType opType, params object[] args) {
			ExecOperation(opType, null, args);
		}

		/// <summary>
		/// The detached copy an operation keeps: type, labels, control id, place and size, under
		/// the copy of its container; it answers to the same handle and process.
		/// </summary>
		public YWinPreserved TransformSelf(YWinPreserved parentClone, YWinPreserved containerClone) {
			YSpecializedWindow specialized = this as YSpecializedWindow;
			YWinPreserved clone = new YWinPreserved(containerClone, TypeName, PreText, PostText,
				GetControlID, YWindows.Count, specialized == null ? null : specialized.ExtraData,
				Position, ClientPosition, TotalSize, ClientSize);
			clone.ID = ID;
			clone.ClassName = ClassName;
			clone.OwnerProcess = OwnerProcess;
			clone.m_Style = Style;
			clone.Text = WindowText;
			clone.Parent = parentClone;
			return clone;
		}
		#endregion

		#region Changes
		public virtual void ChangePlace(enumWinPlacement Placement, YWinBase NextWin) {
			if (Siblings != null) Siblings.Reposition(this, Placement, NextWin);
		}

		/// <summary>
		/// Replaces this wrapper by one of DestWinType for the same window: the new one takes the
		/// handle, the place and the children.
		/// </summary>
		public virtual void Transform(Type DestWinType) {
			YWinBase next = NextWindow;
			Siblings.RemoveWithoutDispose(this);
			YWinBase newWin = YSpecializedWindow.CreateWindow(DestWinType, ID, Parent);
			newWin.ClassName = ClassName;
			newWin.OwnerProcess = OwnerProcess;
			newWin.YWindows = YWindows;
			Dispose(true);
			newWin.ChangePlace(enumWinPlacement.Bottom, next);
		}

		/// <summary>transforms every window of the class below this one.</summary>
		public virtual void TransformSubWindows(string TargetClassName, Type DestType) {
			foreach (YWinBase child in YWindows) {
				child.TransformSubWindows(TargetClassName, DestType);
				if (child.ClassName == TargetClassName && child.GetType() != DestType)
					child.Transform(DestType);
			}
		}

		protected virtual void OnNormalStyleChange(uint OldStyle) {
			OnOuterVisuallityChange();
		}

		protected virtual void OnOuterVisuallityChange() {
			if (OnWinChanged != null) OnWinChanged(this);
		}
		#endregion

		#region Disposal
		/// <summary>
		/// Gives up the handle (unless a newer wrapper holds it) and, when asked, disposes the
		/// children.
		/// </summary>
		internal virtual void Clean(bool cleanForDisposeObjects) {
			if (ReferenceEquals(GetYWindow(ID), this) && WinRemoved != null) WinRemoved(this);
			if (cleanForDisposeObjects) YWindows.DisposeAll();
		}

		/// <summary>leaves the list it stands in; the children are kept when DontDisposeRefs.</summary>
		public virtual void Dispose(bool DontDisposeRefs) {
			WindowCollection siblings = Siblings;
			if (siblings != null && (siblings.FirstWindow == this || NextWindow != null || PreviousWindow != null))
				siblings.RemoveWithoutDispose(this);
			Clean(!DontDisposeRefs);
		}

		public void Dispose() {
			Dispose(false);
		}

		/// <summary>called once the window has left its list.</summary>
		public void HideOrDispose() {
			Dispose(false);
		}
		#endregion
	}

	/// <summary>
	/// What the recorder knows between operations: the window the user works in, the time of the
	/// last recorded operation, and whether the application is being designed.
	/// </summary>
	public class RecorderStateMachine {
		public long LastRecordTime;
		public YWinBase CurrentWindow;
		public bool IsDesignMode;

		public RecorderStateMachine() {
			YOperationCollection.OperationAdded += delegate(object sender, OperationEventArgs e) {
				LastRecordTime = e.Operation.CreateTickTime;
			};
		}

		/// <summary>an application the recorder follows: one whose process it knows.</summary>
		public bool IsKnownApplication(YWinBase win) {
			return win.OwnerProcess != null;
		}

		/// <summary>the window's top window becomes the current one.</summary>
		public void RecordWindowState(YWinBase win, bool IsKeyboardInput) {
			CurrentWindow = win.TopLevelParent;
		}
	}

	/// <summary>
	/// The desktop as the recorder sees it: the buddy of the last spin button, and the flag a
	/// toolbar highlight holds while it writes its operation.
	/// </summary>
	public class DesktopState {
		public YWinBase BuddyWin;
		/// <summary>set by GetSysParams while a toolbar highlight writes its operation; no system parameters are read.</summary>
		public bool DontGetSystemParams;

		public void GetSysParams(YWinBase win) {
			DontGetSystemParams = true;
		}
	}
}

using System;
using System.Reflection;
using System.Collections;
using System.Drawing;
using System.Timers;
using YGlobalDefinitions;
using System.Windows.Forms;
using System.Collections.Generic;


namespace YSurgery.YWindows
{
	/// <summary>
	/// Base recorder for a native window: turns window messages into recorded operations. Mouse and
	/// key state is held in static fields, so only one press is tracked at a time across all
	/// windows.
	/// </summary>
	public class YWindow : YWinBase
	{
		#region Constructors
		public YWindow(WindowID ID, YWinBase parent, string MyClassName) : base(ID, parent, MyClassName)
		{
		}
		#endregion

		#region For Windows's managment only
		public void RegisterWindowClass(System.Type MyType)
		{
			// The class map is updated before the windows are transformed, so windows of this
			// class that are created later also get the new type.
			OwnerProcess.WinClassNamesTypes[ClassName] = MyType;
			uint PID = OwnerProcess.ProcessID;
			// Only windows owned by the same process are transformed, because class names are only
			// unique within a process.
			foreach(YWinBase Win in Globals.RootWindow)
				if(Win.OwnerProcess.ProcessID == PID)
					Win.TransformSubWindows(ClassName, MyType);
		}

		public static void DisposeProcessWindows(YGlobalDefinitions.ProcessData YProcess)
		{
			foreach(YWinBase Win in Globals.RootWindow)
				if(Win.OwnerProcess == YProcess)
					Win.Dispose();
		}

		#endregion

		/// <summary>
		/// These are set on the press message and read on the release message; a release without a
		/// preceding press uses whatever the last press left here.
		/// </summary>
		protected static Point MouseDownPos;
		protected static YWinBase MouseDownWindow;
		protected static long KeyDownTime;
		protected static WindowID KeyTargetID;

		public virtual void MsgSetText()
		{
			
		}

		public virtual void MsgMouseMove(Point ClientPos)
		{
		}

		public virtual void MsgMouseEnter()
		{
		}

		public virtual void MsgKeyUp(Keys key)
		{
			// Outside debug mode the key is recorded on key up, and only if nothing else was
			// recorded after its key down. Otherwise the key would be recorded after the operation
			// it caused.
			if(KeyDownTime <= YWinBase.FSM.LastRecordTime) return;
			if(!YWinBase.FSM.IsKnownApplication(this)) return;
			this.RecordKeyDown(key);
		}

		public virtual void MsgKeyDown(Keys key)
		{
			// The target is remembered on key down, because the key up message may arrive at a
			// different window.
			KeyTargetID = ID;
			if(!Globals.IsDebugMode)
			{
				KeyDownTime = YGlobalDefinitions.Utilities.CurrentTimeMillis();
				return;
			}
			// In debug mode the key is recorded at once, and the time is set to zero so the later
			// key up never records it again.
			KeyDownTime = 0;
			this.RecordKeyDown(key);
		}

		private void RecordKeyDown(Keys key)
		{
			// A null result falls back to this window further down.
			YWinBase Window = YWinBase.GetYWindow(KeyTargetID);
			string Prefix = "";
			YPlayKeyDown PlayData = new YPlayKeyDown();
			PlayData.key = key;
			PlayData.ModifierKeys = Control.ModifierKeys;
			// True when the key is itself one of the active modifier flags, for example Shift
			// while Shift is held.
			if((key & PlayData.ModifierKeys) == key) return;//It's just modifier key
			if(key == Keys.ControlKey || key == Keys.LControlKey || key == Keys.RControlKey ||
				key == Keys.ShiftKey || key == Keys.LShiftKey || key == Keys.RShiftKey ||
				key == Keys.Menu) 
				return;//It's just modifier key(combined with one of the others)
			//If Ctrl key is pressed and means not a printable character (Like CRTL + C) - Do not record anything
			char c = (char)key;
			// With Control alone, a key whose value casts to a control character is not recorded.
			if(PlayData.ModifierKeys == Keys.Control && char.IsControl(c)) return; 
			// Keys with modifiers are always recorded with a prefix such as "Control + ". Keys
			// without modifiers are dropped for specialized windows that do not record input keys,
			// except in debug mode.
			if(PlayData.ModifierKeys != Keys.None)
				Prefix = "" + PlayData.ModifierKeys + " + ";
			else if(!Globals.IsDebugMode && Window is YSpecializedWindow && !((YSpecializedWindow)Window).RecordInputKeys)
				return;
			if(Window == null)
				Window = this;
			else
				YWinBase.FSM.RecordWindowState(Window, true);
			// Logical children are not recorded as separate targets, so the operation goes to the
			// highest enclosing window that is not a logical child, and the state of each ancestor
			// is recorded on the way.
			while(Window.Parent != null && Window.IsLogicalChild)//find highest
			{
				Window = Window.Parent;
				YWinBase.FSM.RecordWindowState(Window, true);
			}
		
			Window.ExecOperation(new YGlobalDefinitions.YOpTypes.Key_Down(), PlayData, new object[]{
				Prefix + key});
		}

		public virtual void MsgMouseDown(Point MousePos)
		{
			YWindow.MouseDownPos = MousePos;
			YWindow.MouseDownWindow = this;
			// A press outside the selection region cancels a pending blocked state set by
			// SetMouseBlocked.
			if(Globals.IsDebugMode || !IsInSelectionRegion)
				YWinBase.IsOnCheckSelRegionMode = false;
		}

		public virtual void MsgMouseLUp(Point MousePos, bool bIsConsideredHitTest)
		{
			if(bIsConsideredHitTest || Globals.IsDebugMode)
				this.SendMouseUpOp(MousePos, new YGlobalDefinitions.YOpTypes.Mouse_LDrag(), new YGlobalDefinitions.YOpTypes.Mouse_LClick());
		}

		public void HandleRightMouseUp(Point MousePos)
		{
			SendMouseUpOp(MousePos, new YGlobalDefinitions.YOpTypes.Mouse_RDrag(), new YGlobalDefinitions.YOpTypes.Mouse_RClick());
			// The context menu operation is recorded after the click. It is skipped if the click
			// is ignored because MouseDownWindow is null or the region is blocked.
			ShowContextMenu(MousePos);
		}

		public void HandleMiddleMouseUp(Point MousePos)
		{
			SendMouseUpOp(MousePos, new YGlobalDefinitions.YOpTypes.Mouse_MDrag(), new YGlobalDefinitions.YOpTypes.Mouse_MClick());
		}

		/// <summary>
		/// Classifies a release as a drag or a click by how far the mouse moved since the press.
		/// Example: a press at (10,10) and a release at (14,16) is a drag, because Y moved 6, which
		/// is more than the tolerance of 5.
		/// </summary>
		public void SendMouseUpOp(Point MousePos, YGlobalDefinitions.YOpType DragOp, YGlobalDefinitions.YOpTypes.OpInput ClickOp)
		{
			Point End, Start;
			YWinBase HitWindow;
            const int TOLERANCE = 5;//Mouse movement below this number of pixels is considered a click
			// The operation goes to the window that got the press, not to the one that got the
			// release.
			HitWindow = MouseDownWindow;
			if(YWinBase.IsOnCheckSelRegionMode || HitWindow == null) return;
			if(YWinBase.FSM.IsKnownApplication(this))
				YWinBase.FSM.RecordWindowState(HitWindow, false);
			// The release point is converted into the coordinates of the press window, so Start
			// and End are in the same coordinate space.
			End = YWinBase.Win_ScreenToClient(this, HitWindow, MousePos, false);
			Start = YWindow.MouseDownPos;
			if(Math.Abs(End.X - Start.X) > TOLERANCE ||
				Math.Abs(End.Y - Start.Y) > TOLERANCE)
			{
				Bitmap bmp = CursorOverlay.CaptureLineBetween(HitWindow, Start, End);
				YPlayMouseDrag PlayMouse = new YPlayMouseDrag();
				PlayMouse.StartPos = Start;
				PlayMouse.EndPos = End;
				HitWindow.ExecOperation(DragOp, PlayMouse, new object[]{bmp});
			}
			else
			{
				Bitmap bmp = CursorOverlay.CaptureAt(HitWindow, End);
				YPlayMouse PlayMouse = new YPlayMouse();
				// A click records only the press position; the release position is used just for
				// the screenshot.
				PlayMouse.StartPos = Start;
				HitWindow.ExecOperation(ClickOp, PlayMouse, new object[]{bmp});
			}
		}

		public virtual void MsgLDClick(Point MousePos, bool bIsConsideredHitTest)
		{
			if(bIsConsideredHitTest || Globals.IsDebugMode)
				this.RecordDoubleClick(MousePos, new YGlobalDefinitions.YOpTypes.Mouse_LDClick());
		}

		public void HandleRightDoubleClick(Point MousePos)
		{
			RecordDoubleClick(MousePos, new YGlobalDefinitions.YOpTypes.Mouse_RDClick());
		}

		public void HandleMiddleDoubleClick(Point MousePos)
		{
			RecordDoubleClick(MousePos, new YGlobalDefinitions.YOpTypes.Mouse_MDClick());
		}

		private void RecordDoubleClick(Point MousePos, YGlobalDefinitions.YOpTypes.OpInput Op)
		{
			// Clearing the press window stops the release that follows the double click from also
			// being recorded as a click, except in design mode.
			if(YWinBase.FSM.IsDesignMode == false)
				MouseDownWindow = null;
			Bitmap bmp = CursorOverlay.CaptureAtMarked(this, MousePos);
			YPlayMouse PlayMouse = new YPlayMouse();
			PlayMouse.StartPos = MousePos;
			this.ExecOperation(Op, PlayMouse, new object[]{bmp});
		}

		public void SetMouseBlocked()
		{
			if(Globals.IsDebugMode == false)
				YWinBase.IsOnCheckSelRegionMode = true;
		}

		public void RequestClose()
		{
			// Windows without a caption are closed only when they are the main window and the
			// current window of the FSM.
			if(HasCaption == false)
			{
				if(!IsMainWindow) return;
				if(YWinBase.FSM.CurrentWindow != this) return;
			}
			this.ExecOperation(new YGlobalDefinitions.YOpTypes.Window_Close(), new object[0]);
		}

		public void ShowContextMenu(Point MousePos)
		{
			if(YWinBase.FSM.IsDesignMode == true) return;
			if(YWindow.MouseDownWindow == null || YWinBase.IsOnCheckSelRegionMode == true) return;

			YPlayContextMenu EventData = new YPlayContextMenu();
			RightClickContext(MousePos, EventData);
		}

		protected virtual void RightClickContext(Point MousePos, YPlayContextMenu EventData)
		{
			EventData.MousePos = MousePos;
			this.ExecOperation(new YGlobalDefinitions.YOpTypes.Context_Right_Click(), EventData, new object[0]);
		}

		/// <summary>
		/// Records a menu selection. Nothing is recorded when no selected item has either text or a
		/// screenshot.
		/// </summary>
		public void SendMenuSelect(YMenuItem[] SelectedItems, bool IsMenuBarSel, bool IsContextMenu, bool IsWindowMenu)
		{
			if(SelectedItems.Length == 0) return;
			YGlobalDefinitions.YOpType OpType;
			bool HasMenuImage = false;
			foreach(YMenuItem m in SelectedItems)
			{
				if(YGlobalDefinitions.Utilities.IsMeaningfulText(m.Text) ||
					m.i_ScreenShot != null)
				{
					HasMenuImage = true;
					break;
				}
			}
			if(HasMenuImage == false) return;
			YPlayMenuSel EventData = new YPlayMenuSel();
			EventData.IsMenuBarSel = IsMenuBarSel;
			EventData.PressedItems = SelectedItems;
			EventData.IsWindowMenu = IsWindowMenu;
			// For a menu bar the first item is the top-level entry and is kept as a separate
			// argument; the remaining items form the path beneath it.
			if(IsMenuBarSel == true)
			{
				object descr;
				// A screenshot, when present, takes precedence over the text.
				if(SelectedItems[0].i_ScreenShot == null)
					descr = SelectedItems[0].Text;
				else
					descr = SelectedItems[0].i_ScreenShot;
				

				if(SelectedItems.Length == 1) 
				{
					this.ExecOperation(new YGlobalDefinitions.YOpTypes.MenuBar_Select_Single(), EventData,
						new object[]{descr});
					return;
				}

				object[] AllDescr = new object[]{descr, GetDescrOnly(SelectedItems, 1)};
				OpType = new YGlobalDefinitions.YOpTypes.MenuBar_Select_Multi();
				this.ExecOperation(OpType, EventData, AllDescr);
				return;
			}

			object[] Args = new object[]{GetDescrOnly(SelectedItems, 0)};
			if(EventData.IsWindowMenu)
				OpType = new YGlobalDefinitions.YOpTypes.Window_Menu_Select();
			else
				OpType = new YGlobalDefinitions.YOpTypes.Context_Menu_Select();
			this.ExecOperation(OpType, EventData, Args);
		}

		/// <summary>
		/// Builds one entry per item from SkipFirst on, preferring the screenshot over the text.
		/// Example: 4 items with SkipFirst 1 give 3 entries.
		/// </summary>
		private object[] GetDescrOnly(YMenuItem[] SelectedItems, int SkipFirst)
		{
			object[] descr = new object[SelectedItems.Length - SkipFirst];
			for(int i = SkipFirst; i < SelectedItems.Length; i++)
			{
				if(SelectedItems[i].i_ScreenShot != null)
					descr[i - SkipFirst] = SelectedItems[i].i_ScreenShot;
				else
					descr[i - SkipFirst] = SelectedItems[i].Text;
			}
			return descr;
		}

		public bool UsesImageForText(string Text, bool IsCustomDrawn)
		{
			YGlobalDefinitions.enumImageTextRecord x;
			return YSpecializedWindow.ResolveImageRecord(Text, IsCustomDrawn, out x);
		}


	}

	/// <summary>
	/// Base class for windows of a known control type. It adds text handling, screenshot capture
	/// and choosing between a text or an image description.
	/// </summary>
	public abstract class YSpecializedWindow : YWindow
	{
		#region Constructors
		public YSpecializedWindow(YGlobalDefinitions.WindowID ID, YWinBase parent) : base(ID, parent, "YSpecializedWindow")
		{
		}
		#endregion

		#region New YSpecializedWindow Creation
		[NonSerialized]
		private static System.Collections.ArrayList ListOfAppSelectionListeners;

		#endregion

		static YSpecializedWindow()
		{
			ListOfAppSelectionListeners = new System.Collections.ArrayList();
		}
		/// <summary>
		/// The mouse-enter screenshot is owned by this window, so it is disposed here unless
		/// references are to be kept.
		/// </summary>
		public override void Dispose(bool DontDisposeRefs)
		{
			if(DontDisposeRefs == false && m_MouseEnterScreenShot != null)
				m_MouseEnterScreenShot.Dispose();
			base.Dispose(DontDisposeRefs);
		}

		public override string ToString()
		{return this.TypeName;}
	
		public override string Text
		{
			get
			{
				// Some controls hide the ampersand that marks a hotkey, so it is removed to match
				// the text the user sees.
				if(this.IsTextAmpersandHidden == true)
					return YGlobalDefinitions.Utilities.StripAccelerators(base.Text);
				else
					return base.Text;
			}
			set {base.Text = value;}
		}

		public abstract override string TypeName {get;}
		protected abstract bool IsTextAmpersandHidden {get;}
		public abstract bool RecordInputKeys {get;}
		public abstract bool IsDescriptive {get;}
		public abstract bool CanBeDescribedOrContain {get;}
		public abstract bool IgnoreInnerControls {get;}
		public virtual string SelectionText
		{
			get{return Text;}
			set{new NotTestedCodeException();}
		}
		public virtual YExtraData ExtraData
		{
			get{return null;}
		}
		public virtual bool IsDescriptiveControlStandAlone
		{ get {return true;}}
		public virtual bool BordersInnerControls
		{ get {return true;}}

		protected abstract bool p_IsTextShown {get;}
		public sealed override bool IsTextShown
		{
			// Text counts as shown if the base class or the subtype reports it.
			get{ return base.IsTextShown || this.p_IsTextShown;}
		}

		public abstract bool IsCustomDrawn{get;}

		#region Appearance Change Listeners
		public static System.Collections.ArrayList RecordedWindows
		{
			// A copy is returned so callers can iterate over it while windows are added or
			// removed.
			get{return (System.Collections.ArrayList)ListOfAppSelectionListeners.Clone();}
		}
		public static void AddRecordedWindow(YSpecializedWindow ThisWindow)
		{
			if(YWinBase.FSM.IsKnownApplication(ThisWindow) && 
				!ListOfAppSelectionListeners.Contains(ThisWindow))
				ListOfAppSelectionListeners.Add(ThisWindow);
		}

		public static void RemoveRecordedWindow(YSpecializedWindow ThisWindow)
		{
			ListOfAppSelectionListeners.Remove(ThisWindow);
		}


		[NonSerialized]
		private System.Drawing.Bitmap m_MouseEnterScreenShot;
		public System.Drawing.Bitmap MouseEnterScreenShot
		{
			get
			{
				// The screenshot is taken lazily on the first read. A clone is returned because
				// the cached bitmap is disposed when it is replaced.
				if(m_MouseEnterScreenShot == null) m_MouseEnterScreenShot = this.WindowScreenShot;
				return (Bitmap)m_MouseEnterScreenShot.Clone();
			}
			set
			{
				// Setting a new screenshot disposes the old one; setting null forces a fresh
				// capture on the next read.
				if(m_MouseEnterScreenShot != null) 
					m_MouseEnterScreenShot.Dispose();
				m_MouseEnterScreenShot = value;
			}
		}
		protected override void OnOuterVisuallityChange()
		{
			base.OnOuterVisuallityChange ();
			// The control's appearance changed, so the cached screenshot is out of date.
			this.MouseEnterScreenShot = null;
		}

		public override void MsgMouseMove(Point ClientPos)
		{
			base.MsgMouseMove (ClientPos);
			// Reading the property always fills the cache, so this comparison never sees null; the
			// capture happens only through the getter.
			if(this.ImageClipRegion.Contains(ClientPos) && MouseEnterScreenShot == null)
				MouseEnterScreenShot = this.WindowScreenShot;
		}
		public override void MsgMouseEnter()
		{
			base.MsgMouseEnter();
			MouseEnterScreenShot = this.WindowScreenShot;
	}
		#endregion

		#region Service Functions-Public
		/// <summary>
		/// Every concrete subtype needs a public (WindowID, YWinBase) constructor, otherwise Cons
		/// is null here.
		/// </summary>
		public static YSpecializedWindow CreateWindow(Type MyType, YGlobalDefinitions.WindowID ID, YWinBase parent)
		{
			Type[] Args = {typeof(YGlobalDefinitions.WindowID) , typeof(YWinBase)};
			ConstructorInfo Cons = MyType.GetConstructor(Args);
			object[] Arg = {ID, parent};
			return (YSpecializedWindow)Cons.Invoke(Arg);
		}
		public bool ShouldUseImage(string Text)
		{
			YGlobalDefinitions.enumImageTextRecord x;
			return UseImageForOp(Text, out x);
		}
		protected virtual bool UseImageForOp(string Text, out YGlobalDefinitions.enumImageTextRecord RecordOption)
		{
			return YSpecializedWindow.ResolveImageRecord(Text, this.IsCustomDrawn , out RecordOption);
		}

		public static bool ResolveImageRecord(string Text, bool IsCustomDrawn , out YGlobalDefinitions.enumImageTextRecord RecordOption )
		{
			// The default is assigned before the try so the out parameter is set even when reading
			// the setting throws.
			RecordOption = (YGlobalDefinitions.enumImageTextRecord)YGlobalDefinitions.AppSettingsStore.ImageTextRecordKey.DefaultValue;

			try{ RecordOption = (YGlobalDefinitions.enumImageTextRecord)YGlobalDefinitions.AppSettingsStore.GetEnumValue(YGlobalDefinitions.AppSettingsStore.ImageTextRecordKey, typeof(YGlobalDefinitions.enumImageTextRecord));}
			catch(System.Exception) {return false;}//Used when the values in the config file are out of range
			// Empty text, or a custom-drawn control without usable text, always uses an image,
			// whatever the setting says.
			if(Text== null || Text=="" ||
				(IsCustomDrawn == true && !YGlobalDefinitions.Utilities.IsMeaningfulText(Text)))
				return true;
			switch(RecordOption)
			{
				case YGlobalDefinitions.enumImageTextRecord.Text:
					return false;
				case YGlobalDefinitions.enumImageTextRecord.TextThenImage:
					return false;
				case YGlobalDefinitions.enumImageTextRecord.ImageThenText:
					return IsCustomDrawn;
				case YGlobalDefinitions.enumImageTextRecord.Image:
					return true;
				default:
					return false;
			}
		}
		#endregion

	}


	#region Buttons
	/// <summary>
	/// Button control. Its runtime type is replaced by a subtype chosen from its style bits.
	/// </summary>
	public class YButton : YSpecializedWindow
	{
		
		#region Button's personification
		private static readonly YGlobalDefinitions.YWinTypeData[] ButtonTypes;
		static YButton()
		{
			// Collects each subtype marked with YWinSubTypeAttribute, together with the styles
			// that define it.
			Type[] DefinedTypes = YGlobalDefinitions.Utilities.FindSubclassesInCallingAssembly(typeof(YButton));
			System.Collections.ArrayList FoundTypes = new System.Collections.ArrayList();

			foreach(Type SubType in DefinedTypes)
			{
				YWinSubTypeAttribute SubTypeAttr = (YWinSubTypeAttribute)YGlobalDefinitions.Utilities.GetCustomAttribute(SubType, typeof(YWinSubTypeAttribute));
				if(SubTypeAttr!=null)
				{
					YGlobalDefinitions.YWinTypeData TypeData;
					TypeData.DefiningNormalStyles = SubTypeAttr.DefiningNormalStyles;
					TypeData.MyType = SubType;
					FoundTypes.Add(TypeData);
				}
			}
			YButton.ButtonTypes = (YGlobalDefinitions.YWinTypeData[])FoundTypes.ToArray(typeof(YGlobalDefinitions.YWinTypeData));
		}

		#endregion

		#region Self Properties
		public override string TypeName{get{return "Button";}}
		public override bool RecordInputKeys{get{return false;}}
		protected override bool IsTextAmpersandHidden{get{return true;}}
		public override bool IgnoreInnerControls{ get {return false;}}
		public override bool IsDescriptive{get{return false;}}
		public override bool CanBeDescribedOrContain{get{return true;}}
		public override bool IsCustomDrawn//IsOwnerDrawn
		{
			get{return Style.MatchesLowBits((uint)BS.BS_OWNERDRAW) || Style.MatchesLowBits((uint)BS.BS_USERBUTTON);}
		}
		protected override bool p_IsTextShown
		{
			get{return IsCustomDrawn == false && Style.HasNormalStyle((uint)BS.BS_TEXT);}
		}

		public YGlobalDefinitions.enumHorizontalAlign HorizontalAlign
		{
			get
			{
				YGlobalDefinitions.enumHorizontalAlign Align = YGlobalDefinitions.enumHorizontalAlign.Left;
				if(Style.HasNormalStyle((uint)BS.BS_LEFTTEXT)^IsRightToLeft == true)
					Align = YGlobalDefinitions.enumHorizontalAlign.Right;
				return Align;
			}
		}
		#endregion

		#region Constructors
		public YButton(YGlobalDefinitions.WindowID ID, YWinBase parent) : base(ID, parent)
		{
			// Only a plain YButton chooses its subtype in the constructor; a subtype constructor
			// would otherwise transform itself again.
			if(GetType() == typeof(YButton))//Set appropriate style
				SetButtonPersonification();
		}
		#endregion

		#region Start Button Setter
		protected override void OnNormalStyleChange(uint OldStyle)
		{
			base.OnNormalStyleChange (OldStyle);
			SetButtonPersonification();
		}
		/// <summary>
		/// Picks the subtype whose defining style has the largest numeric value among the styles
		/// this window has; on a tie the later one wins. Nothing changes if the current type
		/// already is that type or a subclass of it.
		/// </summary>
		private void SetButtonPersonification()
		{
			Type SuitableType = null;
			uint LocalMaxStyle = 0;
			foreach(YGlobalDefinitions.YWinTypeData TypeData in ButtonTypes)
				foreach(uint Style in TypeData.DefiningNormalStyles)
					if(this.Style.HasNormalStyle(Style) == true && LocalMaxStyle <= Style)
					{
						SuitableType = TypeData.MyType;
						LocalMaxStyle = Style;
					}
			if(GetType() != SuitableType && GetType().IsSubclassOf(SuitableType) == false)
				this.Transform(SuitableType);
		}
		#endregion

		#region Commands
		public virtual void MsgClicked(YGlobalDefinitions.enumButtonCheckState State)
		{
			Type MyType = GetType();
			// Only push-like buttons record a click; check boxes and radio buttons record through
			// MsgSetCheck instead.
			if(MyType != typeof(YButton) && MyType != typeof(YPushButton) && MyType != typeof(YCustomButton))
				return;
			
			if(this.ShouldUseImage(this.Text) == false)
				this.ExecOperation(new YGlobalDefinitions.YOpTypes.PushButton_Click(), new object[]{Text});
			else
				this.ExecOperation(new YGlobalDefinitions.YOpTypes.PushButton_Click_Image(), new object[]{this.MouseEnterScreenShot});
		}
		[NonSerialized]
		public enumButtonCheckState PendingCheckState;
		public virtual void MsgSetCheck(YGlobalDefinitions.enumButtonCheckState State)
		{
			object Descr;
			if(this.ShouldUseImage(this.Text) == true)
				Descr = this.WindowScreenShot;
			else
				Descr = this.Text;
			YPlayButtonCheck PlayData = new YPlayButtonCheck();
			PlayData.State = State;
			switch(State)
			{
				case enumButtonCheckState.Checked:
					this.ExecOperation(new YGlobalDefinitions.YOpTypes.Custom_Check(), PlayData, new object[]{Descr});
					break;
				case enumButtonCheckState.UnChecked:
					this.ExecOperation(new YGlobalDefinitions.YOpTypes.Custom_UnCheck(), PlayData, new object[]{Descr});
					break;
				case enumButtonCheckState.Middle:
					this.ExecOperation(new YGlobalDefinitions.YOpTypes.Custom_MiddleCheck(), PlayData, new object[]{Descr});
					break;
			}
		}
		#endregion

	}

	[YWinSubType(new uint[]{(uint)BS.BS_CHECKBOX, (uint)BS.BS_AUTOCHECKBOX, (uint)BS.BS_3STATE, (uint)BS.BS_AUTO3STATE})]
	public class YCheckBoxButton : YButton
	{
		#region Self Properties
		public override string TypeName
		{
			get{return "CheckBox";}
		}
		public override bool IsDescriptive
		{
			get{ return true;}
		}
		public override bool CanBeDescribedOrContain
		{
			get{return false;}
		}
		#endregion
		#region Constructors
		public YCheckBoxButton(WindowID ID, YWinBase parent) : base(ID, parent)
		{}
		#endregion
		// Check boxes choose between a text operation and an image operation for each state; an
		// unknown state records nothing.
		public override void MsgSetCheck(YGlobalDefinitions.enumButtonCheckState State)
		{
			object Descr;
			bool b_UseImageForOp;
			if(this.ShouldUseImage(this.Text) == true)
			{
				b_UseImageForOp = true;
				Descr = this.WindowScreenShot;
			}
			else
			{
				b_UseImageForOp = false;
				Descr = this.Text;
			}
			YGlobalDefinitions.YOpType OpType;
			switch(State)
			{
				case enumButtonCheckState.Checked:
					if(b_UseImageForOp == false)
						OpType = new YGlobalDefinitions.YOpTypes.CheckBox_Check();
					else
						OpType = new YGlobalDefinitions.YOpTypes.CheckBox_Check_Image();
					break;
				case enumButtonCheckState.UnChecked:
					if(b_UseImageForOp == false)
						OpType = new YGlobalDefinitions.YOpTypes.CheckBox_UnCheck();
					else
						OpType = new YGlobalDefinitions.YOpTypes.CheckBox_UnCheck_Image();
					break;
				case enumButtonCheckState.Middle:
					if(b_UseImageForOp == false)
						OpType = new YGlobalDefinitions.YOpTypes.CheckBox_MiddleCheck();
					else
						OpType = new YGlobalDefinitions.YOpTypes.CheckBox_MiddleCheck_Image();
					break;
				default:
					return;
			}
			this.ExecOperation(OpType, new object[]{Descr});
		}
	}

	[YWinSubType(new uint[]{(uint)BS.BS_OWNERDRAW, (uint)BS.BS_USERBUTTON})]
	public class YCustomButton : YButton
	{
		public override string TypeName
		{get{return "OwnerDrawnButton";}}
		#region Constructors
		public YCustomButton(YGlobalDefinitions.WindowID ID, YWinBase parent) : base(ID, parent)
		{}
		#endregion
	}

	[YWinSubType(new uint[]{(uint)BS.BS_GROUPBOX})]
	public class YGroupBoxButton : YButton
	{
		#region Self Properties
		public override string TypeName
		{
			get{return "GroupBox";}
		}
		#endregion
		#region Constructors
		public YGroupBoxButton(YGlobalDefinitions.WindowID ID, YWinBase parent) : base(ID, parent)
		{}
		#endregion
	}

	[YWinSubType(new uint[]{(uint)BS.BS_PUSHBUTTON, (uint)BS.BS_DEFPUSHBUTTON, 4096})]
	public class YPushButton : YButton
	{
		#region Self Properties
		public override string TypeName
		{get{return "PushButton";}}
		#endregion
		#region Constructors
		public YPushButton(YGlobalDefinitions.WindowID ID, YWinBase parent) : base(ID, parent)
		{}
		#endregion
	}
	
	[YWinSubType(new uint[]{(uint)BS.BS_RADIOBUTTON, (uint)BS.BS_AUTORADIOBUTTON})]
	public class YRadioButton : YButton
	{
		#region Self Properties
		public override string TypeName
		{get{return "RadioButton";}}
		public override bool IsDescriptive
		{get{return true;}}
		public override bool CanBeDescribedOrContain
		{get{return false;}}
		public bool IsAutoSelectStyle
		{ get{return Style.HasNormalStyle((uint)BS.BS_AUTORADIOBUTTON);}}
		#endregion
		#region Constructors
		public YRadioButton(WindowID ID, YWinBase parent) : base(ID, parent)
		{}
		#endregion

		// Only a click that checks the button is recorded, as a selection.
		public override void MsgClicked(YGlobalDefinitions.enumButtonCheckState State)
		{
			if(State == enumButtonCheckState.Checked)
				this.MsgSetCheck(enumButtonCheckState.Checked);
		}
		public override void MsgSetCheck(YGlobalDefinitions.enumButtonCheckState State)
		{
			// Unchecking a radio button is never recorded, because it only happens as a side
			// effect of selecting another one.
			if(State == enumButtonCheckState.Checked)
			{
				if(this.ShouldUseImage(this.Text) == false)
					this.ExecOperation(new YGlobalDefinitions.YOpTypes.Radio_Select(), new object[]{Text});
				else
					this.ExecOperation(new YGlobalDefinitions.YOpTypes.Radio_Select_Image(), new object[]{this.WindowScreenShot});
			}
		}
	}
	#endregion buttons
	#region Known Windows
	public class YSysStartBar : YKnownWindow
	{
		#region Constructors
		public YSysStartBar(WindowID ID, YWinBase parent) : base(ID, parent)
		{}
		#endregion
		#region Self Properties
		public override string TypeName
		{get{return "SysStartBar";}}
		#endregion
	}
	public class YSysTray : YKnownWindow
	{
		#region Constructors
		public YSysTray(WindowID ID, YWinBase parent) : base(ID, parent)
		{}
		#endregion
		#region Self Properties

		public override string TypeName
		{get{return "SysTray";}}
		#endregion
	}
	#endregion
}

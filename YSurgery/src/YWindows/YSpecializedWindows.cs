/*
 * Wraps several Win32 controls (static, tab, toolbar, trackbar, tree view, up-down) as
 * YSpecializedWindow subclasses. Each one overrides the capability flags with fixed values or
 * tests of its style bits. Control events become recorded operations through ExecOperation, with
 * an op type, event data, and either text or an image. Static delegates (SelectionTextGetter,
 * SelectedIndexGetter, SpinTargetGetter) supply control contents and must be assigned before the
 * members using them run. The toolbar writes a highlight op at once and may remove it when the
 * next operation is added.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using YGlobalDefinitions;
using YGlobalDefinitions.YOpTypes;
using YOpType = YGlobalDefinitions.YOpType;
using YGlobalDefinitions.YResources;


namespace YSurgery.YWindows
{
    /// <summary>
    /// A static label counts as descriptive unless its style marks it as an icon, bitmap, metafile,
    /// owner-drawn or user item, and its text is treated as shown only when descriptive.
    /// </summary>
    public class YStatic : YSpecializedWindow
    {
        /// <summary>
        /// The SS_* values are compared through Style.HasNormalStyle. They are not single-bit
        /// flags: SS_ICON, SS_BITMAP and SS_ENHMETAFILE share bits with each other and with
        /// SS_OWNERDRAW and SS_USERITEM.
        /// </summary>
        private const uint SS_ICON = 0x3;
        private const uint SS_USERITEM = 0xA;
        private const uint SS_SIMPLE = 0xB;
        private const uint SS_OWNERDRAW = 0xD;
        private const uint SS_BITMAP = 0xE;
        private const uint SS_ENHMETAFILE = 0xF;
        private const uint SS_NOPREFIX = 0x80;

        public override string TypeName => "Static";

        public override bool RecordInputKeys => true;
        /// <summary>
        /// True when neither style is present; SS_NOPREFIX is the style that makes a static control
        /// show '&amp;' literally.
        /// </summary>
        protected override bool IsTextAmpersandHidden
            => !Style.HasNormalStyle(SS_NOPREFIX) && !Style.HasNormalStyle(SS_SIMPLE);

        public override bool IgnoreInnerControls => false;

        public override bool IsDescriptive
            => !Style.HasNormalStyle(SS_ICON) && !Style.HasNormalStyle(SS_BITMAP)
            && !Style.HasNormalStyle(SS_ENHMETAFILE) && !Style.HasNormalStyle(SS_OWNERDRAW)
            && !Style.HasNormalStyle(SS_USERITEM);

        public override bool IsDescriptiveControlStandAlone
            => false;
        public override bool CanBeDescribedOrContain => false;

        public override bool IsCustomDrawn => Style.HasNormalStyle(SS_OWNERDRAW) || Style.HasNormalStyle(SS_USERITEM);

        protected override bool p_IsTextShown
            => IsDescriptive;


        public YStatic(WindowID ID, YWinBase parent)
            : base(ID, parent)
        {
        }
    }



    /// <summary>
    /// Records tab selections through its parent window. SelectionText and SelectedTabIndex call
    /// the static delegates on every read, so both delegates must be assigned first.
    /// </summary>
    public class YTabControl : YSpecializedWindow
    {
        private const uint TCS_OWNERDRAWFIXED = 0x2000;

        #region Delegates

        public delegate string SelectionTextProvider(YTabControl win);
        public static SelectionTextProvider SelectionTextGetter;
        public delegate int SelectedIndexProvider(YTabControl win);
        public static SelectedIndexProvider SelectedIndexGetter;

        #endregion


        public override string TypeName => "TabControl";
        public override bool RecordInputKeys => true;
        protected override bool IsTextAmpersandHidden => false;
        public override bool IgnoreInnerControls => false;
        public override bool IsDescriptive => false;
        public override bool CanBeDescribedOrContain => true;
        public override bool IsCustomDrawn => Style.HasNormalStyle(TCS_OWNERDRAWFIXED);
        protected override bool p_IsTextShown => true;

        public override string SelectionText
            => SelectionTextGetter(this);

        public int SelectedTabIndex
            => SelectedIndexGetter(this);

        /// <summary>
        /// Builds a new YExtraTabControl on every read, calling both getter delegates again.
        /// </summary>
        public override YExtraData ExtraData
        {
            get
            {
                return new YExtraTabControl(SelectedTabIndex, this.SelectionText);
            }
        }

        /// <summary>
        /// Equals TreatTabPageSelections from the base class.
        /// </summary>
        public override bool IsMostlyShown
        {
            get
            {
                if (!TreatTabPageSelections)
                    return false;

                return true;
            }
        }

        #region Constructors

        public YTabControl(WindowID ID, YWinBase parent)
            : base(ID, parent)
        {
        }
        #endregion

        /// <summary>
        /// rect is converted in place into the client image's coordinates before the crop.
        /// ClientImage is disposed afterwards, so only the cropped tab image survives, and
        /// RecordTabSelection takes ownership of it.
        /// </summary>
        public void CaptureSelectionImage(Rectangle rect)
        {
            // tab select
            Bitmap clone = this.ClientImage;
            Rectangle r = rect;
            this.ClientImageRectCoordinates(ref r);
            Bitmap extraction = Utilities.CropBitmap(clone, r);
            clone.Dispose();
            this.RecordTabSelection(extraction);
        }


        /// <summary>
        /// Builds the tab-select operation. It records the text when it can be used (the cropped
        /// tab image is then disposed), and otherwise records that image with the image variant of
        /// the op type.
        /// </summary>
        private void RecordTabSelection(Bitmap tabImage)
        {
            var text = this.SelectionText;
            var index = this.SelectedTabIndex;

            YPlayChangeSel eventData = new YPlayChangeSel();
            eventData.SelectedIndex = index;
            eventData.SelectedText = text;

            // The operation runs on the parent window, not on the tab control; without a parent
            // nothing is recorded and only the assertion fires.
            if (Parent != null)
            {
                object textOrImage;
                YOpType opType;
                // ShouldUseImage decides from the selected text; when it says no, the cropped
                // image is not needed and is disposed here.
                if (!ShouldUseImage(text))
                {
                    textOrImage = text;
                    opType = new Tab_Select();
                    tabImage.Dispose();
                }
                else
                {
                    textOrImage = tabImage;
                    opType = new Tab_Select_Image();
                }

                Parent.ExecOperation
                (
                    opType,
                    eventData,
                    textOrImage
                );
            }
            else
            {
                Utilities.AssertCondition(false, "tab control is top parent ! - chk..");
            }

            // The target window is filled in after ExecOperation. At that point LastContainer reflects
            // the container the command was just added under.
            eventData.TargetWin
                = YWinPreserved.FindCommonContainer(this, Globals.Operations.LastContainer.WinClone);
        }

    }

    /// <summary>
    /// Records toolbar clicks and highlights. A highlight op is written at once and then stays
    /// provisional while windows reporting changes are collected. When the next operation is added
    /// for another window, the highlight is removed unless that window is among them.
    /// </summary>
    public class YToolBar : YSpecializedWindow
    {
        private const uint TBSTYLE_FLAT = 0x800;
        private const uint TBSTYLE_LIST = 0x1000;

        #region Data Members
        /// <summary>
        /// Windows that reported a change since the last StartHighlight; cleared on each start.
        /// </summary>
        private ArrayList m_ChangedWins;
        /// <summary>
        /// True while AddChangedWindow is attached to OnWinChanged.
        /// </summary>
        private bool m_IsHighlighting = false;

        /// <summary>
        /// Item recorded by StartHighlight, which needs it set with a non-null Icon. Disposed with
        /// the toolbar unless references are kept.
        /// </summary>
        public YToolBarItem LastHighlightItem;
        #endregion

        #region Properties

        public override string TypeName => "ToolBar";

        public override bool RecordInputKeys => false;

        protected override bool IsTextAmpersandHidden => false;

        public override bool IgnoreInnerControls => false;

        public override bool IsDescriptive => false;

        public override bool CanBeDescribedOrContain => true;

        public override bool IsCustomDrawn => false;

        protected override bool p_IsTextShown => false;

        public bool HasToolBarStyle
            => Style.HasNormalStyle(TBSTYLE_FLAT) || Style.HasNormalStyle(TBSTYLE_LIST);

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// A static constructor runs once per type, so one Shutdown handler serves all toolbars. It
        /// removes a highlight left as the last operation when recording ends.
        /// </summary>
        static YToolBar()
        {
            Globals.Shutdown +=
                () =>
                {
                    if (IsHighlighting())
                        Globals.Operations.LastOperation.RemoveFromParent();
                };
        }

        public YToolBar(WindowID ID, YWinBase parent)
            : base(ID, parent)
        {
            m_ChangedWins = new ArrayList();
        }

        #endregion

        public override void Dispose(bool DontDisposeRefs)
        {
            base.Dispose(DontDisposeRefs);


            if (!DontDisposeRefs)
            {
                if (LastHighlightItem != null)
                    LastHighlightItem.Dispose();
            }
        }

        /// <summary>
        /// True when the last operation's op type is an OpToolBarHighlight; false when there are no
        /// operations.
        /// </summary>
        static bool IsHighlighting()
        {
            var lastOp = Globals.Operations.LastOperation;
            if (lastOp == null)
                return false;

            if (lastOp.OpType is OpToolBarHighlight)
                return true;
            return false;
        }

        
        /// <summary>
        /// Runs before the next operation is added. It unsubscribes itself and stops the highlight
        /// after the first foreign window, so it acts once per highlight.
        /// </summary>
        private void YOp_IsAdding(object sender, BeforeOpAddEventArgs e)
        {
            // Operations for this toolbar itself leave the highlight pending and the handler
            // attached.
            if (this == e.Win)
                return;

            YOperationCollection.BeforeOperationAdd -= this.YOp_IsAdding;
            StopHighlight();

            var lastOp = Globals.Operations.LastOperation;
            if (!IsHighlighting())
                return;

            // Windows are matched by ID, not by reference. Example: after a highlight, a click in
            // a window that reported a change keeps the highlight, and a click in an unchanged
            // window removes it.
            bool bFound = false;
            foreach (YWinBase win in m_ChangedWins)
            {
                if (win.ID == e.Win.ID)
                {
                    bFound = true; break;
                }
            }
            if (!bFound)
                lastOp.RemoveFromParent();
        }


        /// <summary>
        /// Attached to OnWinChanged only during a highlight; duplicates are kept, since the lookup
        /// only needs one match.
        /// </summary>
        private void AddChangedWindow(YWinBase win)
        {
            m_ChangedWins.Add(win);
        }


        /// <summary>
        /// RecordIconOrText picks image or text and toolDropDown picks the drop-down variant,
        /// giving one of four op types.
        /// </summary>
        public void AddToolBarItemClick(string toolText, Rectangle itemRect,
                                           Bitmap iconImage, bool bShowText, uint commandID, int itemIndex, int itemsCount, bool toolDropDown)
        {
            bool bUseImage = RecordIconOrText(toolText, iconImage, bShowText);

            YOpType opType;

            if (bUseImage)
                if (!toolDropDown)
                    opType = new ToolBar_Button_Click_Icon();
                else
                    opType = new ToolBar_DropDown_Click_Icon();
            else
                if (!toolDropDown)
                    opType = new ToolBar_Button_Click_Text();
                else
                    opType = new ToolBar_DropDown_Click_Text();

            WriteToolBarOp(toolText, itemRect, iconImage, commandID, itemIndex, itemsCount, bUseImage, opType);
        }

        public void StartHighlight()
        {
            bool bUseImage = RecordIconOrText(this.LastHighlightItem.Text,
                this.LastHighlightItem.Icon, this.LastHighlightItem.ShowText);

            YOpType opType;

            if (bUseImage)
                opType = new ToolBar_Button_Highlight_Icon();
            else
                opType = new ToolBar_Button_Highlight_Text();

            // DontGetSystemParams is set while the op is written and reset afterwards; no system
            // parameters are taken here.
            YWinBase.YDesktop.GetSysParams(this);

            // Cloned so the event data holds its own icon, separate from LastHighlightItem's,
            // which the toolbar disposes.
            Bitmap img = (Bitmap)this.LastHighlightItem.Icon.Clone();
            WriteToolBarOp(this.LastHighlightItem.Text, this.LastHighlightItem.ItemRect, img,
                this.LastHighlightItem.CommandID, this.LastHighlightItem.ItemIndex,
                this.LastHighlightItem.ButtonCount, bUseImage, opType);

            YWinBase.YDesktop.DontGetSystemParams = false;


            // Subscribes only when no highlight is active. Repeated calls would otherwise attach the
            // handlers several times.
            if (!this.m_IsHighlighting)
            {
                YOperationCollection.BeforeOperationAdd += this.YOp_IsAdding;
                OnWinChanged += this.AddChangedWindow;
            }
            this.m_IsHighlighting = true;
            // Only changes after this highlight count toward keeping it.
            this.m_ChangedWins.Clear();
        }

        /// <summary>
        /// Detaches only the window-change handler; the BeforeOperationAdd subscription is removed
        /// by YOp_IsAdding itself.
        /// </summary>
        public void StopHighlight()
        {
            if (this.m_IsHighlighting)
            {
                OnWinChanged -= this.AddChangedWindow;
                this.m_IsHighlighting = false;
            }
        }

        /// <summary>
        /// Returns true when the op should be recorded as an image. Text containing no letters
        /// always uses the image. Forced text then gives the text; forced image depends on the icon.
        /// </summary>
        private bool RecordIconOrText(string toolText, Image iconImage, bool bShowText)
        {
            bool hasIcon = (iconImage != null);

            // Checked before the forced option is read, so text without letters, such as "123", is
            // recorded as an image even when text is forced.
            if (!YRegEx.HasAnyCharOfClass(toolText, YRegEx.CClass.Letter))
                return true;

            bool bUseImage;

            enumImageTextRecord useForced;
            bUseImage = this.UseImageForOp(toolText, out useForced);

            switch (useForced)
            {
                case enumImageTextRecord.Text:
                    // With text forced, even a button that has an icon is recorded by its text.
                    return false;
                // Example: with image forced, a button that shows text but has no icon gives
                // false, so its text is recorded; with an icon it gives true.
                case enumImageTextRecord.Image:
                    if (bShowText)
                        return hasIcon;

                    return true;
                // Falls back to the decision UseImageForOp returned.
                case enumImageTextRecord.ImageThenText:
                default:
                    return bUseImage;
            }

        }

        /// <summary>
        /// Removes the last operation only if it is a button click by this toolbar with the same
        /// command ID, and only while CanRecord holds. The cast assumes such an op always carries
        /// YPlayToolBarClick data.
        /// </summary>
        private void ToolBar_RemoveClickOp(uint commandID)
        {
            YOperation lastOp = Globals.Operations.LastOperation;
            if (lastOp == null)
                return;

            if (lastOp.OpType is OpToolBar_Button_Click && Globals.CanRecord && lastOp.EventData != null)
            {
                YPlayToolBarClick eventData =
                    (YPlayToolBarClick)lastOp.EventData;
                if (lastOp.WinClone.ID == this.ID && eventData.CommandID == commandID)
                {
                    lastOp.RemoveFromParent();
                }
            }
        }

        /// <summary>
        /// The event data always keeps text, icon, command ID, index and button count. The shown
        /// value is the item cropped from the highlight screenshot when bUseImage is set, otherwise
        /// the text.
        /// </summary>
        private void WriteToolBarOp(string toolText, Rectangle itemRect,
            Bitmap iconImage, uint commandID, int itemIndex,
            int itemButtonCount, bool bUseImage, YOpType opType)
        {
            YPlayToolBarClick eventData = new YPlayToolBarClick();
            eventData.CommandID = commandID;
            eventData.Text = toolText;
            eventData.Index = itemIndex;
            eventData.ButtonCount = itemButtonCount;
            eventData.Icon = iconImage;

            object evOrText;
            if (bUseImage)
                evOrText = CropItemBitmap(itemRect, true);
            else
                evOrText = toolText;

            ExecOperation(opType, eventData, evOrText);
            return;
        }


        #region Overridden Members

        /// <summary>
        /// Returns null for an empty rectangle, which for Rectangle means X, Y, Width and Height
        /// are all zero. The source bitmap is disposed after the crop, so the returned bitmap
        /// belongs to the caller.
        /// </summary>
        public Bitmap CropItemBitmap(Rectangle itemRect, bool useHighlightBmp)
        {
            if (itemRect.IsEmpty)
                return null;

            Bitmap itemImg;
            Bitmap toolBarBmp;
            if (useHighlightBmp)
                toolBarBmp = MouseEnterScreenShot;
            else
                toolBarBmp = this.ClientImage;

            Rectangle copyRect = itemRect;

            ClientImageRectCoordinates(ref copyRect);

            itemImg = Utilities.CropBitmap(toolBarBmp, copyRect);
            toolBarBmp.Dispose();

            return itemImg;
        }

        /// <summary>
        /// The highlight op is written before the base class handles the right click.
        /// </summary>
        protected override void RightClickContext(Point MousePos, YPlayContextMenu EventData)
        {
            StartHighlight();

            base.RightClickContext(MousePos, EventData);
        }

        #endregion
    }

    public class YTrackBar : YSpecializedWindow
    {
        #region Properties

        public override string TypeName => "TrackBar";

        public override bool RecordInputKeys => true;

        protected override bool IsTextAmpersandHidden => false;

        public override bool IgnoreInnerControls => false;

        public override bool IsDescriptive => false;

        public override bool CanBeDescribedOrContain => true;

        public override bool IsCustomDrawn => false;

        protected override bool p_IsTextShown => false;

        #endregion

        #region Constructors/Destructors

        public YTrackBar(WindowID ID, YWinBase parent)
            : base(ID, parent)
        {
        }

        #endregion

        /// <summary>
        /// SelRatio is Val divided by MaxVal, and the vertical flag only picks the op type. The
        /// label is a truncated percentage when MaxVal exceeds 10 or Val sits at either end,
        /// otherwise a fraction. MaxVal 30 with Val 10 gives "33%", MaxVal 8 with Val 2 gives
        /// "2/8", and MaxVal 8 with Val 8 gives "100%".
        /// </summary>
        public void SendTrackBarScroll(int MaxVal, int Val, bool IsVertScroll)
        {
            YOpType opType;

            YPlayTrackBarSel eventData = new YPlayTrackBarSel();
            eventData.SelRatio = (float)Val / (float)MaxVal;

            string str;
            if (MaxVal > 10 || MaxVal == Val || Val == 0)
            {
                str = ((int)(((float)Val / (float)MaxVal) * 100)).ToString() + "%";
            }
            else
            {
                str = Val.ToString() + "/" + MaxVal.ToString();
            }

            if (IsVertScroll)
                opType = new TrackBar_VScroll();
            else
                opType = new TrackBar_HScroll();

            ExecOperation(opType, eventData, str);
        }
    }

    /// <summary>
    /// Records tree-view selections as text paths or, when the first item's text calls for it, as
    /// an image of the client area.
    /// </summary>
    public class YTreeView : YSpecializedWindow
    {
        private const uint TVS_SINGLEEXPAND = 0x400;

        #region Non-Serialized Data
        /// <summary>
        /// Excluded when the window object is serialized.
        /// </summary>
        [NonSerialized]
        public YTreeViewSubItem[] PendingSelItems;
        #endregion

        #region Properties

        public override string TypeName => "TreeView";

        public override bool RecordInputKeys => true;

        protected override bool IsTextAmpersandHidden => false;

        public override bool IgnoreInnerControls => false;

        public override bool IsDescriptive => false;

        public override bool CanBeDescribedOrContain => true;

        public override bool IsCustomDrawn => false;

        protected override bool p_IsTextShown => false;

        /// <summary>TVS_SINGLEEXPAND: selecting an item expands it and collapses the one selected before.</summary>
        public Boolean HasSingleSelectStyle
            => Style.HasNormalStyle(TVS_SINGLEEXPAND);

        #endregion

        #region Constructors/Destructors

        public YTreeView(WindowID ID, YWinBase parent)
            : base(ID, parent)
        {
        }

        #endregion

        /// <summary>
        /// The base call comes first, so RecordOption is set even on the early return for text
        /// without letters. Unlike the toolbar, forced image gives true whether or not an icon
        /// exists.
        /// </summary>
        protected override bool UseImageForOp(string Text, out enumImageTextRecord RecordOption)
        {
            var retVal = base.UseImageForOp(Text, out RecordOption);

            if (!YRegEx.HasAnyCharOfClass(Text, YRegEx.CClass.Letter))
                return true;

            switch (RecordOption)
            {
                case enumImageTextRecord.Text:
                    return false;
                case enumImageTextRecord.Image:
                    return true;
                case enumImageTextRecord.ImageThenText:
                default:
                    return retVal;
            }
        }

        /// <summary>
        /// Does nothing for an empty array. One item gives its joined value as the path and an
        /// empty selection text. With more, the range 0 to Length-2 forms the path and the last
        /// item is the selection text, so items A, B, C give selection text C. In the image branch
        /// the event data still carries the items.
        /// </summary>
        public void SendSelectionChange(YTreeViewSubItem[] selItems)
        {
            if (selItems.Length == 0)
                return;

            string path;
            string selText;

            YOpType opType;

            YPlayTreeViewSel eventData = new YPlayTreeViewSel();
            eventData.SelItem = selItems;

            if (this.IsImageSelection(selItems) == false)
            {
                if (selItems.Length == 1)
                {
                    path = Utilities.JoinArrayValues(selItems);
                    selText = "";

                    opType = new TreeView_Select_Single();
                }
                else
                {
                    path = Utilities.JoinArrayValuesRange(selItems, 0, selItems.Length - 2);
                    selText = selItems[selItems.Length - 1].ToString();

                    opType = new TreeView_Select_Multi();
                }

                ExecOperation(opType, eventData, path, selText);
            }

            else
            {
                ExecOperation(new TreeView_Select_Image(), eventData, this.ClientImage);
            }
        }

        /// <summary>
        /// Only the first item's text decides; an empty array gives false.
        /// </summary>
        public bool IsImageSelection(YTreeViewSubItem[] selItems)
        {
            if (selItems.Length == 0)
                return false;

            return ShouldUseImage(selItems[0].Text);

        }
    }

    /// <summary>
    /// After the base class handles each mouse or key message, the desktop's BuddyWin is set from
    /// SpinTargetGetter, so that delegate must be assigned before input arrives.
    /// </summary>
    public class YUpDown : YSpecializedWindow
    {
        #region Delegates

        public delegate YWinBase SpinTargetProvider(YUpDown win);
        public static SpinTargetProvider SpinTargetGetter;

        #endregion

        #region Properties

        public override string TypeName => "UpDown";

        public override bool RecordInputKeys => false;

        protected override bool IsTextAmpersandHidden => false;

        public override bool IgnoreInnerControls => false;

        public override bool IsDescriptive => false;

        public override bool CanBeDescribedOrContain => false;

        public override bool IsCustomDrawn => false;

        protected override bool p_IsTextShown => false;

        #endregion

        #region Constructors/Destructors

        public YUpDown(WindowID ID, YWinBase parent)
            : base(ID, parent)
        {
        }

        #endregion


        public override void MsgMouseDown(Point MousePos)
        {
            base.MsgMouseDown(MousePos);
            this.UpdateBuddyWin();
        }

        public override void MsgMouseLUp(Point MousePos, bool bIsConsideredHitTest)
        {
            base.MsgMouseLUp(MousePos, bIsConsideredHitTest);
            this.UpdateBuddyWin();
        }

        public override void MsgKeyDown(Keys key)
        {
            base.MsgKeyDown(key);
            this.UpdateBuddyWin();
        }

        public override void MsgKeyUp(Keys key)
        {
            base.MsgKeyUp(key);
            this.UpdateBuddyWin();
        }

        void UpdateBuddyWin()
        {
            YWinBase.YDesktop.BuddyWin = SpinTargetGetter(this);
        }
    }

    /// <summary>
    /// Class-level attribute listing the style values that define a window subtype. The params
    /// array is stored and returned as is: no arguments give an empty array, and an array passed
    /// directly is shared with DefiningNormalStyles.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class YWinSubTypeAttribute : Attribute
    {
        private uint[] m_NormalStyles;

        public YWinSubTypeAttribute(params uint[] NormalStyles)
        {
            m_NormalStyles = NormalStyles;
        }

        public uint[] DefiningNormalStyles
        {
            get { return m_NormalStyles; }
        }
    }

}

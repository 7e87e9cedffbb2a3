using YGlobalDefinitions;

namespace YSurgery.YWindows
{
    /// <summary>
    /// The button style values. The button kinds are numbers in the low bits, not flags; BS_TEXT
    /// is no bit at all, and BS_LEFTTEXT puts the text left of the box.
    /// </summary>
    public enum BS : uint
    {
        BS_PUSHBUTTON = 0x0,
        BS_TEXT = 0x0,
        BS_DEFPUSHBUTTON = 0x1,
        BS_CHECKBOX = 0x2,
        BS_AUTOCHECKBOX = 0x3,
        BS_RADIOBUTTON = 0x4,
        BS_3STATE = 0x5,
        BS_AUTO3STATE = 0x6,
        BS_GROUPBOX = 0x7,
        BS_USERBUTTON = 0x8,
        BS_AUTORADIOBUTTON = 0x9,
        BS_OWNERDRAW = 0xB,
        BS_LEFTTEXT = 0x20
    }

    /// <summary>
    /// An edit field: typing in it is recorded, and it takes its label from the text around it.
    /// </summary>
    public class YEdit : YSpecializedWindow
    {
        public YEdit(WindowID ID, YWinBase parent) : base(ID, parent) { }

        public override string TypeName => AppConstants.WindowClassNames.EditClass;
        public override bool RecordInputKeys => true;
        protected override bool IsTextAmpersandHidden => false;
        public override bool IgnoreInnerControls => false;
        public override bool IsDescriptive => false;
        public override bool CanBeDescribedOrContain => true;
        public override bool IsCustomDrawn => false;
        protected override bool p_IsTextShown => false;
    }

    /// <summary>A rich edit field; its class comes in several names (RichEdit, RichEdit20W ...).</summary>
    public class YRichEdit : YEdit
    {
        public YRichEdit(WindowID ID, YWinBase parent) : base(ID, parent) { }

        public override string TypeName => AppConstants.WindowClassNames.RichEditClass;

        public static bool IsRichEditClassName(string ClassNameLower)
        {
            return ClassNameLower.StartsWith(AppConstants.Win32ClassNames.Win32RichEditClass);
        }
    }

    /// <summary>
    /// A combo box: its edit and its drop-down list are parts of it, not targets of their own.
    /// </summary>
    public class YComboBox : YSpecializedWindow
    {
        public YComboBox(WindowID ID, YWinBase parent) : base(ID, parent) { }

        public override string TypeName => AppConstants.WindowClassNames.ComboBoxClass;
        public override bool RecordInputKeys => true;
        protected override bool IsTextAmpersandHidden => false;
        public override bool IgnoreInnerControls => false;
        public override bool IsDescriptive => false;
        public override bool CanBeDescribedOrContain => true;
        public override bool IsCustomDrawn => false;
        protected override bool p_IsTextShown => false;
        public override bool HasIgnoredControls => true;
    }

    public class YComboBoxEx : YComboBox
    {
        public YComboBoxEx(WindowID ID, YWinBase parent) : base(ID, parent) { }

        public override string TypeName => AppConstants.WindowClassNames.ComboBoxExClass;
    }

    /// <summary>A list box; a list view is a list too.</summary>
    public class YListBox : YSpecializedWindow
    {
        public YListBox(WindowID ID, YWinBase parent) : base(ID, parent) { }

        public override string TypeName => AppConstants.WindowClassNames.ListBoxClass;
        public override bool RecordInputKeys => true;
        protected override bool IsTextAmpersandHidden => false;
        public override bool IgnoreInnerControls => false;
        public override bool IsDescriptive => false;
        public override bool CanBeDescribedOrContain => true;
        public override bool IsCustomDrawn => false;
        protected override bool p_IsTextShown => false;
    }

    public class YListView : YListBox
    {
        public YListView(WindowID ID, YWinBase parent) : base(ID, parent) { }

        public override string TypeName => AppConstants.WindowClassNames.ListViewClass;
    }

    /// <summary>The header of a list view, or a scroll bar: parts of other controls.</summary>
    public class YHeader : YSpecializedWindow
    {
        public YHeader(WindowID ID, YWinBase parent) : base(ID, parent) { }

        public override string TypeName => AppConstants.WindowClassNames.HeaderClass;
        public override bool RecordInputKeys => false;
        protected override bool IsTextAmpersandHidden => false;
        public override bool IgnoreInnerControls => false;
        public override bool IsDescriptive => false;
        public override bool CanBeDescribedOrContain => false;
        public override bool IsCustomDrawn => false;
        protected override bool p_IsTextShown => false;
    }

    public class YScrollBar : YHeader
    {
        public YScrollBar(WindowID ID, YWinBase parent) : base(ID, parent) { }

        public override string TypeName => AppConstants.WindowClassNames.ScrollBarClass;
    }
}

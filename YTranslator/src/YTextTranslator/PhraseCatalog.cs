namespace YTranslator.YTextTranslator {
	using YGlobalDefinitions;
	using YGlobalDefinitions.YOpTypes;
	using YOpType = YGlobalDefinitions.YOpType;
	using YSurgery;
	using System;

	/// <summary>
	/// holds the phrases that describe the operations and the places they were done in.
	/// %1, %2, %3 are replaced by the operation's arguments; %text, %pre and %post by the texts of the control.
	/// </summary>
	public abstract class PhraseCatalog {
		/// <summary>
		/// returns the phrase describing an operation of the given type.
		/// a type that has no phrase of its own uses the phrase of its base type.
		/// </summary>
		public static string GetOperationPhrase(Type OpType) {
			// Types are compared exactly, so a subclass only reaches a phrase here through the
			// base-type fallback below; the first match wins, so order matters only for duplicate
			// checks.
			if (OpType == typeof(Key_Down)) return "press %1 key";
			// Phrases ending in "as displayed: %1" expect the first argument to carry the image or
			// rendering of what was acted on.
			if (OpType == typeof(Mouse_LClick)) return "click as displayed: %1";
			if (OpType == typeof(Mouse_LDrag)) return "drag cursor as displayed: %1";
			if (OpType == typeof(Mouse_RClick)) return "right-click mouse as displayed: %1";
			if (OpType == typeof(Mouse_RDrag)) return "drag the cursor using right mouse button as displayed: %1";
			if (OpType == typeof(Mouse_MClick)) return "middle-click mouse as displayed: %1";
			if (OpType == typeof(Mouse_MDrag)) return "drag cursor using middle mouse button as displayed: %1";
			if (OpType == typeof(Mouse_LDClick)) return "double-click mouse as displayed: %1";
			if (OpType == typeof(Mouse_RDClick)) return "double-click right mouse button as displayed: %1";
			if (OpType == typeof(Mouse_MDClick)) return "double-click middle mouse button as displayed: %1";
			if (OpType == typeof(Context_Right_Click)) return "right-click mouse";
			if (OpType == typeof(Window_Close)) return "press \"Close Window\" button";
			if (OpType == typeof(PushButton_Click)) return "click %1 button";
			if (OpType == typeof(Custom_Button_Click)) return "click %1";
			if (OpType == typeof(Custom_Check)) return "check-mark %1";
			if (OpType == typeof(Custom_UnCheck)) return "un-check %1";
			if (OpType == typeof(Custom_MiddleCheck)) return "check-mark %1 to semi-checked state";
			// Edit_Clear_Type and ComboBox_Clear_Type take no arguments, so their phrases have no
			// placeholder.
			if (OpType == typeof(Edit_Clear_Type)) return "clear all text";
			if (OpType == typeof(Edit_Type)) return "type %1";
			// The plain password phrase never shows the typed value; only the image variant below
			// fills %1.
			if (OpType == typeof(Edit_Type_Password)) return "enter password";
			if (OpType == typeof(Edit_Type_Password_Image)) return "enter password %1";
			if (OpType == typeof(ComboBox_Select)) return "select %1";
			if (OpType == typeof(Custom_ComboBox_Select)) return "select %1";
			if (OpType == typeof(ComboBox_Type)) return "type %1";
			if (OpType == typeof(ComboBox_Clear_Type)) return "clear all text";
			if (OpType == typeof(CheckBox_Check)) return "check-mark %1 checkbox";
			if (OpType == typeof(CheckBox_UnCheck)) return "un-check %1 checkbox";
			if (OpType == typeof(CheckBox_MiddleCheck)) return "check-mark %1 checkbox to semi-checked state";
			if (OpType == typeof(Radio_Select)) return "select %1 radio-button";
			if (OpType == typeof(Tab_Select)) return "go to %1 tab";
			if (OpType == typeof(ListBox_Select)) return "select %1";
			if (OpType == typeof(Custom_ListBox_Select)) return "select %1";
			if (OpType == typeof(ListBox_DClick)) return "double click %1";
			if (OpType == typeof(Custom_ListBox_DClick)) return "double click %1";
			if (OpType == typeof(ListBox_Clear)) return "clear selection";
			if (OpType == typeof(ListView_Select)) return "select %1";
			if (OpType == typeof(ListView_Check)) return "check-mark %1";
			// Multi-argument phrases use %1, %2, %3 in order, so the operation must supply at
			// least that many arguments.
			if (OpType == typeof(ListView_SelCheck)) return "select %1 and check-mark %2";
			if (OpType == typeof(ListView_SelCheckUnCheck)) return "select %1, check-mark %2 and un-check %3";
			if (OpType == typeof(ListView_CheckUnCheck)) return "check-mark %1 and un-check %2";
			if (OpType == typeof(ListView_SelUnCheck)) return "select %1 and un-check-mark %2";
			if (OpType == typeof(ListView_UnCheck)) return "un-check-mark %1";
			if (OpType == typeof(ListView_Activate)) return "double-click %1";
			if (OpType == typeof(ListView_Clear)) return "clear selection";
			if (OpType == typeof(MenuBar_Select_Single)) return "select %1 from the Menu-bar";
			// %1 is the top menu and %2 the item under it.
			if (OpType == typeof(MenuBar_Select_Multi)) return "under %1 Menu, Select %2";
			if (OpType == typeof(Context_Menu_Select)) return "select %1";
			if (OpType == typeof(Window_Menu_Select)) return "select %1 in the window's menu";
			if (OpType == typeof(OpToolBar_Button_Click)) return "click %1";
			if (OpType == typeof(OpToolBar_DropDown_Click)) return "click arrow sign next to %1";
			if (OpType == typeof(ToolBar_Button_Highlight_Text)) return "place mouse cursor over %1";
			if (OpType == typeof(ToolBar_Button_Highlight_Icon)) return "place mouse cursor over %1";
			if (OpType == typeof(TrackBar_HScroll)) return "move the slider %1 to the right";
			if (OpType == typeof(TrackBar_VScroll)) return "move the slider %1 from top";
			if (OpType == typeof(TreeView_Select_Single)) return "select %1";
			if (OpType == typeof(TreeView_Select_Multi)) return "under %1, select %2";
			if (OpType == typeof(TreeView_Select_Image)) return "select as displayed: %1";

			// no phrase of its own: look at the type it derives from
			Type BaseType = OpType.BaseType;
			// The recursion walks up the inheritance chain and stops at YOpType, so a type with no
			// phrase anywhere up to YOpType gets an empty string.
			if (BaseType != typeof(YOpType)) return GetOperationPhrase(BaseType);
			return "";
		}

		/// <summary>
		/// returns the phrase describing where, in a control of the given class, an operation took place.
		/// </summary>
		/// <param name="Level">the level of the operation collection.</param>
		/// <param name="ControlType">the class name of the control.</param>
		/// <param name="Text">the text of the control.</param>
		/// <param name="BeforeText">the text found before the control.</param>
		/// <param name="AfterText">the text found after the control.</param>
		public static string GetLocationPhrase(int Level, string ControlType, string Text, string BeforeText, string AfterText) {
			// An empty result means the control adds no context sentence of its own.
			switch (ControlType) {
				case "PushButton":
				case "CheckBox":
				case "RadioButton":
					return "";
				case "GroupBox":
					// A group box without a caption gives no context, instead of the words "Under"
					// and nothing after them.
					return (Text != "") ? "Under %text" : "";
				case "Edit":
				case "RichEdit":
					// The checks go from most to least specific: with both surrounding texts, both
					// are named; with neither, the field gets no phrase.
					if (BeforeText != "" && AfterText != "") return "In the %pre field (followed by %post)";
					if (BeforeText != "") return "In the %pre field";
					if (AfterText != "") return "In the field followed by %post";
					return "";
				case "ComboBox":
					if (BeforeText != "" && AfterText != "") return "In the %pre selection box (followed by %post)";
					if (BeforeText != "") return "In the %pre selection box";
					if (AfterText != "") return "In the selection box followed by %post";
					// Unlike an edit field, a combo box keeps a generic phrase even when no
					// surrounding text is found.
					return "In the selection box";
				case "ComboBoxEx":
					return "";
				case "Header":
					return "On the title header";
				case "TabControl":
					// This phrase needs %text; with an empty text the caller drops the whole
					// phrase.
					return "In the %text tab";
				case "ListBox":
					return (BeforeText != "") ? "From the %pre list" : "From the list";
				case "ListView":
					return (BeforeText != "") ? "From %pre" : "";
				case "TreeView":
					return (BeforeText != "") ? "From %pre" : "From the tree-view";
				case "ToolBar":
					return (BeforeText != "") ? "In the %pre bar" : "";
				case "TrackBar":
					return (BeforeText != "") ? "Next to %pre" : "";
				case "SysStartBar":
					return "From the Taskbar";
				case "SysTray":
					return "In the system tray";
			}
			// any other control is described as a window
			if (Level == 0) return "In the %text window";
			// Only level 0 is called a window; deeper unknown controls are named by their text
			// alone.
			return "In %text";
		}

		/// <summary>
		/// returns the phrase describing the run of a program.
		/// </summary>
		public static string GetRunPhrase() {
			// %1 is the program name passed by the caller.
			return "Run %1";
		}
	}
}

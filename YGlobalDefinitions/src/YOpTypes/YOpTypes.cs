/*
 * Defines a serializable hierarchy of recorded operation kinds for controls such as buttons, combo
 * boxes, edits, mouse input, lists, tabs, tool bars, track bars, tree views and windows. The
 * classes hold no data and differ only in behaviour: two boolean properties, and a predicate that
 * decides whether this operation may replace a different previous one. Each class keeps its
 * parent's answers unless it overrides them. The base type's p_ReplaceLastDiffOp narrows its
 * argument to this file's YOpType and hands it to the public ReplaceLastDiffOp, which rejects
 * foreign types and then asks the virtual overload that subclasses refine with `is` tests on the
 * previous operation. Because those tests name base classes, a new class placed under an existing
 * parent matches its parent's rules.
 */
using System;

#region "Op(eration) Canonical types" 

namespace YGlobalDefinitions.YOpTypes
{
	/// <summary>
	/// base class of all recorded operation types.
	/// </summary>
	[Serializable()]
	public abstract class YOpType : YGlobalDefinitions.YOpType
	{
		/// <summary>
		/// whether an operation with an identical ident may replace the last one.
		/// </summary>
		public override bool ReplaceLastIdent
		{
			// Default for the whole hierarchy: an identical operation does not replace the last
			// one unless a subclass overrides this with true.
			get {return false;}
		}
		/// <summary>
		/// whether the operation may need resizing after replacement.
		/// </summary>
		public override bool ResizeIfNeeded
		{
			// Only the mouse branch (OpMouse) turns this on; every other class inherits false.
			get {return false;}
		}
		/// <summary>
		/// allows the various ops (derived from this class) to decide whether a specific
		/// control can be replaced by a certain operation, some checks that are specific
		/// to the derived operation may be done.
		/// </summary>
		/// <param name="LastOp">the operation which occured prior to this one</param>
		/// <returns>whether or not the last Op can be replaced by this one</returns>
		public bool ReplaceLastDiffOp(YOpType LastOp)
		{
			// The `is` test also fails for null, so a missing previous operation, or one outside
			// this hierarchy, is never replaced.
			if (!(LastOp is YOpType))
			{
				return false;
			}
			// LastOp is statically this file's YOpType, so overload resolution picks the virtual
			// overload below rather than the inherited override, and no recursion happens here.
			return p_ReplaceLastDiffOp(LastOp);
		}
		/// <summary>
		/// CanReplaceOp of the base operation type asks here for operations of another kind.
		/// </summary>
		protected override bool p_ReplaceLastDiffOp(YGlobalDefinitions.YOpType LastOp)
		{
			// A previous operation of another hierarchy becomes null through `as`, and
			// ReplaceLastDiffOp then returns false for it.
			return ReplaceLastDiffOp(LastOp as YOpType);
		}
		/// <summary>
		/// protected member for ReplaceLastDiffOp, allows datatype-matching between two
		/// similair ops e.g between "Edit_Type" & "Edit_Clear_Type"
		/// </summary>
		/// <param name="LastOp">e.g Edit_Type & Edit_Clear_Type and vice-versa</param>
		/// <returns></returns>
		/// <remarks>CALLED FROM ReplaceLastDiffOp</remarks>
		protected virtual bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			// Base rule: no replacement across different operation types; subclasses widen it with
			// type tests on LastOp.
			return false;
		}
	} // YOpType

	#region "Button"
	/// <summary>
	/// SerializableAttribute is not inherited, so every class below carries it again; a new
	/// subclass without it could not be serialized.
	/// </summary>
	[Serializable()]
	public class OpButton : YOpType 
	{
		public override bool ReplaceLastIdent
		{
			// Check boxes and custom checks inherit true from here; PushButton_Click turns it off
			// again for itself and its image and custom variants.
			get {return true;}
		}
	} // OpButton

	[Serializable()]
	public class OpCheckBox : OpButton 
	{
		protected override bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			// Returns the same as the base rule; check-box operations never replace a different
			// earlier operation.
			return false;
		}
	} // OpCheckBox

	[Serializable()]
	public class PushButton_Click : OpButton 
	{
		public override bool ReplaceLastIdent
		{
			// Each push-button click stays a separate operation, and the subclasses
			// Custom_Button_Click and PushButton_Click_Image inherit this.
			get {return false;}
		}
	} // PushButton_Click
	[Serializable()]
	public class Radio_Select : OpButton 
	{
		public override bool ReplaceLastIdent
		{
			get {return true;}
		}
		protected override bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			// Any button-family operation qualifies, so a radio selection can replace an earlier
			// check, push-button click or radio selection, including their image variants.
			return (LastOp is OpButton);
		}
	} // Radio_Select

	#region "Button-Image"
	[Serializable()]
	public class Custom_Button_Click : PushButton_Click 
	{
	} // Custom_Button_Click
	[Serializable()]
	public class PushButton_Click_Image : PushButton_Click 
	{
	} // PushButton_Click_Image
	[Serializable()]
	public class Radio_Select_Image : Radio_Select 
	{
	} // Radio_Select_Image
	[Serializable()]
	public class CheckBox_Check : OpCheckBox 
	{
	} // CheckBox_Check
	[Serializable()]
	public class CheckBox_Check_Image : CheckBox_Check 
	{
	} // CheckBox_Check_Image
	[Serializable()]
	public class CheckBox_UnCheck : OpCheckBox 
	{
	} // CheckBox_UnCheck
	[Serializable()]
	public class CheckBox_UnCheck_Image : CheckBox_UnCheck 
	{
	} // CheckBox_UnCheck_Image
	[Serializable()]
	public class CheckBox_MiddleCheck : OpCheckBox 
	{
	} // CheckBox_MiddleCheck
	[Serializable()]
	public class CheckBox_MiddleCheck_Image : CheckBox_MiddleCheck 
	{
	} // CheckBox_MiddleCheck_Image

	[Serializable()]
	public abstract class Custom_OpCheck : OpButton 
	{
		/// <summary>
		/// Custom check, uncheck and middle-check operations never replace a different previous
		/// operation.
		/// </summary>
		protected override bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			return false;
		}
	} // Custom_OpCheck
	[Serializable()]
	public class Custom_Check : Custom_OpCheck 
	{
	} // Custom_Check
	[Serializable()]
	public class Custom_UnCheck : Custom_OpCheck 
	{
	} // Custom_UnCheck
	[Serializable()]
	public class Custom_MiddleCheck : Custom_OpCheck 
	{
	} // Custom_MiddleCheck
	#endregion // "Button-Image"
	#endregion // "Button"

	#region "ComboBox"
	[Serializable()]
	public class OpComboBox : YOpType 
	{
		protected override bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			// For example ComboBox_Type after ComboBox_Select: both derive from OpComboBox, so the
			// selection may be replaced; this holds for every pair within the combo-box branch.
			return (LastOp is OpComboBox);
		}
	} // OpComboBox

	[Serializable()]
	public class ComboBox_Select : OpComboBox 
	{
	} // ComboBox_Select
	[Serializable()]
	public class Custom_ComboBox_Select : ComboBox_Select 
	{
	} // Custom_ComboBox_Select
	[Serializable()]
	public class ComboBox_Type : OpComboBox 
	{
	} // ComboBox_Type
	[Serializable()]
	public class ComboBox_Type_Image : ComboBox_Type 
	{
	} // ComboBox_Type_Image
	[Serializable()]
	public class ComboBox_Clear_Type : ComboBox_Type 
	{
	} // ComboBox_Clear_Type
	#endregion // "ComboBox"

	#region "Edit"
	[Serializable()]
	public class OpEdit : YOpType 
	{
		protected override bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			// Example: Edit_Clear_Type after Edit_Type returns true through OpEdit; a Key_Down
			// before any edit operation also qualifies, while other input operations do not.
			return (LastOp is OpEdit || LastOp is Key_Down);
		}
	} // OpEdit
	[Serializable()]
	public class Edit_Type : OpEdit 
	{
		public override bool ReplaceLastIdent
		{
			// Inherited by Edit_Type_Image, Edit_Clear_Type and both password variants; OpEdit
			// itself keeps false.
			get {return true;}
		}
	} // Edit_Type
	[Serializable()]
	public class Edit_Type_Image : Edit_Type 
	{
	} // Edit_Type_Image
	[Serializable()]
	public class Edit_Clear_Type : Edit_Type 
	{
	} // Edit_Clear_Type
	[Serializable()]
	public class Edit_Type_Password : Edit_Type 
	{
	} // Edit_Type_Password
	[Serializable()]
	public class Edit_Type_Password_Image : Edit_Type_Password 
	{
	} // Edit_Type_Password_Image
	#endregion // "Edit"

	#region "Input"
	[Serializable()]
	public class OpInput : YOpType 
	{
	} // OpInput
	[Serializable()]
	public class Key_Down : OpInput 
	{
		public override bool ReplaceLastIdent
		{
			// Restates the inherited false so successive key presses stay separate operations.
			get {return false;}
		}
	} // Key_Down

	[Serializable()]
	public abstract class OpMouse : OpInput 
	{
		public override bool ResizeIfNeeded
		{
			// Inherited by every drag, click and double-click class below.
			get {return true;}
		}
	} // OpMouse

	[Serializable()]
	public abstract class Mouse_Drag : OpMouse 
	{
	} // Mouse_Drag
	[Serializable()]
	public class Mouse_LDrag : Mouse_Drag 
	{
	} // Mouse_LDrag
	[Serializable()]
	public class Mouse_RDrag : Mouse_Drag 
	{
	} // Mouse_RDrag
	[Serializable()]
	public class Mouse_MDrag : Mouse_Drag 
	{
	} // Mouse_MDrag
	
	[Serializable()]
	public abstract class Mouse_Click : OpMouse 
	{
	} // Mouse_Click
	[Serializable()]
	public class Mouse_LClick : Mouse_Click 
	{
	} // Mouse_LClick
	[Serializable()]
	public class Mouse_RClick : Mouse_Click 
	{
	} // Mouse_RClick
	[Serializable()]
	public class Mouse_MClick : Mouse_Click 
	{
	} // Mouse_MClick

	[Serializable()]
	public abstract class Mouse_DClick : OpMouse 
	{
		protected override bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			// Example: Mouse_LDClick after Mouse_LClick returns true; after another Mouse_LDClick
			// it returns false, because Mouse_DClick does not derive from Mouse_Click.
			return (LastOp is Mouse_Click);
		}
	} // Mouse_DClick
	[Serializable()]
	public class Mouse_LDClick : Mouse_DClick 
	{
	} // Mouse_LDClick
	[Serializable()]
	public class Mouse_RDClick : Mouse_DClick 
	{
	} // Mouse_RDClick
	[Serializable()]
	public class Mouse_MDClick : Mouse_DClick 
	{
	} // Mouse_MDClick
	#endregion // "Input"

	#region "List-Box"
	[Serializable()]
	public class OpListBox : YOpType 
	{
		protected override bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			// Applies to every list-box class, so ListBox_DClick and Custom_ListBox_DClick may
			// also replace a preceding selection or clear.
			return (LastOp is ListBox_Select || LastOp is ListBox_Clear);
		}
	} // OpListBox
	[Serializable()]
	public class ListBox_Select : OpListBox 
	{
		public override bool ReplaceLastIdent
		{
			get {return true;}
		}
	} // ListBox_Select
	[Serializable()]
	public class Custom_ListBox_Select : ListBox_Select 
	{
	} // Custom_ListBox_Select
	[Serializable()]
	public class ListBox_Clear : OpListBox 
	{
		public override bool ReplaceLastIdent
		{
			get {return true;}
		}
	} // ListBox_Clear
	[Serializable()]
	public class ListBox_DClick : OpListBox 
	{
	} // ListBox_DClick
	[Serializable()]
	public class Custom_ListBox_DClick : ListBox_DClick 
	{
	} // Custom_ListBox_DClick
	#endregion // "List-Box"

	#region "List-View"
	[Serializable()]
	public class OpListView : YOpType 
	{
		protected override bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			// ListView_Activate inherits this, so an activation may replace a preceding select or
			// clear but not a check change.
			return (LastOp is OpListViewSelect);
		}
	} // OpListView
	[Serializable()]
	public abstract class OpListViewSelect : OpListView 
	{
	} // OpListViewSelect

	[Serializable()]
	public abstract class OpListViewCheckChange : OpListView 
	{
		protected override bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			// Widens the parent rule: a check change may replace an earlier check change or an
			// earlier select/clear.
			return (LastOp is OpListViewCheckChange || base.p_ReplaceLastDiffOp(LastOp));
		}
	} // OpListViewCheckChange

	[Serializable()]
	public class ListView_Select : OpListViewSelect 
	{
	} // ListView_Select
	[Serializable()]
	public class ListView_Clear : OpListViewSelect 
	{
	} // ListView_Clear
	[Serializable()]
	public class ListView_SelCheck : OpListViewCheckChange 
	{
	} // ListView_SelCheck
	[Serializable()]
	public class ListView_Check : OpListViewCheckChange 
	{
	} // ListView_Check
	[Serializable()]
	public class ListView_SelCheckUnCheck : OpListViewCheckChange 
	{
	} // ListView_SelCheckUnCheck
	[Serializable()]
	public class ListView_CheckUnCheck : OpListViewCheckChange 
	{
	} // ListView_CheckUnCheck
	[Serializable()]
	public class ListView_SelUnCheck : OpListViewCheckChange 
	{
	} // ListView_SelUnCheck
	[Serializable()]
	public class ListView_UnCheck : OpListViewCheckChange 
	{
	} // ListView_UnCheck
	[Serializable()]
	public class ListView_Activate : OpListView 
	{
	} // ListView_Activate
	[Serializable()]
	public class Custom_ListView_Activate : ListView_Activate 
	{
	} // Custom_ListView_Activate
	#endregion // "List View"

	#region "Tab-Control"
	[Serializable()]
	public class OpTabControl : YOpType 
	{
	} // OpTabControl
	[Serializable()]
	public class Tab_Select : OpTabControl 
	{
		public override bool ReplaceLastIdent
		{
			get {return true;}
		}
	} // Tab_Select
	[Serializable()]
	public class Tab_Select_Image : Tab_Select 
	{
	} // Tab_Select_Image
	#endregion // "Tab-Control"

	#region "tool-bar & tool-button"
	[Serializable()]
	public class OpToolBar : YOpType 
	{
		protected override bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			// Clicks and highlights both inherit this, so a highlight may replace a previous
			// highlight and a click may replace the highlight before it.
			return (LastOp is OpToolBarHighlight);
		}
	} // OpToolBar

	[Serializable()]
	public abstract class OpToolBar_Button_Click : OpToolBar 
	{
	} // OpToolBar_Button_Click
	[Serializable()]
	public class ToolBar_Button_Click_Text : OpToolBar_Button_Click 
	{
	} // ToolBar_Button_Click_Text
	[Serializable()]
	public class ToolBar_Button_Click_Icon : OpToolBar_Button_Click 
	{
	} // ToolBar_Button_Click_Icon
	[Serializable()]
	public abstract class OpToolBar_DropDown_Click : OpToolBar_Button_Click 
	{
	} // OpToolBar_DropDown_Click
	[Serializable()]
	public class ToolBar_DropDown_Click_Text : OpToolBar_DropDown_Click 
	{
	} // ToolBar_DropDown_Click_Text
	[Serializable()]
	public class ToolBar_DropDown_Click_Icon : OpToolBar_DropDown_Click 
	{
	} // ToolBar_DropDown_Click_Icon

	[Serializable()]
	public abstract class OpToolBarHighlight : OpToolBar 
	{
	} // OpToolBarHighlight
	[Serializable()]
	public class ToolBar_Button_Highlight_Text : OpToolBarHighlight 
	{
	} // ToolBar_Button_Highlight_Text
	[Serializable()]
	public class ToolBar_Button_Highlight_Icon : OpToolBarHighlight 
	{
	} // ToolBar_Button_Highlight_Icon
	#endregion // "tool-bar & tool-button"

	#region "Trac-Bar"
	[Serializable()]
	public class OpTrackBar : YOpType 
	{
		protected override bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			// Any track-bar operation, vertical or horizontal, may replace the previous track-bar
			// operation.
			return (LastOp is OpTrackBar);
		}
	} // OpTrackBar
	[Serializable()]
	public class TrackBar_VScroll : OpTrackBar 
	{
	} // TrackBar_VScroll
	[Serializable()]
	public class TrackBar_HScroll : OpTrackBar 
	{
	} // TrackBar_HScroll
	#endregion // "Trac-Bar"

	#region "Tree-View"
	[Serializable()]
	public class OpTreeView : YOpType 
	{
		protected override bool p_ReplaceLastDiffOp(YOpType LastOp)
		{
			// All three tree-view selection kinds replace a preceding tree-view selection.
			return (LastOp is OpTreeViewSelect);
		}
	} // OpTreeView

	[Serializable()]
	public abstract class OpTreeViewSelect : OpTreeView 
	{
	} // OpTreeViewSelect
	
	[Serializable()]
	public class TreeView_Select_Single : OpTreeViewSelect 
	{
	} // TreeView_Select_Single
	[Serializable()]
	public class TreeView_Select_Multi : OpTreeViewSelect 
	{
	} // TreeView_Select_Multi
	[Serializable()]
	public class TreeView_Select_Image : OpTreeViewSelect 
	{
	} // TreeView_Select_Image
	#endregion // "Tree View"

	#region "Window"
	/// <summary>
	/// OpWindow and its menu classes keep every default, so none of them replaces a different
	/// previous operation.
	/// </summary>
	[Serializable()]
	public class OpWindow : YOpType 
	{
	} // OpWindow

	#region "Menu"
	[Serializable()]
	public class OpMenu : OpWindow 
	{
	} // OpMenu

	[Serializable()]
	public class MenuBar_Select_Single : OpMenu 
	{
	} // MenuBar_Select_Single
	[Serializable()]
	public class MenuBar_Select_Multi : OpMenu 
	{
	} // MenuBar_Select_Multi
	[Serializable()]
	public class Context_Menu_Select : OpMenu 
	{
	} // Context_Menu_Select
	[Serializable()]
	public class Window_Menu_Select : Context_Menu_Select 
	{
	} // Window_Menu_Select
	#endregion // "Menu"

	[Serializable()]
	public class Context_Right_Click : OpWindow 
	{
	} // Context_Right_Click
	[Serializable()]
	public class Window_Close : OpWindow 
	{
		public override bool ReplaceLastIdent
		{
			// Only the close operation in the window branch overrides this with true; menu and
			// right-click operations keep false.
			get {return true;}
		}
	} // Window_Close
	#endregion // "Window"

} // YOpTypes
#endregion // "Op(eration) Canonical types"

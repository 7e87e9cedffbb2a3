/*
 * A latching variant of ImageTextButton. The native button is created as a push-like auto
 * checkbox, and IsPushed reads and sets its checked state through button messages.
 */
using System.Runtime.InteropServices;
using YGlobalDefinitions;

namespace CComponents
{
#region Public classes

	public class ToggleButton : ImageTextButton
	{
		#region Constants
		private const int BM_GETCHECK = 0xF0;
		private const int BM_SETCHECK = 0xF1;
		private const int BST_CHECKED = 1;
		private const int BS_AUTOCHECKBOX = 0x3;
		private const int BS_PUSHLIKE = 0x1000;
		#endregion
		
		#region Properties
		public unsafe bool IsPushed
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Compares against BST_CHECKED, so any other state, including indeterminate, reads
				// as not pushed.
				return NativeMethods.SendMessageW((WindowHandle*)Handle.ToPointer(), BM_GETCHECK, 0, 0) == BST_CHECKED;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				uint state = value?1u:0;
				NativeMethods.SendMessageW((WindowHandle*)Handle.ToPointer(), BM_SETCHECK, state, 0);
			}
		}
		
		public new bool Enabled
		{
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				// Forwards only real changes, so ImageTextButton's focus move and refresh run only
				// when the state actually changes.
				if(((System.Windows.Forms.Control)this).Enabled != value)
				{
					base.Enabled = value;
				}
			}
		}

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				System.Windows.Forms.CreateParams parameters = base.CreateParams;
				
				// BS_AUTOCHECKBOX together with BS_PUSHLIKE makes a checkbox that looks like a
				// button, so each click latches or releases it.
				parameters.Style = parameters.Style | BS_AUTOCHECKBOX | BS_PUSHLIKE;
				
				return parameters;
			}
		}
		#endregion
	}
	#endregion
}

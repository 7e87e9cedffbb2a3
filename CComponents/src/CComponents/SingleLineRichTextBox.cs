/*
 * A rich text box kept to a single line that hands navigation keys to its parent. WndProc turns
 * Enter without Shift into the OnEnterPress hook. While the text occupies at most one line, it
 * forwards PageUp, PageDown, Up, Down and mouse-wheel messages to the parent window instead of
 * handling them. Bold switches the selection between the two UI default fonts.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using YGlobalDefinitions;

namespace CComponents
{
#region Public classes

	public class SingleLineRichTextBox : System.Windows.Forms.RichTextBox
	{
		#region Constants
		private const int WM_KEYDOWN = 0x100;
		private const int WM_MOUSEWHEEL = 0x20A;
		private const int EM_GETLINECOUNT = 0xBA;
		private const int VK_RETURN = 0x0D;
		private const int VK_SHIFT = 0x10;
		private const uint VK_PRIOR = 0x21;
		private const uint VK_NEXT = 0x22;
		private const uint VK_END = 0x23;
		private const uint VK_HOME = 0x24;
		private const uint VK_LEFT = 0x25;
		private const uint VK_UP = 0x26;
		private const uint VK_RIGHT = 0x27;
		private const uint VK_DOWN = 0x28;
		#endregion

		#region Constructors
		public SingleLineRichTextBox()
		{
			SelectionFont = YGlobalDefinitions.AppConstants.UiDefaults.MenuFont;
			Font = YGlobalDefinitions.AppConstants.UiDefaults.MenuFont;
			Multiline = false;
		}

		#endregion

		
		#region Public instance methods and operators
		public void AppendNonEmptyText(string text)
		{
			if( text == null ||
				text.CompareTo("") == 0 ) return;

			AppendText(text);
		}
		#endregion

		
		#region Properties
		public virtual bool Bold
		{
			get
			{
				// SelectionFont can be null, for example when the selection mixes fonts, and Bold
				// then reads false.
				return SelectionFont == null? false : SelectionFont.Bold;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				// Setting swaps the selection font rather than adding a bold style; the getter
				// then reports whether the chosen font is bold.
				if(value)
				{
					SelectionFont = YGlobalDefinitions.AppConstants.UiDefaults.CaptionFont;
				}
				else
				{
					SelectionFont = YGlobalDefinitions.AppConstants.UiDefaults.MenuFont;
				}
			}
		}
		
		public unsafe int NumberOfLines
		{
			get
			{
				return NativeMethods.SendMessageW((WindowHandle*)Handle.ToPointer(), EM_GETLINECOUNT,	0, 0);
			}
			
		}
		#endregion

		
		#region Methods
		public unsafe void ShowVerticalScrollBar()
		{
			NativeMethods.SendMessageW((WindowHandle*)Handle.ToPointer(), 0x460, 1, 1);
		}

		
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			uint key;

			switch(m.Msg)
			{
				case WM_KEYDOWN:
				{
					// The high bit of GetAsyncKeyState marks Shift as held. Only an unshifted
					// Enter calls OnEnterPress, and that message never reaches the base handler.
					if( m.WParam.ToInt32() == VK_RETURN && NativeMethods.GetAsyncKeyState(VK_SHIFT) >> 15 == 0)
					{
						OnEnterPress();
					}

					else if( NumberOfLines <= 1)
					{
						key = (uint)m.WParam.ToInt32();
						// Subtracting VK_PRIOR maps PageUp through Down to 0 through 7. Keys below
						// PageUp wrap around as unsigned values and land in default, as
						// Shift+Enter does.
						key = key - VK_PRIOR;
						
						switch(key)
						{
							case VK_PRIOR - VK_PRIOR:
							case VK_NEXT - VK_PRIOR:
							case VK_UP - VK_PRIOR:
							case VK_DOWN - VK_PRIOR:
								// These keys are consumed here and not passed to the base handler.
								ForwardMessageToParent(ref m);
								break;
								
							case VK_END - VK_PRIOR:
							case VK_HOME - VK_PRIOR:
							case VK_LEFT - VK_PRIOR:
							case VK_RIGHT - VK_PRIOR:
							default:
								base.WndProc( ref m);
								break;
						}
					}
					else
					{
						base.WndProc( ref m );
					}
					break;
				}
				case WM_MOUSEWHEEL:
				{
					if( NumberOfLines <= 1)
					{
						// With no parent, the wheel message is dropped: it is neither forwarded
						// nor handled by the base.
						if( Parent != null)
						{
							ForwardMessageToParent(ref m);
						}
					}
					else
					{
						base.WndProc( ref m );
					}
					break;
				}
				default:
				{
					base.WndProc( ref m );
					break;
				}
			}
		}

		
		/// <summary>
		/// Sends the message synchronously to the parent's handle; Parent must be non-null.
		/// </summary>
		protected unsafe void ForwardMessageToParent(ref System.Windows.Forms.Message m)
		{
			NativeMethods.SendMessageW((WindowHandle*)Parent.Handle.ToPointer(), (uint)m.Msg, (uint)m.WParam.ToInt64(), (int)m.LParam.ToInt64());
		}

		
		/// <summary>
		/// Empty hook for derived classes; the Enter keystroke is consumed either way.
		/// </summary>
		protected virtual void OnEnterPress()
		{}
		#endregion
	}

#endregion
}

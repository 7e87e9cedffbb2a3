/*
 * Extends the checked list box with per-item heights and a notice before items are removed.
 * CreateParams forces variable owner-draw, so LB_SETITEMHEIGHT takes effect per item.
 * SetItemHeight changes one item's height and scrolls down until the grown item fits, and
 * GetItemHeight reads a height back. WndProc catches delete and reset messages before the native
 * list handles them and raises ItemRemoved unless isRemovalSuppressed is set.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using YGlobalDefinitions;

namespace CComponents
{
#region Public classes

	public class CheckedListBoxWithRemoval : System.Windows.Forms.CheckedListBox
	{
		#region Constants
		private const int LB_DELETESTRING = 0x182;
		private const int LB_RESETCONTENT = 0x184;
		private const int LB_SETITEMHEIGHT = 0x1A0;
		private const int LB_GETITEMHEIGHT = 0x1A1;
		private const int WM_VSCROLL = 0x115;
		private const int SB_LINEDOWN = 1;
		private const int SB_ENDSCROLL = 8;
		private const int LBS_OWNERDRAWFIXED = 0x10;
		private const int LBS_OWNERDRAWVARIABLE = 0x20;
		#endregion

		#region Instance Fields
		private ItemRemovedEventHandler itemRemoved;
		
		protected bool isScrollingIntoView = false;
		protected bool isRemovalSuppressed = false;
		#endregion

		
		#region Public instance methods and operators
		/// <summary>
		/// Negative indexes are ignored and heights above 255 are clamped to 255. Nothing is sent
		/// when the height is unchanged.
		/// </summary>
		public unsafe void SetItemHeight(int index , int height)
		{
			Rectangle current;
			Rectangle previous;

			if (index >= 0)
			{
				if (height > 255)
				{
					height = 255;
				}

				int old = GetItemHeight( index );

				if( height != old )
				{
					NativeMethods.SendMessageW((WindowHandle*)Handle.ToPointer(), LB_SETITEMHEIGHT,	(uint)index , height);

					previous = GetItemRectangle(index);

					// Repaints from the item's top edge to the bottom of the control, because
					// every item below it shifts.
					Invalidate(Rectangle.FromLTRB(0, previous.Y, Width, Height));

					// Only a taller item can push its bottom out of view, so scrolling happens
					// only when the height grew.
					if(old < height)
					{
						isScrollingIntoView = true;
						try
						{
							NativeMethods.SendMessageW((WindowHandle*)Handle.ToPointer(), WM_VSCROLL, SB_ENDSCROLL, 0);
							
							// Scrolls one line at a time until the item's bottom fits within the
							// client height. If a scroll leaves the item rectangle unchanged, the
							// list cannot move further and the loop stops. isScrollingIntoView
							// stays true for derived classes throughout, and finally resets it
							// even if a call throws.
							while(Height < previous.Bottom)
							{
								NativeMethods.SendMessageW((WindowHandle*)Handle.ToPointer(), WM_VSCROLL, SB_LINEDOWN, 0);

								current = GetItemRectangle(index);

								if(current.Equals(previous))
								{
									break;
								}

								previous = current;
							}
						}
						finally
						{
							isScrollingIntoView = false;
						}
					}
				}
			}
		}

		
		public unsafe int GetItemHeight(int index)
		{
			return NativeMethods.SendMessageW((WindowHandle*)Handle.ToPointer(), LB_GETITEMHEIGHT, (uint)index, 0);
		}
		#endregion

		
		#region Properties
		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				System.Windows.Forms.CreateParams parameters = base.CreateParams;
				// Variable owner-draw is needed for LB_SETITEMHEIGHT to set a single item's
				// height; the fixed flag is cleared so the two styles never combine.
				DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;

				parameters.Style = parameters.Style | LBS_OWNERDRAWVARIABLE;

				parameters.Style = parameters.Style & ~LBS_OWNERDRAWFIXED;

				return parameters;
			}
		}
		#endregion

		
		#region Methods
		/// <summary>
		/// Every item starts at ItemHeight. Base is not called, so MeasureItem handlers are not
		/// raised.
		/// </summary>
		protected override void OnMeasureItem(System.Windows.Forms.MeasureItemEventArgs e)
		{
			e.ItemHeight = ItemHeight;
		}

		
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			ItemRemovedEventArgs args = null;
			switch(m.Msg)
			{
				// This runs before base.WndProc, so handlers see the item still in the list. A
				// reset reports ItemIndex -1 and a single deletion reports the index from wParam.
				// When removal is suppressed, the message still reaches the base handler.
				case LB_DELETESTRING:
				case LB_RESETCONTENT:
				{
					if( isRemovalSuppressed ) {break;}
					if( itemRemoved != null)
					{
						args = new ItemRemovedEventArgs();

						if(m.Msg == LB_RESETCONTENT)
						{
							args.ItemIndex = -1;
						}
						else if(m.Msg == LB_DELETESTRING)
						{
							args.ItemIndex = (int)m.WParam;
						}
						
						raise_ItemRemoved(this, args);
					}
					break;
				}
			}
			base.WndProc(ref m);
		}
		
		
		public event ItemRemovedEventHandler ItemRemoved
		{
			[method: MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				itemRemoved = (ItemRemovedEventHandler)Delegate.Combine(itemRemoved, value);
			}
			[method: MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				itemRemoved = (ItemRemovedEventHandler)Delegate.Remove(itemRemoved, value);
			}
		}
		
		
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		protected void raise_ItemRemoved(object sender, ItemRemovedEventArgs e)
		{
			if( itemRemoved != null)
			itemRemoved(sender, e);
		}
		#endregion
	}
	#endregion
}

/*
 * A button that paints an image centred on its face and an optional line of text near its bottom
 * edge. After the base handles each paint message, WndProc draws both on top through a temporary
 * Graphics. The button owns its image: replacing the image or disposing the button disposes the
 * old one. When the button is disabled on an unthemed system, the image is drawn through grayscale
 * attributes.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using YGlobalDefinitions;

namespace CComponents
{
#region Public classes

	public class ImageTextButton : System.Windows.Forms.Button
	{
		#region Constructors
		public ImageTextButton()
		{                        
			disabledImageAttributes = YGlobalDefinitions.Utilities.CreateGrayscaleAttributes();
			textFormat = System.Drawing.StringFormat.GenericTypographic;
			// Assigning FormatFlags replaces the typographic format's own flags. Trailing spaces
			// are measured and text never wraps, so the measured width matches the single drawn
			// line.
			textFormat.FormatFlags = System.Drawing.StringFormatFlags.MeasureTrailingSpaces | System.Drawing.StringFormatFlags.NoWrap;
		}

		#endregion

		#region Class fields
		private Image imageOnButton;
		private System.Drawing.Imaging.ImageAttributes disabledImageAttributes;
		private string bottomText;
		private System.Drawing.StringFormat textFormat;

		#endregion

		#region Methods
		
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			Graphics graphics = null;

			base.WndProc( ref m );

			// Message 15 is WM_PAINT. Drawing after base.WndProc puts the image and text over the
			// standard button face rather than under it.
			if( m.Msg == 15)
			{
				graphics = base.CreateGraphics();

				try
				{
					DrawButtonImage(graphics);
					DrawBottomText(graphics);
				}
				finally
				{
					graphics.Dispose();
				}
			}
		}
		
		
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool Disposing)
		{
			if (Disposing)
			{
				if (imageOnButton != null)
				{
					imageOnButton.Dispose();
				}

				if(textFormat != null)
				{
					textFormat.Dispose();
				}
			}
			base.Dispose(Disposing);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Hides Control.Enabled. Disabling the focused button first moves focus to the next
		/// control, then Refresh redraws so the image switches between normal and grayscale.
		/// </summary>
		public new bool Enabled
		{

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{	
				// Windows hands the focus on when the focused control is disabled; Mono does not.
				if (!value && Focused && Parent != null)
					Parent.SelectNextControl(this, true, true, true, true);
				base.Enabled = value;
				this.Refresh();
			}
		}
		
		public virtual Image ImageOnButton
		{
			get
			{
				return imageOnButton;
			}
			set
			{
				// Setting a new image disposes the previous one, so callers must not keep using an
				// image they have replaced. Setting the same image again keeps it.
				if( imageOnButton != null && imageOnButton != value)
				{
					imageOnButton.Dispose();
				}
				imageOnButton = value;
			}
		}
		
		public virtual string BottomText
		{
			get
			{
				return bottomText;
			}
			set
			{
				bottomText = value;
			}
		}
		#endregion

		#region helpers
		private void DrawButtonImage(Graphics g)
		{
			int top;
			int left;

			if( ImageOnButton != null)
			{
				// Centring uses integer division: with Height 40 and a 16-pixel image, top is 20 -
				// 8 = 12, or 9 when bottom text is present, which raises the image 3 pixels above
				// the text.
				if (BottomText != null && BottomText.Length > 0) 
					top = this.Height / 2 - ImageOnButton.Height / 2 - 3;
				else
					top = this.Height / 2 - ImageOnButton.Height / 2;

				left = this.Width / 2 - ImageOnButton.Width / 2;

				
				// Themed systems get the plain image even when the button is disabled; only
				// disabled buttons on unthemed systems use the grayscale attributes.
				if (base.Enabled || YGlobalDefinitions.WindowHelper.IsThemed())
				{
					g.DrawImage(ImageOnButton, left, top);
				}
				else
				{
					Rectangle destination;
					
					destination = new Rectangle(left, top, ImageOnButton.Width, ImageOnButton.Height);
					
					g.DrawImage(ImageOnButton, destination, 0, 0, ImageOnButton.Width, ImageOnButton.Height, GraphicsUnit.Pixel, disabledImageAttributes);
				}
			}
		}

		private void DrawBottomText(Graphics g)
		{
			float top, left;
			SizeF textSize;
			System.Drawing.Text.TextRenderingHint oldHint;
			int lineHeight, bottomMargin;
			int leftMargin = 5;

			bottomMargin = 3;
			lineHeight = this.Font.Height;
			oldHint = g.TextRenderingHint;

			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

			// The text's bottom sits 3 pixels above the control's bottom. Measuring gives the text
			// height, which is then subtracted to find its top.
			top = this.Height - bottomMargin;

			PointF origin;
			origin = new PointF(leftMargin, top);
			
			textSize = g.MeasureString(BottomText, this.Font, origin, textFormat);

			// With Width 80 and text 30 wide, left is 40 - 15 = 25 and the area is 80 - 50 = 30
			// wide, so the box stays symmetric about the centre and one font line high.
			left = this.Width / 2 - textSize.Width / 2;
			top = top - textSize.Height;

			RectangleF textArea;
			textArea = new RectangleF(left, top, this.Width - 2 * left, lineHeight);
			g.DrawString(BottomText, this.Font, Brushes.Black, textArea, textFormat);

			// The previous rendering hint is put back before returning; WndProc disposes the
			// Graphics afterwards.
			g.TextRenderingHint = oldHint;
		}

		#endregion
	}

#endregion
}

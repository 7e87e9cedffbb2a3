/*
 * Edits three recording settings: an image/text preference on a four-step track bar,
 * toolbar-highlight recording, and a character limit for text arguments. RestoreOptions and
 * SaveOptions move these values between the controls and AppSettingsStore. Any user edit raises
 * EnableApply, so the hosting form can enable its Apply button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using YGlobalDefinitions;

namespace AppRunner {
	public class RecordingControl : OptionsControlBase, IOptionsPage {

		public event EventHandler EnableApply;

		private System.Windows.Forms.GroupBox grpDynamic;
		private System.Windows.Forms.CheckBox chkToolbarHighlight;
		private System.Windows.Forms.GroupBox grpImageText;
		private System.Windows.Forms.Label lbNotice;
		private System.Windows.Forms.Label lbImageTextContent;
		private System.Windows.Forms.Label lbImageTextTitle;
		private System.Windows.Forms.TrackBar tbImageText;
		private System.Windows.Forms.Label lbHighlightExtra;
		private System.Windows.Forms.GroupBox grpTextLimit;
		private System.Windows.Forms.Label lbTextLimit2;
		private System.Windows.Forms.Label lbTextLimit1;
		private System.Windows.Forms.NumericUpDown nmTextLimit;
		private System.ComponentModel.Container components = null;

		public RecordingControl() {
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing )	{
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.grpDynamic = new System.Windows.Forms.GroupBox();
			this.lbHighlightExtra = new System.Windows.Forms.Label();
			this.chkToolbarHighlight = new System.Windows.Forms.CheckBox();
			this.grpImageText = new System.Windows.Forms.GroupBox();
			this.lbNotice = new System.Windows.Forms.Label();
			this.lbImageTextContent = new System.Windows.Forms.Label();
			this.lbImageTextTitle = new System.Windows.Forms.Label();
			this.tbImageText = new System.Windows.Forms.TrackBar();
			this.grpTextLimit = new System.Windows.Forms.GroupBox();
			this.nmTextLimit = new System.Windows.Forms.NumericUpDown();
			this.lbTextLimit2 = new System.Windows.Forms.Label();
			this.lbTextLimit1 = new System.Windows.Forms.Label();
			this.grpDynamic.SuspendLayout();
			this.grpImageText.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbImageText)).BeginInit();
			this.grpTextLimit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmTextLimit)).BeginInit();
			this.SuspendLayout();
			// 
			// grpDynamic
			// 
			this.grpDynamic.Controls.Add(this.lbHighlightExtra);
			this.grpDynamic.Controls.Add(this.chkToolbarHighlight);
			this.grpDynamic.Location = new System.Drawing.Point(8, 184);
			this.grpDynamic.Name = "grpDynamic";
			this.grpDynamic.Size = new System.Drawing.Size(256, 72);
			this.grpDynamic.TabIndex = 3;
			this.grpDynamic.TabStop = false;
			this.grpDynamic.Text = "Dynamic Recording";
			// 
			// lbHighlightExtra
			// 
			this.lbHighlightExtra.Location = new System.Drawing.Point(12, 48);
			this.lbHighlightExtra.Name = "lbHighlightExtra";
			this.lbHighlightExtra.Size = new System.Drawing.Size(228, 16);
			this.lbHighlightExtra.TabIndex = 1;
			this.lbHighlightExtra.Text = "Example: While using the Start menu";
			// 
			// chkToolbarHighlight
			// 
			this.chkToolbarHighlight.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkToolbarHighlight.Location = new System.Drawing.Point(12, 20);
			this.chkToolbarHighlight.Name = "chkToolbarHighlight";
			this.chkToolbarHighlight.Size = new System.Drawing.Size(232, 20);
			this.chkToolbarHighlight.TabIndex = 0;
			this.chkToolbarHighlight.Text = "Record toolbar highlight actions";
			this.chkToolbarHighlight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkToolbarHighlight.CheckedChanged += new System.EventHandler(this.chkToolbarHighlight_CheckedChanged);
			// 
			// grpImageText
			// 
			this.grpImageText.Controls.Add(this.lbNotice);
			this.grpImageText.Controls.Add(this.lbImageTextContent);
			this.grpImageText.Controls.Add(this.lbImageTextTitle);
			this.grpImageText.Controls.Add(this.tbImageText);
			this.grpImageText.Location = new System.Drawing.Point(8, 8);
			this.grpImageText.Name = "grpImageText";
			this.grpImageText.Size = new System.Drawing.Size(256, 168);
			this.grpImageText.TabIndex = 2;
			this.grpImageText.TabStop = false;
			this.grpImageText.Text = "Image / Text preference";
			// 
			// lbNotice
			// 
			this.lbNotice.Location = new System.Drawing.Point(12, 136);
			this.lbNotice.Name = "lbNotice";
			this.lbNotice.Size = new System.Drawing.Size(212, 28);
			this.lbNotice.TabIndex = 3;
			this.lbNotice.Text = "Notice: these prefrences doesn\'t affect an action\'s functionallity record";
			// 
			// lbImageTextContent
			// 
			this.lbImageTextContent.Location = new System.Drawing.Point(64, 48);
			this.lbImageTextContent.Name = "lbImageTextContent";
			this.lbImageTextContent.Size = new System.Drawing.Size(180, 72);
			this.lbImageTextContent.TabIndex = 2;
			this.lbImageTextContent.Text = "text";
			// 
			// lbImageTextTitle
			// 
			this.lbImageTextTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
			this.lbImageTextTitle.Location = new System.Drawing.Point(64, 24);
			this.lbImageTextTitle.Name = "lbImageTextTitle";
			this.lbImageTextTitle.Size = new System.Drawing.Size(160, 24);
			this.lbImageTextTitle.TabIndex = 1;
			this.lbImageTextTitle.Text = "Title";
			// 
			// tbImageText
			// 
			this.tbImageText.LargeChange = 1;
			this.tbImageText.Location = new System.Drawing.Point(8, 24);
			this.tbImageText.Maximum = 3;
			this.tbImageText.Name = "tbImageText";
			this.tbImageText.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.tbImageText.Size = new System.Drawing.Size(45, 104);
			this.tbImageText.TabIndex = 0;
			this.tbImageText.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.tbImageText.Value = 1;
			this.tbImageText.Scroll += new System.EventHandler(this.tbImageText_Scroll);
			// 
			// grpTextLimit
			// 
			this.grpTextLimit.Controls.Add(this.nmTextLimit);
			this.grpTextLimit.Controls.Add(this.lbTextLimit2);
			this.grpTextLimit.Controls.Add(this.lbTextLimit1);
			this.grpTextLimit.Location = new System.Drawing.Point(8, 264);
			this.grpTextLimit.Name = "grpTextLimit";
			this.grpTextLimit.Size = new System.Drawing.Size(256, 56);
			this.grpTextLimit.TabIndex = 4;
			this.grpTextLimit.TabStop = false;
			this.grpTextLimit.Text = "Text Limit";
			// 
			// nmTextLimit
			// 
			this.nmTextLimit.Location = new System.Drawing.Point(152, 22);
			this.nmTextLimit.Maximum = new System.Decimal(new int[] {
																		9999999,
																		0,
																		0,
																		0});
			this.nmTextLimit.Name = "nmTextLimit";
			this.nmTextLimit.Size = new System.Drawing.Size(48, 20);
			this.nmTextLimit.TabIndex = 5;
			this.nmTextLimit.ThousandsSeparator = true;
			this.nmTextLimit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nmTextLimit_KeyPress);
			this.nmTextLimit.ValueChanged += new System.EventHandler(this.nmTextLimit_ValueChanged);
			// 
			// lbTextLimit2
			// 
			this.lbTextLimit2.Location = new System.Drawing.Point(197, 16);
			this.lbTextLimit2.Name = "lbTextLimit2";
			this.lbTextLimit2.Size = new System.Drawing.Size(54, 32);
			this.lbTextLimit2.TabIndex = 2;
			this.lbTextLimit2.Text = "(0 = unlimited)";
			this.lbTextLimit2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lbTextLimit1
			// 
			this.lbTextLimit1.Location = new System.Drawing.Point(12, 16);
			this.lbTextLimit1.Name = "lbTextLimit1";
			this.lbTextLimit1.Size = new System.Drawing.Size(148, 32);
			this.lbTextLimit1.TabIndex = 0;
			this.lbTextLimit1.Text = "Text arguement\'s maximum shown characters:";
			// 
			// ctrlRecording
			// 
			this.Controls.Add(this.grpTextLimit);
			this.Controls.Add(this.grpDynamic);
			this.Controls.Add(this.grpImageText);
			this.Name = "ctrlRecording";
			this.Load += new System.EventHandler(this.ctrlRecording_Load);
			this.grpDynamic.ResumeLayout(false);
			this.grpImageText.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbImageText)).EndInit();
			this.grpTextLimit.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nmTextLimit)).EndInit();
			this.ResumeLayout(false);
		}

		#region IOptionsPage Members

		/// <summary>
		/// Refreshes the labels for the track bar's current value without raising EnableApply,
		/// because Scroll is not raised when Value is set in code.
		/// </summary>
		private void ctrlRecording_Load(object sender, System.EventArgs e) {
			tbImageText_Scroll();
		}

		private void tbImageText_Scroll(object sender, System.EventArgs e) {
			tbImageText_Scroll();
			OnEnableApply();
		}
		/// <summary>
		/// Maps each track bar position to label text; Maximum is 3 and Minimum keeps its default
		/// of 0, so the four cases cover every reachable value.
		/// </summary>
		private void tbImageText_Scroll() {
			switch(tbImageText.Value) {
				case 0:
					lbImageTextTitle.Text = "Always Prefer Text";
					lbImageTextContent.Text = "Always record text in actions, except for when text isn\'t avialable.";
					break;
				case 1:
					lbImageTextTitle.Text = "Prefer Text, Use Images";
					lbImageTextContent.Text = "Usually record text in actions, except for when image is obviously preferrable.";
					break;
				case 2:
					lbImageTextTitle.Text = "Prefer Images, Use Text";
					lbImageTextContent.Text = "Usually record image in actions, except for when text is obviously preferrable.";
					break;
				case 3:
					lbImageTextTitle.Text = "Always Prefer Images";
					lbImageTextContent.Text = "Always record image in actions";
					break;
			}
		}

		public void RestoreOptions() {
			// The TrackBar setter throws if the stored enum converts to an int outside 0..3.
			tbImageText.Value = (int)YGlobalDefinitions.AppSettingsStore.GetEnumValue(YGlobalDefinitions.AppSettingsStore.ImageTextRecordKey, typeof(enumImageTextRecord));
			chkToolbarHighlight.Checked = YGlobalDefinitions.AppSettingsStore.GetBool(YGlobalDefinitions.AppSettingsStore.ToolbarHighlightRecordKey);
			// The NumericUpDown setter throws unless the stored int lies between 0 and the
			// 9,999,999 maximum.
			nmTextLimit.Value = YGlobalDefinitions.AppSettingsStore.GetInt(YGlobalDefinitions.AppSettingsStore.TextArgLimitCharsKey);
		}

		public void SaveOptions() {
			YGlobalDefinitions.AppSettingsStore.WriteValue(YGlobalDefinitions.AppSettingsStore.ImageTextRecordKey, typeof(enumImageTextRecord), tbImageText.Value);
			YGlobalDefinitions.AppSettingsStore.WriteValue(YGlobalDefinitions.AppSettingsStore.ToolbarHighlightRecordKey, chkToolbarHighlight.Checked);
			// Any exception from converting or writing the limit is swallowed, so the two values
			// already written stay written and SaveOptions returns normally.
			try {
				YGlobalDefinitions.AppSettingsStore.WriteValue(YGlobalDefinitions.AppSettingsStore.TextArgLimitCharsKey, System.Convert.ToInt32(this.nmTextLimit.Value));
			} catch(Exception) {
			}
		}

		#endregion

		private void chkToolbarHighlight_CheckedChanged(object sender, System.EventArgs e) {
			OnEnableApply();
		}

		private void nmTextLimit_ValueChanged(object sender, System.EventArgs e) {
			OnEnableApply();
		}

		/// <summary>
		/// Typed digits reach Value only once NumericUpDown parses its text, so a key press enables
		/// Apply without waiting for ValueChanged.
		/// </summary>
		private void nmTextLimit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			OnEnableApply();
		}

		private void OnEnableApply() {
			if(EnableApply != null)
				EnableApply(this, new EventArgs());
		}
	}
}

/*
 * Edits the HTML images directory name: RestoreOptions copies it from AppSettingsStore into a text
 * box, SaveOptions writes it back, and every text change raises EnableApply for the hosting form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace AppRunner {
	public class SavingOptionsControl : OptionsControlBase, IOptionsPage {

		public event EventHandler EnableApply;

		private System.Windows.Forms.GroupBox grpHtml;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtHtmlImages;
		private System.ComponentModel.Container components = null;

		public SavingOptionsControl() {
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.grpHtml = new System.Windows.Forms.GroupBox();
			this.txtHtmlImages = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.grpHtml.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpHtml
			// 
			this.grpHtml.Controls.Add(this.txtHtmlImages);
			this.grpHtml.Controls.Add(this.label1);
			this.grpHtml.Location = new System.Drawing.Point(8, 16);
			this.grpHtml.Name = "grpHtml";
			this.grpHtml.Size = new System.Drawing.Size(256, 88);
			this.grpHtml.TabIndex = 0;
			this.grpHtml.TabStop = false;
			this.grpHtml.Text = "Html Output";
			// 
			// txtHtmlImages
			// 
			this.txtHtmlImages.Location = new System.Drawing.Point(8, 48);
			this.txtHtmlImages.Name = "txtHtmlImages";
			this.txtHtmlImages.Size = new System.Drawing.Size(232, 20);
			this.txtHtmlImages.TabIndex = 1;
			this.txtHtmlImages.Text = "";
			this.txtHtmlImages.TextChanged += new System.EventHandler(this.txtHtmlImages_TextChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Html images directory name:";
			// 
			// ctrlSaving
			// 
			this.Controls.Add(this.grpHtml);
			this.Name = "ctrlSaving";
			this.Size = new System.Drawing.Size(272, 330);
			this.grpHtml.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#region IOptionsPage Members

		public void RestoreOptions() {
			txtHtmlImages.Text = YGlobalDefinitions.AppSettingsStore.GetValue(YGlobalDefinitions.AppSettingsStore.HtmlImagesDirKey);
		}

		public void SaveOptions() {
			try {
				// The result is ignored; only the exception matters. On .NET Framework an
				// ArgumentException for invalid path characters skips the write and shows the
				// message, while an empty name passes and is saved.
				Path.IsPathRooted(this.txtHtmlImages.Text);
				YGlobalDefinitions.AppSettingsStore.WriteValue(YGlobalDefinitions.AppSettingsStore.HtmlImagesDirKey, this.txtHtmlImages.Text);
			} catch(Exception) {
				MessageBox.Show("Html images path containes invalid characters");
			}
		}

		#endregion

		private void txtHtmlImages_TextChanged(object sender, System.EventArgs e) {
			OnEnableApply();
		}

		private void OnEnableApply() {
			if(EnableApply != null)
				EnableApply(this, new EventArgs());
		}
	}
}

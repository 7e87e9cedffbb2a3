/*
 * Hosts the options pages in a tabbed dialog and drives them through the IOptionsPage interface,
 * found by walking the control tree. The constructor hooks each page's EnableApply to the Apply
 * button and loads the stored values. Apply and OK push page values back into AppSettingsStore and
 * persist it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AppRunner {
	using Options;
	using YGlobalDefinitions;

	public class OptionsForm : FormBase {
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabRecording;
		private System.Windows.Forms.TabPage tabSaveOptions;
		private RecordingControl ctrlRecording1;
		private SavingOptionsControl ctrlSaving1;
		private TabPage tabPlaying;
		private AppRunner.Options.PlayingControl ctrlPlaying1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public OptionsForm() {
			InitializeComponent();
			// Hooking must come before restoring: restoring values fires page events that enable
			// Apply, and RestoreOptionsLoop then disables it again.
			HookEnableApplyLoop(this);
			RestoreOptionsLoop(this);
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
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabRecording = new System.Windows.Forms.TabPage();
			this.ctrlRecording1 = new AppRunner.RecordingControl();
			this.tabPlaying = new System.Windows.Forms.TabPage();
			this.tabSaveOptions = new System.Windows.Forms.TabPage();
			this.ctrlSaving1 = new AppRunner.SavingOptionsControl();
			this.ctrlPlaying1 = new AppRunner.Options.PlayingControl();
			this.tabControl1.SuspendLayout();
			this.tabRecording.SuspendLayout();
			this.tabPlaying.SuspendLayout();
			this.tabSaveOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(56, 372);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(136, 372);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			// 
			// btnApply
			// 
			this.btnApply.Enabled = false;
			this.btnApply.Location = new System.Drawing.Point(216, 372);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(72, 24);
			this.btnApply.TabIndex = 2;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabRecording);
			this.tabControl1.Controls.Add(this.tabPlaying);
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(280, 356);
			this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.tabControl1.TabIndex = 3;
			// 
			// tabRecording
			// 
			this.tabRecording.Controls.Add(this.ctrlRecording1);
			this.tabRecording.ForeColor = System.Drawing.SystemColors.ControlText;
			this.tabRecording.Location = new System.Drawing.Point(4, 22);
			this.tabRecording.Name = "tabRecording";
			this.tabRecording.Size = new System.Drawing.Size(272, 330);
			this.tabRecording.TabIndex = 0;
			this.tabRecording.Text = "Recording";
			// 
			// ctrlRecording1
			// 
			this.ctrlRecording1.Location = new System.Drawing.Point(0, 0);
			this.ctrlRecording1.Name = "ctrlRecording1";
			this.ctrlRecording1.Size = new System.Drawing.Size(272, 330);
			this.ctrlRecording1.TabIndex = 0;
			// 
			// tabPlaying
			// 
			this.tabPlaying.Controls.Add(this.ctrlPlaying1);
			this.tabPlaying.Location = new System.Drawing.Point(4, 22);
			this.tabPlaying.Name = "tabPlaying";
			this.tabPlaying.Size = new System.Drawing.Size(272, 330);
			this.tabPlaying.TabIndex = 1;
			this.tabPlaying.Text = "Playing";
			// 
			// tabSaveOptions
			// 
			this.tabSaveOptions.Controls.Add(this.ctrlSaving1);
			this.tabSaveOptions.Location = new System.Drawing.Point(4, 22);
			this.tabSaveOptions.Name = "tabSaveOptions";
			this.tabSaveOptions.Size = new System.Drawing.Size(272, 330);
			this.tabSaveOptions.TabIndex = 1;
			this.tabSaveOptions.Text = "Save Options";
			// 
			// ctrlSaving1
			// 
			this.ctrlSaving1.Location = new System.Drawing.Point(0, 0);
			this.ctrlSaving1.Name = "ctrlSaving1";
			this.ctrlSaving1.Size = new System.Drawing.Size(272, 330);
			this.ctrlSaving1.TabIndex = 0;
			// 
			// ctrlPlaying1
			// 
			this.ctrlPlaying1.Location = new System.Drawing.Point(0, 0);
			this.ctrlPlaying1.Name = "ctrlPlaying1";
			this.ctrlPlaying1.Size = new System.Drawing.Size(272, 330);
			this.ctrlPlaying1.TabIndex = 0;
			// 
			// frmOptions
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(298, 404);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Name = "frmOptions";
			this.Text = "Options";
			this.tabControl1.ResumeLayout(false);
			this.tabRecording.ResumeLayout(false);
			this.tabPlaying.ResumeLayout(false);
			this.tabSaveOptions.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		public static new readonly Size DefaultSize = new Size(298, 414);

		/// <summary>
		/// Recursion stops at a page, so controls nested inside a page are not searched.
		/// </summary>
		private void HookEnableApplyLoop(Control controlContainer) {
			foreach(Control c in controlContainer.Controls) {
				if(c is IOptionsPage)
					((IOptionsPage)c).EnableApply += new EventHandler(this.Page_EnableApply);
				else
					HookEnableApplyLoop(c);
			}
		}

		private void RestoreOptionsLoop(Control controlContainer) {
			foreach(Control c in controlContainer.Controls) {
				if(c is IOptionsPage)
					((IOptionsPage)c).RestoreOptions();
				else
					RestoreOptionsLoop(c);
			}
			btnApply.Enabled = false;
		}

		/// <summary>
		/// Unlike the other two walks, this one also descends into pages.
		/// </summary>
		private void SaveOptionsLoop(Control controlContainer) {
			foreach(Control c in controlContainer.Controls) {
				if(c is IOptionsPage)
					((IOptionsPage)c).SaveOptions();
				SaveOptionsLoop(c);
			}
			// Runs at the end of every recursive call, so the store is written once per visited
			// control.
			AppSettingsStore.SaveSettings();
		}

		private void btnApply_Click(object sender, System.EventArgs e) {
			SaveOptionsLoop(this);
			// Reloads the pages from the store so they show what was saved.
			RestoreOptionsLoop(this);
			btnApply.Enabled = false;
		}

		/// <summary>
		/// DialogResult.OK closes the dialog after this handler, even if a page reported a save
		/// error.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e) {
			SaveOptionsLoop(this);
		}

		private void Page_EnableApply(object sender, EventArgs e) {
			btnApply.Enabled = true;
		}
	}
}

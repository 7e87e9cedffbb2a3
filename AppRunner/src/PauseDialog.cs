using System;
using System.Windows.Forms;

namespace AppRunner
{
	/// <summary>
	/// Shown by a pause item: playback waits until the user presses Continue.
	/// </summary>
	public class PauseDialog : FormBase
	{
		private Label lblMessage;
		private Button btnContinue;

		public PauseDialog(PauseItemData pause)
		{
			InitializeComponent();
			if (pause != null && pause.Message != null)
				lblMessage.Text = pause.Message;
		}

		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.btnContinue = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(12, 12);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(268, 56);
			this.lblMessage.Text = "Playback is paused.";
			// 
			// btnContinue
			// 
			this.btnContinue.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnContinue.Location = new System.Drawing.Point(104, 76);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new System.Drawing.Size(84, 24);
			this.btnContinue.Text = "Continue";
			// 
			// PauseDialog
			// 
			this.AcceptButton = this.btnContinue;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 110);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.btnContinue);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PauseDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Pause";
			this.ResumeLayout(false);
		}
	}
}

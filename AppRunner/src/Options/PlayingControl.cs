using System;
using System.Windows.Forms;
using YGlobalDefinitions;

namespace AppRunner.Options
{
	/// <summary>
	/// Options page for playing: whether the target window is given its recorded size.
	/// </summary>
	public class PlayingControl : OptionsControlBase, IOptionsPage
	{
		public event EventHandler EnableApply;

		private CheckBox chkResizeWindow;

		public PlayingControl()
		{
			this.chkResizeWindow = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// chkResizeWindow
			// 
			this.chkResizeWindow.Location = new System.Drawing.Point(16, 16);
			this.chkResizeWindow.Name = "chkResizeWindow";
			this.chkResizeWindow.Size = new System.Drawing.Size(240, 32);
			this.chkResizeWindow.Text = "Give the played window its recorded size";
			this.chkResizeWindow.CheckedChanged += new System.EventHandler(this.chkResizeWindow_CheckedChanged);
			// 
			// ctrlPlaying
			// 
			this.Controls.Add(this.chkResizeWindow);
			this.Name = "ctrlPlaying";
			this.Size = new System.Drawing.Size(272, 330);
			this.ResumeLayout(false);
		}

		public void RestoreOptions()
		{
			chkResizeWindow.Checked = AppSettingsStore.GetBool(AppSettingsStore.ResizeWinOnPlayKey);
		}

		public void SaveOptions()
		{
			AppSettingsStore.WriteValue(AppSettingsStore.ResizeWinOnPlayKey, chkResizeWindow.Checked);
		}

		private void chkResizeWindow_CheckedChanged(object sender, EventArgs e)
		{
			if (EnableApply != null)
				EnableApply(this, new EventArgs());
		}
	}
}

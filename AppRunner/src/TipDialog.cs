/*
 * Shows a modeless tip window at most once per tip key per process, recording shown keys in a
 * static dictionary shared by every caller, and only while the setting for that key in
 * AppSettingsStore is true. A single instance is kept in a static field: showing a new tip
 * disposes the previous window first. The window is centered on MainForm.Instance when that form
 * is visible and not minimized. Closing with the check box ticked writes false to the setting, so
 * later calls skip that tip even after ResetShownTips clears the session record.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using YGlobalDefinitions;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;

namespace AppRunner 
{
	/// <summary>
	/// Shows a tip once per session, unless the user asked not to see it again.
	/// </summary>
	public class TipDialog : FormBase
	{
		// =============================
		//		Static Fields
		// =============================
		private static HybridDictionary tips = new HybridDictionary(); //each tip will be disaplyed once - on all apps
		//------ For next
		private static TipDialog	m_this = null;

		// =============================
		//		Public Methods
		// =============================
		static public void ResetShownTips() {tips.Clear();}
		static public void ShowTip(YGlobalDefinitions.TipPair t)
		{
			// A key is recorded only when its tip is actually shown, so a tip whose setting is
			// false is checked again on every call.
			if(tips.Contains(t.Key)) //this tip will be shown once 
				return;

			//look if to disaply the tip
			if(YGlobalDefinitions.AppSettingsStore.GetBool((YGlobalDefinitions.ConfigKey)t.Key))
			{	
				Form owner = MainForm.Instance;

				//set
				tips[t.Key] = true;

				if(m_this != null && !m_this.IsDisposed)
					m_this.Dispose();
				m_this = new TipDialog(t.Key, t.Tip);
				m_this.Owner = owner;

				//---- if need to center the dialog
				if(owner != null && owner.Visible && owner.WindowState != FormWindowState.Minimized)
				{
					// The Manual start position is needed for the Location set below to take
					// effect.
					m_this.StartPosition = FormStartPosition.Manual;

					Point location = new Point();
						// Centers on the owner: with Left 100, Width 600 and a dialog Width of
						// 200, left is 100 + 300 - 100 = 300; negative results are clamped to 0.
						int left = owner.Left + owner.Width / 2 - m_this.Width / 2;
						int		top = owner.Top + owner.Height / 2 - m_this.Height / 2;
						if(left < 0)
							left = 0;
						if(top < 0)
							top = 0;
						location.Offset(left, top);
					m_this.Location = location;
				}

				//---- now show 
				m_this.Show();
			}
		}

		// =============================
		//		Private Fields
		// =============================
		private System.Windows.Forms.Label			lblTip;		
		private System.Windows.Forms.CheckBox		chkDontShow;
		private System.Windows.Forms.Panel			pnlBottom;
		private System.Windows.Forms.Button			btnOK;
		private System.Windows.Forms.PictureBox		pcbLogo;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container	components = null;

		//===== Variables
		private ConfigTipKey	m_tip;

		// =============================
		//		Initialization & Termination
		// =============================
		public TipDialog(ConfigTipKey tip, string sTip)
		{
			InitializeComponent();

			//===== Set the tip
			this.lblTip.Text = sTip;
			this.m_tip		= tip;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(pcbLogo.Image != null)
					pcbLogo.Image.Dispose();

				if(components != null)
						components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTip				= new System.Windows.Forms.Label();
			this.chkDontShow		= new System.Windows.Forms.CheckBox();
			this.pnlBottom			= new System.Windows.Forms.Panel();
			this.btnOK				= new System.Windows.Forms.Button();
			this.pcbLogo			= new System.Windows.Forms.PictureBox();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTip
			// 
			this.lblTip.BackColor		= System.Drawing.SystemColors.Info;
			this.lblTip.Location		= new System.Drawing.Point(8, 5);
			this.lblTip.Name			= "lblTip";
			this.lblTip.Size			= new System.Drawing.Size(126, 126);
			this.lblTip.TabIndex		= 0;
			this.lblTip.Text			= "sample text";
			this.lblTip.TextAlign		= System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// chkDontShow
			// 
			this.chkDontShow.Location	= new System.Drawing.Point(16, 5);
			this.chkDontShow.Name		= "chkDontShow";
			this.chkDontShow.Size		= new System.Drawing.Size(152, 16);
			this.chkDontShow.TabIndex	= 1;
			this.chkDontShow.Text		= "Don't show this tip again";
			// 
			// pnlBottom
			// 
			this.pnlBottom.BackColor	= System.Drawing.Color.FloralWhite;
			this.pnlBottom.Controls.Add(this.chkDontShow);
			this.pnlBottom.Dock			= System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location		= new System.Drawing.Point(0, 134);
			this.pnlBottom.Name			= "pnlBottom";
			this.pnlBottom.Size			= new System.Drawing.Size(202, 26);
			this.pnlBottom.TabIndex		= 2;
			// 
			// btnOK
			// 
			this.btnOK.BackColor		= System.Drawing.SystemColors.ControlLight;
			this.btnOK.DialogResult		= System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location			= new System.Drawing.Point(132, 97);
			this.btnOK.Name				= "btnOK";
			this.btnOK.Size				= new System.Drawing.Size(64, 32);
			this.btnOK.TabIndex			= 3;
			this.btnOK.Text				= "OK";
			this.btnOK.Click			+= new System.EventHandler(this.OK_Click);
			// 
			// pcbLogo
			// 
			this.pcbLogo.Location		= new System.Drawing.Point(141, 16);
			this.pcbLogo.Name			= "pcbLogo";
			this.pcbLogo.Size			= new System.Drawing.Size(48, 48);
			this.pcbLogo.TabIndex		= 4;
			this.pcbLogo.TabStop		= false;
			// 
			// TipDialog
			// 
			this.AcceptButton		= this.btnOK;
			this.AutoScaleBaseSize		= new System.Drawing.Size(5, 13);
			this.BackColor			= System.Drawing.Color.WhiteSmoke;
			this.CancelButton		= this.btnOK;
			this.ClientSize			= new System.Drawing.Size(202, 160);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblTip);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.pcbLogo);
			this.FormBorderStyle		= System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name					= "TipDialog";
			this.Text					= "Tip !";
			this.pnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);
			
		}
		#endregion

		// =============================
		//		Overriden Methods
		// =============================

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			SetCircleRegion();
	
			//==== Set the logo
			this.pcbLogo.Image = YGlobalDefinitions.YResources.AppResources.AppLargeIconBitmap;
		}

		//====== Create circle (not so easy)
		private void SetCircleRegion() 
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			// Both ellipse dimensions use the label's width, so the 126 by 126 label is clipped to
			// a circle.
			graphicsPath.AddEllipse(0,0,lblTip.Width,  lblTip.Width);
			lblTip.Region = new Region(graphicsPath);
			graphicsPath.Dispose();
		}

		protected override void OnClosing(CancelEventArgs e)
		{		
			// An unticked box leaves the setting as it is.
			if(this.chkDontShow.Checked)
			{
				//====== Reset the registry
				AppSettingsStore.SetValue((ConfigKey)m_tip, false);
			}
		}


		//===================================
		//	Events
		//====================================
		private void OK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}

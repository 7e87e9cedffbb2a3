using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;

using CComponents;
using YGlobalDefinitions;


namespace AppRunner
{
	/// <summary>
	/// Summary description for AboutBox.
	/// </summary>
	public class AboutForm : FormBase
	{
		//--- Private variables
		private System.Windows.Forms.GroupBox grpEmpty;
		private System.Windows.Forms.Label	lbName;
		private System.Windows.Forms.Label	lbVersion;
		private System.Windows.Forms.LinkLabel lnkHomePage;
		private System.Windows.Forms.LinkLabel lnkEmail;
		private System.Windows.Forms.Label lbRegistered;
		
		//----- To be saved
		private bool		m_IsRegistered;
		private int			m_RegID;
		private System.Windows.Forms.Label lbCopyright;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox	picLogo;

		//--- Public methods
		public AboutForm(bool IsRegistered, int RegID)
		{
			// Kept until OnLoad, which shows the ID only when the registered flag is true; an
			// unregistered caller's ID is never displayed.
			m_IsRegistered	= IsRegistered;
			m_RegID			= RegID;

			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpEmpty = new System.Windows.Forms.GroupBox();
			this.lbCopyright = new System.Windows.Forms.Label();
			this.lbRegistered = new System.Windows.Forms.Label();
			this.lnkEmail = new System.Windows.Forms.LinkLabel();
			this.lnkHomePage = new System.Windows.Forms.LinkLabel();
			this.lbVersion = new System.Windows.Forms.Label();
			this.lbName = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.picLogo = new System.Windows.Forms.PictureBox();
			this.grpEmpty.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpEmpty
			// 
			this.grpEmpty.BackColor = System.Drawing.Color.Azure;
			this.grpEmpty.Controls.Add(this.picLogo);
			this.grpEmpty.Controls.Add(this.lbCopyright);
			this.grpEmpty.Controls.Add(this.lbRegistered);
			this.grpEmpty.Controls.Add(this.lnkEmail);
			this.grpEmpty.Controls.Add(this.lnkHomePage);
			this.grpEmpty.Controls.Add(this.lbVersion);
			this.grpEmpty.Controls.Add(this.lbName);
			this.grpEmpty.Location = new System.Drawing.Point(8, 8);
			this.grpEmpty.Name = "grpEmpty";
			this.grpEmpty.Size = new System.Drawing.Size(230, 200);
			this.grpEmpty.TabIndex = 0;
			this.grpEmpty.TabStop = false;
			// 
			// lbCopyright
			// 
			this.lbCopyright.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
			this.lbCopyright.Location = new System.Drawing.Point(15, 84);
			this.lbCopyright.Name = "lbCopyright";
			this.lbCopyright.Size = new System.Drawing.Size(208, 24);
			this.lbCopyright.TabIndex = 5;
			this.lbCopyright.Text = "Copyright: ";
			// 
			// lbRegistered
			// 
			this.lbRegistered.Location = new System.Drawing.Point(15, 176);
			this.lbRegistered.Name = "lbRegistered";
			this.lbRegistered.Size = new System.Drawing.Size(208, 16);
			this.lbRegistered.TabIndex = 4;
			this.lbRegistered.Text = "Registered";
			this.lbRegistered.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lnkEmail
			// 
			this.lnkEmail.Location = new System.Drawing.Point(15, 144);
			this.lnkEmail.Name = "lnkEmail";
			this.lnkEmail.Size = new System.Drawing.Size(208, 24);
			this.lnkEmail.TabIndex = 3;
			this.lnkEmail.TabStop = true;
			this.lnkEmail.Text = "Email";
			// 
			// lnkHomePage
			// 
			this.lnkHomePage.Location = new System.Drawing.Point(15, 114);
			this.lnkHomePage.Name = "lnkHomePage";
			this.lnkHomePage.Size = new System.Drawing.Size(208, 24);
			this.lnkHomePage.TabIndex = 2;
			this.lnkHomePage.TabStop = true;
			this.lnkHomePage.Text = "HomePage";
			// 
			// lbVersion
			// 
			this.lbVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
			this.lbVersion.Location = new System.Drawing.Point(15, 54);
			this.lbVersion.Name = "lbVersion";
			this.lbVersion.Size = new System.Drawing.Size(153, 24);
			this.lbVersion.TabIndex = 1;
			this.lbVersion.Text = "Version: ";
			// 
			// lbName
			// 
			this.lbName.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
			this.lbName.ForeColor = System.Drawing.Color.Maroon;
			this.lbName.Location = new System.Drawing.Point(15, 16);
			this.lbName.Name = "lbName";
			this.lbName.Size = new System.Drawing.Size(208, 32);
			this.lbName.TabIndex = 0;
			this.lbName.Text = "NAME";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(15, 88);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			// 
			// picLogo
			// 
			this.picLogo.Location = new System.Drawing.Point(184, 48);
			this.picLogo.Name = "picLogo";
			this.picLogo.Size = new System.Drawing.Size(32, 32);
			this.picLogo.TabIndex = 6;
			this.picLogo.TabStop = false;
			// 
			// AboutForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.ClientSize = new System.Drawing.Size(244, 218);
			this.Controls.Add(this.grpEmpty);
			this.Name = "frmAbout";
			this.Text = "About";
			this.grpEmpty.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		//--- Events
		protected override void OnLoad(EventArgs e)
		{
			//===== Set the rights reserved
			lbName.Text = AppConstants.ShortAppName + " © by Sample Studio";

			//===== SetVersion
			lbVersion.Text += (Assembly.GetExecutingAssembly().GetName().Version);
			
			//===== Set the copyright
			Utilities.AssertCondition((DateTime.Now.Year == 2004), "Year isn't good - change");


			lbCopyright.Text += "Tut © 2003-2004";

			//===== Set the Registration status
			if(m_IsRegistered)
				lbRegistered.Text =  "Registered ID: " + m_RegID.ToString();
			else
				lbRegistered.Text = "Unregistered version";
			
			//===== Show the image
			picLogo.Image = YGlobalDefinitions.YResources.AppResources.AppLargeIconBitmap;

			//--- Add the event to the links
			lnkEmail.Links[0].LinkData = AppConstants.ContactMailUrl;
			lnkHomePage.Links[0].LinkData = AppConstants.WebsiteUrl;

			// Only LinkLabels inside the group box get the handler; OnLoad runs once per form, so
			// each label subscribes exactly once.
			foreach(Control c in grpEmpty.Controls)
				if(c is LinkLabel)
					((LinkLabel)c).LinkClicked += new LinkLabelLinkClickedEventHandler(link_LinkClicked);

			// Base OnLoad runs last, so Load event subscribers already see the filled labels and
			// link targets.
			base.OnLoad (e);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing (e);
			if(picLogo.Image != null)
				picLogo.Image.Dispose();
		}

		//--- Event handlers
		//-- Buttons
		private void OK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			LinkLabel label = (LinkLabel)sender;
			
			// The sender is one of the two labels subscribed in OnLoad; its first link is marked
			// visited before the process is started, so it shows as visited even if starting the
			// process throws.
			label.Links[0].Visited = true;
			
			// to prevent NullReferenceException if user select the label !
			if (e.Link.LinkData != null && e.Link.LinkData is string &&
				(string)e.Link.LinkData != "")
				Process.Start((string)e.Link.LinkData);
		}
	}
}

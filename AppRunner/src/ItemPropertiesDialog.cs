using System;
using System.Windows.Forms;

namespace AppRunner
{
	/// <summary>
	/// Edits an item's caption: OK stores it in the item and marks the list changed; Cancel leaves
	/// both as they were.
	/// </summary>
	public class ItemPropertiesDialog : FormBase
	{
		private PlaylistBox list;
		private ActiveListItem item;
		private Label lblCaption;
		private TextBox txtCaption;
		private Button btnOK;
		private Button btnCancel;

		public ItemPropertiesDialog(PlaylistBox list, ActiveListItem item)
		{
			this.list = list;
			this.item = item;
			InitializeComponent();
			txtCaption.Text = item.Data.Text;
		}

		private void InitializeComponent()
		{
			this.lblCaption = new System.Windows.Forms.Label();
			this.txtCaption = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblCaption
			// 
			this.lblCaption.Location = new System.Drawing.Point(12, 12);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(300, 16);
			this.lblCaption.Text = "Caption (% stands for each image or text of the step):";
			// 
			// txtCaption
			// 
			this.txtCaption.Location = new System.Drawing.Point(12, 32);
			this.txtCaption.Name = "txtCaption";
			this.txtCaption.Size = new System.Drawing.Size(300, 20);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(156, 64);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 24);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(240, 64);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.Text = "Cancel";
			// 
			// ItemPropertiesDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(324, 100);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.txtCaption);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ItemPropertiesDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Item Properties";
			this.ResumeLayout(false);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			item.Data.Text = txtCaption.Text;
			list.Changed = true;
			list.Invalidate();
		}
	}
}

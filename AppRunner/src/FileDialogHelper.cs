/*
 * Shows file open and save dialogs that are created on first use and kept for later calls,
 * applying the subclass's filter and default extension each time and returning the chosen path, or
 * an empty string when the user cancels. The open dialog's title can be replaced for a single call
 * and is restored afterwards. Dispose releases both dialogs and clears the fields, so a later call
 * builds new ones.
 */
using System;
using System.Windows.Forms;

namespace AppRunner
{
	/// <summary>handle file saving and loading
	/// 
	/// </summary>
	public abstract class FileDialogHelper : IDisposable
	{		
		// To be filled !
		protected abstract string FILE_FILTER {get;}
		protected abstract string DEFAULT_EXT {get;} 

		// Data
		private System.Windows.Forms.OpenFileDialog		m_OpenFile;
		private System.Windows.Forms.SaveFileDialog		m_SaveFile;

		public string ShowOpenDialog()
		{
			return ShowOpenDialog(null);
		}

		public string ShowOpenDialog(string lbl)
		{
			string	   sOldLabel = null;

			if(m_OpenFile == null)
				m_OpenFile = new System.Windows.Forms.OpenFileDialog();

			//--- Change the label
			if(lbl != null && lbl != "")
			{
				// The old title is saved only for a non-empty label; a null or empty label leaves
				// the current title untouched and nothing is restored.
				sOldLabel = m_OpenFile.Title;
				m_OpenFile.Title = lbl;
			}

			string sRet = ShowDialogFile(m_OpenFile);

			//---- Reset the label
			if(sOldLabel != null)
				m_OpenFile.Title = sOldLabel;

			return sRet;

		} //ShowOpenDialog

		public string ShowSaveDialog()
		{
			if(m_SaveFile == null)
				m_SaveFile		= new System.Windows.Forms.SaveFileDialog();

			// Together with the DefaultExt set in ShowDialogFile, a typed name such as lesson
			// comes back as lesson.TUT from TutFileDialog.
			m_SaveFile.AddExtension = true;
			return ShowDialogFile(m_SaveFile);

		}

		// Local function
		private string ShowDialogFile(System.Windows.Forms.FileDialog fDlg)
		{
			DialogResult result;
			string Filename = "";

			fDlg.DereferenceLinks = true;
			fDlg.Filter		  = this.FILE_FILTER;
			fDlg.DefaultExt   = this.DEFAULT_EXT;

			result = fDlg.ShowDialog();

			if (result == DialogResult.OK)
				Filename = fDlg.FileName;

			return Filename;
		}

		public void Dispose()
		{
			if(m_OpenFile != null)
				m_OpenFile.Dispose();			
		
			if(m_SaveFile != null)
				m_SaveFile.Dispose();

			m_OpenFile = null;
			m_SaveFile = null;
		}
	}

	//===============================
	// Controller file handler
	public class TutFileDialog : FileDialogHelper
	{
		// File fileter
		protected override string FILE_FILTER
		{
			get
			{
				return "Tuturial Files (*.TUT)|*.TUT|All files (*.*)|*.*";
			}
		}
		protected override string DEFAULT_EXT
		{
			get
			{
				return "TUT";
			}
		}
	}
}

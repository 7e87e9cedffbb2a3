using System;
using Graphics=System.Drawing.Graphics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Web.UI;
using SizeF=System.Drawing.SizeF;
using Point=System.Drawing.Point;
using Image=System.Drawing.Image;
using Bitmap=System.Drawing.Bitmap;
using Color=System.Drawing.Color;

using AppRunner;

namespace AppRunner
{
	#region Html Document Writer Class

	/// <summary>
	/// This class is used to serialize all the data that is stored in the
	/// control in a HTML format.
	/// </summary>
	public class HtmlGenerator : IDisposable
	{
		private const string sCreatedBy = "Created by Tut © ";

		// html file name
		private string sHtmlFileName;

		// html writer
		private HtmlTextWriter htmlWriter;

		// stream writer
		private StreamWriter stmWriter;

		// hide flag
		private bool bHidden = false;

		public HtmlGenerator() {}

		#region IDisposable Members

		/// <summary>
		/// Both writers are created only by ExportList; an export that failed before creating them
		/// leaves nothing to close.
		/// </summary>
		public void Dispose()
		{
			if (htmlWriter == null)
				return;
			htmlWriter.Close();
			stmWriter.Close();
		}

		#endregion

		public void SetHideFooter( bool b )
		{
			bHidden = b;
		}

		// return the html file name
		public string ExportList(ActiveListItem[] items, string sTitle)
		{
			sHtmlFileName = Path.GetTempFileName();
			sHtmlFileName = Path.ChangeExtension(sHtmlFileName, "htm");
			stmWriter = new StreamWriter(sHtmlFileName, false, Encoding.Unicode);
			htmlWriter = new HtmlTextWriter(stmWriter);

			// On empty input the file exists but is left empty, and the writers stay open until
			// Dispose.
			if (items.Length == 0)
				// nothing to report
				return sHtmlFileName;

			// ---------- create html now --------------------------------------

			mOpenTag(htmlWriter, "html");
			mOpenTag(htmlWriter, "body");

			mOpenTag(htmlWriter, "head");
			mOpenTag(htmlWriter, "title");
			if (sTitle != null)
				htmlWriter.Write(sTitle);
			mCloseTag(htmlWriter, "title");
			mCloseTag(htmlWriter, "head");

			htmlWriter.WriteBeginTag("P");
			htmlWriter.WriteAttribute("Align", "center");
			htmlWriter.Write('>');
			if (sTitle != null && sTitle != "")
			{
				htmlWriter.WriteFullBeginTag("B");
				htmlWriter.WriteFullBeginTag("U");
				htmlWriter.Write(sTitle);
				htmlWriter.WriteEndTag("U");
				htmlWriter.WriteEndTag("B");
			}
			mCloseTag(htmlWriter, "P");

			mOpenTag(htmlWriter, "DIR");

			mCreateHtml(items);

			htmlWriter.WriteEndTag("DIR");
			mOpenTag(htmlWriter, "BR");

			// Created By, centered
			htmlWriter.WriteBeginTag("P");
			htmlWriter.WriteAttribute("Align", "center");
			htmlWriter.Write('>');
			htmlWriter.WriteBeginTag("FONT");
			htmlWriter.WriteAttribute("size", "2");
			htmlWriter.Write('>');
			// With the footer hidden, the empty FONT and P tags are still written.
			if (!bHidden)
				htmlWriter.Write(sCreatedBy);
			mCloseTag(htmlWriter, "FONT");
			mCloseTag(htmlWriter, "P");

			mCloseTag(htmlWriter, "body");
			mCloseTag(htmlWriter, "html");

			return sHtmlFileName;
		}

		#region Private Methods - Helper methods for serializing

		private void mOpenTag(HtmlTextWriter wrt, string sTag)
		{
			htmlWriter.WriteFullBeginTag(sTag);
			htmlWriter.WriteLine();
		}

		private void mCloseTag(HtmlTextWriter wrt, string sTag)
		{
			htmlWriter.WriteEndTag(sTag);
			htmlWriter.WriteLine();
		}

		private void mCreateHtml(ActiveListItem[] items)
		{
			int iPrevLevel = 0;
			int iLineHeight = 0;
			ActiveListItem li;
			bool bFirstItem = true;

			for (int n = 0; n < items.Length; n++)
			{
				bool bHasChildren = false;

				// current item
				li = items[n];
				// An item counts as a parent when the next item is deeper; a parent gets a break
				// before it and a fresh line-height scan.
				if ( (n<(items.Length-1)) && (items[n+1].Level>li.Level) )
					bHasChildren = true;

				// add additional <OL> as needed
				for (int i = iPrevLevel; i < li.Level; i ++)
				{
					bFirstItem = true;
					htmlWriter.WriteBeginTag("OL");
					htmlWriter.WriteAttribute("Type", "disc");
					htmlWriter.Write('>');
					htmlWriter.WriteLine();
				}

				// if we need </OL>'s to close the previous level, do so.
				for (int i = iPrevLevel; i > li.Level; i--)
				{
					bFirstItem = true;
					htmlWriter.WriteEndTag("OL");
					htmlWriter.WriteLine();
				}

				if (n > 0)
				{
					// A break goes before an item that returns to a shallower level or that starts
					// a child list. The first item is skipped because nothing comes before it.
					if (iPrevLevel > li.Level || bHasChildren)
					{
						// this is a cosmetic change to make the html
						// more bulding block like
						htmlWriter.WriteFullBeginTag("BR");

						// make sure empty lines are displayed
						if(!bFirstItem)
							htmlWriter.Write("&nbsp");

						htmlWriter.WriteLine();
					}
				}

				iPrevLevel = li.Level;

				// The height is worked out again only at the start of a run of same-level items or
				// at a parent. Other items reuse the last value.
				if (bFirstItem || bHasChildren)
				{
					// get the maximum height of current level;
					iLineHeight = mGetMaxHeight(items, n);
				}

				for (int i = 0; i < li.Level; i++)
					htmlWriter.Write("\t");

				htmlWriter.WriteBeginTag("LI");

				// if line height is 0 then we assume that there are no
				// images on this level.. we put 20 for spacing
				if (iLineHeight <=0)
					iLineHeight = YGlobalDefinitions.AppConstants.ItemSpacing;

				htmlWriter.Write(" Style=\"");
				htmlWriter.WriteStyleAttribute("line-height", iLineHeight.ToString() + "px");
				htmlWriter.Write("\"");
				htmlWriter.Write('>');

				mSerializeListItem(li, iLineHeight);

				for (int i = 0; i < li.Level; i++)
					htmlWriter.Write("\t");

				htmlWriter.WriteEndTag("LI");
				htmlWriter.WriteLine();

				bFirstItem = false;
			}
		}

		// returns maximum height of images in a level
		private int mGetMaxHeight(ActiveListItem[] items, int iIndex)
		{
			ActiveListItem li;
			int iLevel,i,iMax=0;

			i = iIndex;
			li = items[iIndex];
			iLevel = li.Level;

			// Scans forward from iIndex while items stay at the same level. The first item at a
			// different level ends the run, including a deeper child.
			while (li.Level == iLevel)
			{
				foreach(object o in li.Data.Arguments)
				{
					int iTmp = mGetMaxHeight(o);
					if (iMax < iTmp)
						iMax = iTmp;
				}

				if (++i >= items.Length)
					break;

				li = items[i];
			}

			return iMax;
		}

		private int mGetMaxHeight(object o)
		{
			if (o is System.Array)
			{
				// Only the first element of a nested array is measured, because the loop returns
				// on its first pass. An empty array gives 0.
				foreach(object oraw in (System.Array)o)
					return mGetMaxHeight(oraw);
			}
			else if (o is string)
				return 0; // text height is 0
			else if (o is System.Drawing.Image)
			{
				System.Drawing.Image img = (System.Drawing.Image)o;

				// Small images add 4 px of padding, so a 40 px image gives a 44 px line. Images of
				// 50 px or more count as 30.
				if (img.Height < 50)
					return img.Height + 4;
				else
					return 30;
			}

			return 0;
		}

		private void mSerializeListItem(ActiveListItem ali, int iLineHeight)
		{
			string sTmpImgContext;
			int iFlagIndex = 0;

			// Flag strings are interleaved with the items: one goes before each item and one comes
			// after the last. iFlagIndex is advanced by reference on each call.
			foreach (object obj in ali.Data.Arguments)
			{
				sTmpImgContext = ali.Data.ReadSegment(ref iFlagIndex);
				htmlWriter.Write(sTmpImgContext);

				mSerializeObject(obj, iLineHeight);
			}

			sTmpImgContext = ali.Data.ReadSegment(ref iFlagIndex);
			if (sTmpImgContext != "")
				htmlWriter.Write(sTmpImgContext);
		}

		private void mSerializeObject(object obj, int iLineHeight)
		{
			if (obj is System.Array)
			{
				// Nested arrays are expected to be object[]; the cast needs that element type.
				object[] arr = (object[])obj;
				for (int i=0; i < arr.Length; i++)
				{
					object o = arr[i];

					mSerializeObject(o, iLineHeight);

					// add comma if its an image and it's not at the end
					// and the next one is an image
					if (o is System.Drawing.Image &&
						i < (arr.Length - 1) &&
						arr[i+1] is System.Drawing.Image)
					{
						htmlWriter.Write(", ");
					}
				}
			}
			else if (obj is string)
			{
				htmlWriter.WriteFullBeginTag("B");
				htmlWriter.Write((string)obj);
				htmlWriter.WriteEndTag("B");
			}
			else if (obj is System.Drawing.Bitmap)
			{
				htmlWriter.WriteLine();
				htmlWriter.Write("\t");

				string sImgFileName = mSaveImage((Bitmap)obj);

				htmlWriter.WriteBeginTag("img");
				htmlWriter.WriteAttribute("src", sImgFileName);
				htmlWriter.WriteAttribute("align", "absmiddle");
				htmlWriter.WriteAttribute("border", "1");
				int iTvspace;
				// Centers a small image in the line. A 44 px line with a 40 px image gives vspace
				// 2. Larger images use a fixed 7.
				if (((Bitmap)obj).Height < 50)
					iTvspace = (iLineHeight - ((Bitmap)obj).Height) / 2;
				else
					iTvspace = 7;

				if (iTvspace < 0)
					iTvspace = 0;

				htmlWriter.WriteAttribute("vspace", iTvspace.ToString());
				htmlWriter.WriteAttribute("hspace", "22");
				htmlWriter.Write('>');
				htmlWriter.WriteLine();
			}
		}

		// saves image and return file name
		private string mSaveImage(Bitmap bmp)
		{
			string sRetName;
			System.Drawing.Imaging.ImageFormat fmtJpeg = System.Drawing.Imaging.ImageFormat.Jpeg;

			sRetName = Path.GetTempFileName();
			sRetName = Path.ChangeExtension(sRetName, fmtJpeg.ToString());

			bmp.Save(sRetName, fmtJpeg);

			// Only the file name is returned, so src is relative. It resolves because the page and
			// the images are both written to the temp folder.
			return Path.GetFileName(sRetName);
		}

		#endregion

	}
	#endregion

	#region ProgramRunner class

	public abstract class ProgramRunner
	{
		/// <summary>
		/// Executes the file or registry key depending on what is given
		/// </summary>
		/// <param name="item"></param>
		public static void Launch(ItemRunData item)
		{
			string sRegKeyRel = "";
			string sFileDir = "";
			string sFileNameRel = "";

			bool bHaveFileName = item.FileName != null && item.FileName != "";

			// The registry lookup is tried first. The value it reads is used as the file name only
			// when item.FileName is empty; otherwise only its directory is used.
			if (item.RegKeyName != null && item.RegKeyName != "")
			{
				try
				{
					// first try to find the app
					// from registry
					Microsoft.Win32.RegistryKey rootKey;
					rootKey = mGetRootKey(item.RegKeyName);

					// we want to extract relative path from the registry key name
					// leaving out the root (HKEY_LOCAL_MACHINE and similar)
					sRegKeyRel = item.RegKeyName.Substring(rootKey.Name.Length + 1);

					// get the directory we need to open
					int iPos = sRegKeyRel.LastIndexOf(@"\");
					// The last segment is the value name and everything before it is the subkey
					// path.
					string sDirRel = sRegKeyRel.Substring(0, iPos + 1);
					string sFileName = sRegKeyRel.Substring((iPos + 1));
					Microsoft.Win32.RegistryKey key = rootKey.OpenSubKey(sDirRel);

					// read the value
					object v = key.GetValue(sFileName);
					key.Close();

					string sRegValueAbs = (string)v;

					// determine what part of this can be a directory
					// and what part is a file name.. (none for a bare
					// program name or a folder that is not found)
					sFileDir = mGetDirectory(sRegValueAbs) ?? "";
					if (!bHaveFileName && v != null && v is string && sFileDir.Length < sRegValueAbs.Length)
					{
						// get the relative part
						string sFileNamePart = sRegValueAbs.Substring(sFileDir.Length);

						// try to extract file name from it
						sFileNameRel = mGetFilterRelFileName(sFileDir, sFileNamePart);
					}
				}
				catch (Exception)
				{}
			}

			if (bHaveFileName)
			{
				// A directory found through the registry takes priority over the one in
				// item.FileName.
				if (sFileDir == null || sFileDir == "")
					sFileDir = mGetDirectory(item.FileName);

				string sFileName2 = mGetFilterRelFileName(sFileDir, item.FileName);

				if (sFileName2 != null)
					sFileNameRel = sFileName2;
			}

			// Only an empty result throws here. Whether the file exists is left to Process.Start.
			if (sFileNameRel == null || sFileNameRel == "")
				throw new System.Exception ("Can't find the specified file");

			string sFileNameAbs;

			if (sFileDir != null && sFileDir != "")
				sFileNameAbs = Path.Combine(sFileDir, sFileNameRel);
			else
				sFileNameAbs = sFileNameRel;

			// Run it
			System.Diagnostics.Process p = System.Diagnostics.Process.Start(
                new System.Diagnostics.ProcessStartInfo(sFileNameAbs, item.Arguments));
                
			if (p != null)
			{
				try
				{
					// 35 second timeout should be reasonable
					p.WaitForInputIdle(YGlobalDefinitions.AppConstants.ResponseTimeoutMs);
				}
				catch (Exception ex)
				{
					YGlobalDefinitions.Utilities.AssertCondition(false, ex.Message);
				}

				p.Dispose();
			}
		}

		// find registry key by name
		private static Microsoft.Win32.RegistryKey mGetRootKey(string sRegKeyName)
		{
			Microsoft.Win32.RegistryKey rootKey = null;
			System.Reflection.BindingFlags flags =
				System.Reflection.BindingFlags.Public |
				System.Reflection.BindingFlags.Static;

			// Each public static RegistryKey field of Registry, for example LocalMachine, is a
			// candidate root. It matches when the key name starts with its Name, compared without
			// regard to case. The result is null if no root matches.
			System.Reflection.FieldInfo[] fields = typeof(Microsoft.Win32.Registry).GetFields(flags);
			foreach (System.Reflection.FieldInfo fldRootKey in fields)
			{
				object rootKeyInstance = fldRootKey.GetValue(null);

				if (rootKeyInstance != null && rootKeyInstance is Microsoft.Win32.RegistryKey)
				{
					Microsoft.Win32.RegistryKey rootKeyInstancePars =
						(Microsoft.Win32.RegistryKey)rootKeyInstance;

					// find it
					string name = rootKeyInstancePars.Name;

					if (sRegKeyName.Length >= name.Length)
					{
						string sRegName = sRegKeyName.Substring(0, name.Length);
						if (String.Compare(name, sRegName, true) == 0)
						{
							rootKey = rootKeyInstancePars;
							break;
						}
					}
				}
			}

			return rootKey;
		}

		private static string mGetDirectory(string sFileName)
		{
			// first we should determine the directory
			// stored in the file (could be switch to GetFileName)
			if (sFileName == null)
				return null;

			// Tries the path as given, then with environment variables expanded, then the parent
			// directory of each. The result is null if none of these exists.
			if (Directory.Exists(sFileName))
				return sFileName;

			string sExpandedPath = Environment.ExpandEnvironmentVariables(sFileName);

			// let's see it now
			if (Directory.Exists(sExpandedPath))
				return sExpandedPath;

			// does file name contains directory?
			string sPathTmp1 = Path.GetDirectoryName(sFileName);

			// maybe the directory is there?
			if (Directory.Exists(sPathTmp1))
				return sPathTmp1;

			// lets try expanded version
			string sPathTmp2 = Path.GetDirectoryName(sExpandedPath);

			if (Directory.Exists(sPathTmp2))
				return sPathTmp2;

			// we could not find the directory
			return null;
		}

		// sFileName may be a whole file name instead of pure name
		// in that case this function extracts the pure name part
		private static string mGetFilterRelFileName(string sDirName, string sFileName)
		{
			if (sFileName == null || sFileName == "")
				return null;

			// this is file name only.. no directory
			string sNameOnly = Path.GetFileName(sFileName);

			// A name with no extension is returned whole, directory included.
			if (sNameOnly == null || sNameOnly == "" || !Path.HasExtension(sNameOnly))
				return sFileName;

			// we should make sure that we remove directory if any
			return sNameOnly;
		}
	}
	#endregion

	#region ListItem Types

	public enum enumListItemType
	{
		ExecuteOp = 0,
		PlainText = 1,
		PauseOp = 2,
		RunOp = 3
	};

	public enum enumScreenshotType
	{
		FullScreen = 0,
		Window = 1,
		Custom = 2
	};

	// item run data structure
	[Serializable]
	public struct ActiveTypeData
	{
		public ItemRunData RunData;
	};

	#endregion

	#region Options interface

	public interface IOptionsPage
	{
		event EventHandler EnableApply;

		void RestoreOptions();

		void SaveOptions();
	}

	#endregion

}

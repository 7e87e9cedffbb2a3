/*
 * Declares shared delegates, enums and event-argument types, and AppSettingsStore, a static store
 * that keeps settings as an XML document under an AppSettings root in the file at
 * AppConstants.ConfigFilePath. Each setting is named by a ConfigKey whose Key is a slash-separated
 * element path and whose DefaultValue stands in when the element is missing or empty. Reads go
 * through the private GetValue, which reloads the file after a save. WriteValue changes only the
 * in-memory document, while SetValue, RemoveValue and SaveSettings write it to the file. Access to
 * the document is serialized by locking it, and file loads and saves also take a named mutex.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.Xml;
using System.IO.Compression;
using System.Xml.XPath;
using System.Resources;
using System.Reflection;
using System.ComponentModel;

namespace YGlobalDefinitions
{
	public delegate bool delGet_bool ();
	public delegate string delGet_string ();
	public delegate int delGet_int ();

	public delegate void CaptureEventHandler(object sender, CaptureEventArgs e);
	public delegate void VisiblityChangeEventHandler(object sender, VisibilityChangeEventArgs e);
	public delegate void ItemRemovedEventHandler (object sender, ItemRemovedEventArgs e);

	[Serializable]
	public class ConfigKey
	{
		public readonly string Key;
		public readonly object DefaultValue;

		public ConfigKey (string myKey, object myDefaultValue)
		{
			Key = myKey;
			DefaultValue = myDefaultValue;
		}
	}

	[Serializable]
	public class ConfigTipKey : ConfigKey
	{
		/// <summary>
		/// Every tip key is nested under a Tips element and defaults to true, so GetBool returns
		/// true for it until another value is stored.
		/// </summary>
		public ConfigTipKey (string myKey): base ("Tips/" + myKey, true)
		{}
	}

	[Serializable]
	public class TipPair
	{
		public readonly string Tip;
		public readonly ConfigTipKey Key;
		public TipPair (ConfigTipKey key, string text)
		{
			Tip = text;
			Key = key;
		}
	}

	public delegate bool delFlowControlOnMessage (IntPtr msg, uint dwProcessID, int MsgType);

	[Serializable]
	public struct YWinTypeData
	{
		public Type MyType;
		public uint[] DefiningNormalStyles;
	}

	public enum enumWinPlacement {Normal, Bottom, Top}

	public enum enumProbability {Probably, Possible, ProbablyNot, No};

	public enum enumButtonCheckState {UnChecked, Checked, Middle};

	public enum enumImageTextRecord {Text, TextThenImage, ImageThenText, Image};
	
	public enum enumDescriptivness {Always, OnlyIfClose, Never};

	public enum enumDistance {Close, Medium, Far};

	public enum enumHorizontalAlign {Left, Middle, Right};

	public enum enumIsBetter {No, Equal, Yes};

	public enum enumProximity {PreField, PostField};

	public enum enumProximitySeperationType {Text, Control, Other};

	public abstract class AppSettingsStore
	{
		private const string appGuid = "1060AA54-A572-4ba4-B942-D3B9CC67219A";
		private static Mutex mutex;

		// 默认值配置项
		public static readonly ConfigKey ImageTextRecordKey = new ConfigKey ("ImageTextRecord", enumImageTextRecord.ImageThenText);
		public static readonly ConfigKey ToolbarHighlightRecordKey = new ConfigKey ("ToolbarHighlightRecord", false);
		public static readonly ConfigKey HtmlImagesDirKey = new ConfigKey ("HtmlImagesDir", "Images");
		public static readonly ConfigKey PlaySpeedPercentKey = new ConfigKey ("PlaySpeedPercent", 40);
		public static readonly ConfigKey TextArgLimitCharsKey = new ConfigKey ("TextArgLimitChars", 50);
		public static readonly ConfigKey ResizeWinOnPlayKey = new ConfigKey ("ResizeWinOnPlay", true);

		// 对话框温馨提示统一使用需要提示的标记，不是实际的值，实际值都是true
		public static readonly ConfigTipKey TipRecordKey = new ConfigTipKey ("TipRecord");
		public static readonly ConfigTipKey TipStopRecordKey = new ConfigTipKey ("TipStopRecord");
		public static readonly ConfigTipKey TipMoveItemsKey = new ConfigTipKey ("TipMoveItems");
		public static readonly ConfigTipKey TipTutorialsKey = new ConfigTipKey ("TipTutorials");
		public static readonly ConfigTipKey TipExplorerOpKey = new ConfigTipKey ("TipExplorerOp");

		// 公用配置对象
		private static bool mbUpdated = true;
		private static XmlDocument doc = new XmlDocument ();

		static AppSettingsStore()
		{
			// A named mutex is shared by every process that opens the same name, so loads and
			// saves from several running instances are ordered; false means it is not taken at
			// creation.
			mutex = new Mutex (false, appGuid);

			// For proper operation of the Save methods, data should always be
			// loaded when the component is initialized.
			Load ();
		}

		#region 读配置相关的接口

		public static bool HasValue (ConfigKey key)
		{
			string text = GetValue (key.Key);
			return (text != "");
		}

		public static string GetValue (ConfigKey key)
		{
			string result = GetValue (key.Key);

			// Only string defaults are applied here; for a non-string default such as
			// PlaySpeedPercentKey's 40, an empty setting yields an empty string, so numeric, bool
			// and enum keys should be read with GetInt, GetBool or GetEnumValue.
			if (result == "" && key != null && key.DefaultValue is string)
			{
				return (string)key.DefaultValue;
			}
			else
			{
				return result;
			}
		}

		private static string GetValue (string key)
		{
			string result = "";
			if (key == null || key == "")
			{
				return result;
			}

			lock (doc)
			{
				try
				{
					// mbUpdated starts true and is set again by each save, so the first read after
					// startup or after a save reloads the file and takes in changes another
					// process may have saved.
					if (mbUpdated)
					{
						Load ();
						mbUpdated = false;
					}

					XmlNode element = GetRootNode ();
					XmlNode node = element.SelectSingleNode (key);

					if (node != null)
					{
						result = node.InnerText;
					}
				}
				catch (Exception)
				{
					// Any failure while loading or selecting, such as a key that is not a valid
					// XPath expression, reads as an empty value, so callers fall back to defaults.
					result = "";
				}
			}
			return result;
		}

		public static int GetEnumValue (ConfigKey key, Type enumType)
		{
			string text = GetValue (key.Key);

			// Enum.IsDefined matches the name case-sensitively, so a stored "imagethentext" gives
			// the default even though the later Parse would ignore case.
			if (text == "" || !Enum.IsDefined (enumType, text))
			{
				return (int)key.DefaultValue;
			}
			else
			{
				return (int)System.Enum.Parse (enumType, text, true);
			}
		}

		public static int GetInt (ConfigKey key)
		{
			string text = GetValue (key.Key);
			if (text == "")
			{
				return (int)key.DefaultValue;
			}
			else
			{
				// Only an empty setting gives the default; text that is not an integer, such as
				// "abc" or "1.5", gives 0 instead.
				try
				{
					return Convert.ToInt32 (text);
				}
				catch (Exception)
				{
					return 0;
				}
			}
		}

		public static bool GetBool (ConfigKey key)
		{
			string text = GetValue (key.Key);
			if (text == "")
			{
				return (bool)key.DefaultValue;
			}
			else
			{
				// Only the exact strings "0" and "false" mean false; Convert2ConfigStr stores "0"
				// or "1", while hand-edited text such as "False" or "no" reads as true.
				return (text != "0" && text != "false");
			}
		}

		/// <summary>
		/// Unlike WriteValue, this saves the whole document to the file straight away.
		/// </summary>
		public static void SetValue (ConfigKey key, object val)
		{
			WriteValue (key, val);
			SaveSettings ();
		}

		public static void WriteValue (ConfigKey key, Type enumType, object val)
		{
			WriteValue (key, Enum.GetName(enumType, val));
		}

		public static void WriteValue (ConfigKey key, object val)
		{
			string _key = key.Key;
			if (_key == null || _key == "")
			{
				return;
			}

			string text = Convert2ConfigStr (val);
			// An empty result is not written, so a setting cannot be cleared this way; RemoveValue
			// deletes it instead.
			if (text == null || text == "")
			{
				return;
			}

			lock (doc)
			{
				// GetValue re-enters the lock on the same thread, which Monitor allows, and may
				// reload the file before the node is looked up.
				string oldVal = GetValue (_key);
				XmlNode element = GetRootNode ();
				XmlNode node;

				if (oldVal == null || oldVal == "")
				{
					try
					{
						node = element;
						// A key such as "Tips/TipRecord" is walked one step at a time, creating
						// any missing Tips and TipRecord elements under AppSettings; an element
						// that exists with empty text is found and reused rather than duplicated.
						foreach(string s in _key.Split ('/'))
						{
							XmlNode curNode = node.SelectSingleNode (s);
							if (curNode == null)
							{
								curNode = doc.CreateElement (s);
								node.AppendChild (curNode);
							}
							node = curNode;
						}
					}
					catch (Exception)
					{
						node = element.SelectSingleNode (_key);
					}
				}
				else
				{
					node = element.SelectSingleNode (_key);
				}

				node.InnerText = text;
			}
		}

		public static void RemoveValue (string key)
		{
			lock (doc)
			{
				XmlNode element = GetRootNode ();

				XmlNode node = element.SelectSingleNode (key);
				if (node != null)
				{
					// Removed from its own parent, so a nested key such as "Tips/..." works too.
					node.ParentNode.RemoveChild (node);
					SaveSettings ();
				}
			}
		}

		public static void SaveSettings ()
		{
			lock (doc)
			{
				// After 8 seconds the save goes ahead without the mutex, which is released only when
				// it was taken.
				bool owned = mutex.WaitOne (8000,true);

				try
				{
					doc.Save (AppConstants.ConfigFilePath);
				}
				finally
				{
					if (owned)
					{
						mutex.ReleaseMutex ();
					}
				}

				// The next read reloads the document from the file.
				mbUpdated = true;
			}
		}

		private static string Convert2ConfigStr (object val)
		{
			// Bools are stored as "1" and "0", which GetBool reads back as true and false.
			if (val is bool)
			{
				if ((bool)val)
				{
					return "1";
				}
				else
				{
					return "0";
				}
			}
			else
			{
				// A null value (an enum value with no name) gives null, which WriteValue skips.
				return val == null ? null : val.ToString ();
			}
		}
		#endregion

		#region 内部逻辑操作

		// 读取配置文件，如果异常则清空配置文件
		private static void Load()
		{
			string path = AppConstants.ConfigFilePath;

			// After 8 seconds the file is read without the mutex, which is released only when taken.
			bool owned = mutex.WaitOne (8000,true);
			try
			{
				// Accessing the File is the only way of checking the XML data.
				doc.Load (path);
			}
			catch (Exception)
			{
				// A missing or unreadable file is replaced by an empty AppSettings document and
				// read again; an error in this second load is not caught.
				CreateNewDoc ();
				doc.Load (path);
			}
			finally
			{
				if (owned)
				{
					mutex.ReleaseMutex ();
				}
			}
		}

		private static XmlNode GetRootNode ()
		{
			XmlNode root = null;
			try
			{
				root = doc.SelectSingleNode ("//AppSettings");
			}
			catch (Exception)
			{
				root = null;
			}
			
			// When no AppSettings element exists anywhere, the whole document is cleared and
			// rewritten, so any other content is dropped from memory and from the file.
			if (root == null)
			{
				CreateNewDoc ();
				root = doc.SelectSingleNode ("//AppSettings");
			}

			return root;
		}

		private static void CreateNewDoc ()
		{
			doc.RemoveAll ();
			// The file gets an AppSettings doctype and an empty AppSettings root, which
			// GetRootNode then finds.
			doc.AppendChild (doc.CreateDocumentType ("AppSettings", null, null, null));
			doc.AppendChild (doc.CreateElement ("AppSettings"));
			doc.Save (AppConstants.ConfigFilePath);
		}
		#endregion

	}

	public class CaptureEventArgs : EventArgs
	{
		public Rectangle Area;
		public CaptureEventArgs (Rectangle myRect):base ()
		{
			Area = myRect;
		}
	}

	public class ItemRemovedEventArgs
	{
		public int ItemIndex;
		public ItemRemovedEventArgs()
		{
		}
	}

	public class SpecialKeysEventArgs
	{
		public Keys Key;
		public bool Handled = false;
		public SpecialKeysEventArgs (Keys MyKey)
		{
			Key = MyKey;
		}
	}

	public class VisibilityChangeEventArgs : EventArgs
	{
		public bool Visible;
		public bool Handled = false;
		public VisibilityChangeEventArgs ()
		{}
	}

	public delegate void SpecialKeysEventHandler(object sender, SpecialKeysEventArgs args);

	public enum enumSpecialImage {Record, Pause, Stop, Play};
}

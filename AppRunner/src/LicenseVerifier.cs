using System;
using System.Security.Cryptography;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Text;

using YGlobalDefinitions;

namespace AppRunner
{
	/// <summary>
	/// Uses .NET Framework's cryptographic library.
	/// </summary>
	public abstract class LicenseVerifier
	{
		// ----- Private member variables
		private const string	PUBLIC_KEY_MODULUS = "<RSAKeyValue><Modulus>szQiXoOHQHdLu4IwFDngOho3RXCdoHjJ0yg3iR17Cn9w85A4SnlS+7bJTmPY8h9P/m7ECDdK0nqOwFvdxGhH05hsoC8Cbek3C36EUhelcpFMBig/QrTkKeohoEyitHsWO0OXasffidFCMjK6oJ9A51twTyniaJj9W4ztzF8ewsk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
	
		//----- Public functions

		// ---- Create keys (just made once !, creator then not in this file)
		static public void ExportKeyFiles()
		{
			// Each call makes a new random key pair; verification only accepts codes signed by the
			// pair matching PUBLIC_KEY_MODULUS.
			RSACryptoServiceProvider rsaCryptoServiceProvider =	new RSACryptoServiceProvider();
		
			// Save the private key and public key to files.
			FileInfo fileInfo1 = new FileInfo("SerialKeyPub.xml");
			StreamWriter sw = fileInfo1.AppendText();

			// false writes the public part only; true below includes the private part.
			sw.Write(rsaCryptoServiceProvider.ToXmlString(false));
			sw.Close();
	
			FileInfo fileInfo2 = new FileInfo("SerialKeyPriv.xml");
			StreamWriter sw2 = fileInfo2.AppendText();

			sw2.Write(rsaCryptoServiceProvider.ToXmlString(true));
			sw2.Close();
		}

		// ---- Check if valid
		static public bool VerifyRegistration()
		{
			// Any failure, such as a missing file, a missing element or bad base64, counts as
			// unregistered.
			try
			{
				byte[] bID, bCode;
				//--- Open the file (+ get the ID)
				OpenFile(out bID, out bCode);
				//--- Decode the serial (+ get the ID)
				return DecodeSerial(bID, bCode);
			}
			catch(Exception)
			{
				return false;
			}
		}
		
		//----- Helper 
		static private void OpenFile(out byte[] bID, out byte[] bCode)
		{
			XmlDocument SerialDoc = new XmlDocument(); //create an xml document object
			// A null resolver stops loading of external DTDs and entities.
			SerialDoc.XmlResolver = null;
			XmlNode xID, xCode;

			//load the xml file into the xml document object
			SerialDoc.Load(Path.Combine(Application.StartupPath ,"KeyFile.xml"));
	
			// Only the first ID and Code elements are read. A missing one throws, and the caller
			// turns that into false or 0.
			xID = SerialDoc.GetElementsByTagName("ID")[0];
			bID = Convert.FromBase64String(xID.InnerXml);

			xCode = SerialDoc.GetElementsByTagName("Code")[0];
			bCode = Convert.FromBase64String(xCode.InnerXml);
			
		}

		/// <summary>
		/// True only if Code is an RSA signature with a SHA-1 hash over the ID bytes, checked
		/// against the embedded public key.
		/// </summary>
		static private bool DecodeSerial( byte[] bID, byte[] bCode)
		{
			try
			{
				bool bSucceed = false;
			
				// An empty ID or code is treated as unregistered.
				if((bID.Length	> 0) &&
					(bCode.Length > 0))
				{
					new UnicodeEncoding();

					RSACryptoServiceProvider rsaCryptoServiceProvider = new RSACryptoServiceProvider(1024); 
			
					rsaCryptoServiceProvider.FromXmlString(LicenseVerifier.PUBLIC_KEY_MODULUS);
					bSucceed = rsaCryptoServiceProvider.VerifyData(bID, new SHA1Managed(), bCode);//verify the ID according to the serial code
					rsaCryptoServiceProvider.Clear(); //release the public key
				}

				return bSucceed;
			}
			catch(Exception)
			{
				return false;
			}

		}
	
		static public int GetRegistrationId()
		{
			try
			{
				if(VerifyRegistration())
				{
					//=== Get the ID
					UnicodeEncoding ByteConverter = new UnicodeEncoding();
					string sID;
					byte[] bID, bCode;

					OpenFile(out bID, out bCode);
					// The ID is UTF-16 text of a decimal number; "42" is 4 bytes. Non-digit text
					// throws, which gives 0.
					sID = ByteConverter.GetString(bID);
					return Convert.ToInt32(sID);

				}
				// 0 means unregistered or an unreadable ID.
				return 0;
			}
			catch(Exception)
			{
				return 0;
			}
			
		}

	}
}

using System;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.IO;
using SolreVex;
using Lang;
using System.Collections;
using System.Management;
using Microsoft.Win32;


namespace SolreVex
{
	/// <summary>
	/// Zusammenfassung für VelvoTor.
	/// </summary>
	internal class VelvoTor
	{
		
		//Registry keys
		//HKEY_LOCAL_MACHINE\SOFTWARE\SolnoRel\NH PictureSort 2		00001	CurrDate 
		//HKEY_LOCAL_MACHINE\SOFTWARE\SolnoRel\NH PictureSort 2		00002	Registered	1. => 'unregistriert' encrpted with userName, 2. => state encrypted with userName 
		
		internal static string[] FileToArray(string fileName)
		{
			// Lines are read with the system ANSI code page, the same one ArrayToFile writes with,
			// so a round trip keeps the text. An empty file gives an empty array.
			ArrayList AL = new ArrayList();
			FileStream FS = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			StreamReader SR = new StreamReader(FS, System.Text.Encoding.Default, false);
			string data = SR.ReadLine();
			while (data != null)
			{
				AL.Add(data);
				data = SR.ReadLine();
			}
			SR.Close();
			
			string[] returnBuffer = new string[AL.Count];
			AL.CopyTo(returnBuffer);
			return returnBuffer;
		}
		
		
		internal static void ArrayToFile(string[] content, string fileName)
		{
			// FileMode.Create truncates an existing file, so the whole content is replaced.
			FileStream FS = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			StreamWriter SW = new StreamWriter(FS, System.Text.Encoding.Default);
			
			foreach(string a in content)
			{
				SW.WriteLine(a);
			}

			SW.Close();
		}
		
		internal static int ReadReg()
		{
			int mnRet=0;
			string strRetData=null;
			string strKey = "PLACEHOLDER_KEY";
			string strKey2 = "PLACEHOLDER_KEY2";
			
			// CleanReg runs first, so the key holds either no values or three. Any other count is
			// deleted and counts as a first run.
			CleanReg();
						
			string regKey = "Software\\SolnoRel\\NH PictureSort 2";
			// 00001 holds the first-run date encrypted with strKey. If it is absent, the registry
			// is created and the trial starts at state 0.
			strRetData = ReadRegistry(regKey, "00001");
			if (strRetData == null)
			{
				//init registry
				CreateRegistry(regKey, strKey, strKey2, CheckRegisteredV1());
				mnRet = 0;
			}
			else
			{
				string strCompRet = RetrieveData(strRetData, strKey);
				mnRet = CheckTrial(strCompRet);
			}
			return mnRet;
		}
		
		private static void CleanReg()
		{
			Language mLang = new Language();			
			string regKey;
			
			regKey = "Software\\SolnoRel\\NH PictureSort 2";
			switch (RegValueCount(regKey)) 
			{
				case 0: 
				{
					break;
				}
				case 3: 
				{
					break;
				}
				default: 
				{
					//delete registry and let app create a new one
					if (RegDeleteSubKey(regKey))
					{
						MessageBox.Show(mLang["msgRegCorrupt"], mLang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					}
					break;
				}
			}
			//old format
			regKey = "Software\\SolnoRel\\NH PictureSort";
			switch (RegValueCount(regKey)) 
			{
				case 0: 
				{
					break;
				}
				case 3: 
				{
					break;
				}
				default: 
				{
					//delete registry and let app create a new one
					if (RegDeleteSubKey(regKey))
					{
						MessageBox.Show(mLang["msgRegCorrupt"], mLang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						}
					break;
				}
			}
		}
		
		private static int CheckTrial(string strFirstDate)
		{
			//Return int state:
			//	0 = still trial
			//  1 = trial finished
			//	2 = fucked up trial
			Language mLang = new Language();
			int mRet = 0;
			int nDays;
			DateTime firstDT = DateTime.Now;
			DateTime nowDT = DateTime.Now;		
			string regKey = "Software\\SolnoRel\\NH PictureSort 2";

			// 00002 is decrypted with the text stored in 00003. Every writer of 00002 must store
			// its key in 00003, and a missing value here throws.
			string strReg = ReadRegistry(regKey, "00002");
			string strAuthor= ReadRegistry(regKey, "00003");
			string strReturn;
			strReturn = RetrieveData(strReg,strAuthor);

			// This is reset first, so any value other than "registriert" leaves the program
			// unregistered.
			GlobalOptions.REGISTERED = false;
            if (strReturn == "registriert")
            {
                GlobalOptions.REGISTERED = true;              
            }
            else if (strReturn == "unregistriert")
            {
                // The date was written with DateTime.ToString() under the current culture and is
                // parsed back the same way.
                firstDT = Convert.ToDateTime(strFirstDate);
                // Only dates are compared. First run on day 1 at 23:00 and now on day 31 at 01:00
                // gives 30 days, so the trial is finished.
                nDays = nowDT.Date.Subtract(firstDT.Date).Days;
                // A first-run date in the future is treated as tampering, and this is checked
                // before the 30-day limit.
                if (firstDT > nowDT)
                {
                    mRet = 2;
                }
                else if (nDays >= 30)
                {
                    mRet = 1;
                }
            }
            else
            {
                MessageBox.Show(mLang["msgRegError"], mLang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                mRet = 2;
            }
            return mRet;			
		}
		
		private static string CheckRegisteredV1()
		{
			string returnData = "unregistriert";
			string regKey = "Software\\SolnoRel\\NH PictureSort";
			string strCountState = ReadRegistry(regKey, "00002");
			if (strCountState != null)
			{
				string strKey2 = "PLACEHOLDER_KEY2";
				string strReadData = RetrieveData(strCountState, strKey2);
				if (strReadData == null)
				{
					returnData = "unregistriert";
				}
				else if (strReadData == "unregistriert")
				{
					returnData = "unregistriert";
				}
				else
				{
					returnData = "registriert";
					GlobalOptions.REGISTERED = true;
				}
			}
  			return returnData;
		}
		
		private static void CreateRegistry(string regKey, string key, string key2, string registered)
		{
			Language mLang = new Language();
			string strSave;
			DateTime dt = System.DateTime.Now;
			string strDT = dt.ToString();
			strSave = EncryptData(strDT,key);
			// The writes run in order 00001, 00002, 00003, and any failed write skips the ones
			// after it.
			if (WriteRegistry(regKey, "00001", strSave))
			{
				// An old-format 00003 is reused as the key, so 00002 is encrypted with the same
				// text that 00003 will hold.
				string strSyncTest = ReadRegistry("Software\\SolnoRel\\NH PictureSort", "00003");
				if (strSyncTest != null)
				{
					key2 = strSyncTest;
				}
				strSave = EncryptData(registered, key2);
				if (WriteRegistry(regKey, "00002", strSave))
				{
					if (!WriteRegistry(regKey, "00003", key2))
					{
						MessageBox.Show(mLang["msgRegWriteError"], mLang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					}
				}
				else
				{
					MessageBox.Show(mLang["msgRegWriteError"], mLang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				}    
			}
			else
			{
				MessageBox.Show(mLang["msgRegWriteError"], mLang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
		}
		
		/// <summary>
		/// This reverses EncryptData. 'ä' is turned back into NUL, then the XOR restores the
		/// character. The key needs at least two characters, and characters above 255 make ToByte
		/// throw.
		/// </summary>
		private static string RetrieveData(string regEntry, string key)
		{
			string entryString = "";
			
			for (int i = 0; i < regEntry.Length; i++)
			{
				string tempString = regEntry.Substring(i, 1);
				if (tempString == "ä")
				{
					tempString = "\0";
				}
				char toEncode = tempString.ToCharArray()[0];
				byte toEncodeVal = System.Convert.ToByte(toEncode);
				
				int step = i / key.Length;
				step = i - (key.Length * step);
				char keyLet = key.Substring(1, 1).ToCharArray()[0];
				byte keyVal = System.Convert.ToByte(keyLet);
				
				char newLet = System.Convert.ToChar(toEncodeVal ^ keyVal);
				entryString = entryString + newLet;
			}
			
			return entryString;
		}
		
		private static string EncryptData(string regEntry, string key)
		{
			string entryString = "";
			
			for (int i = 0; i < regEntry.Length; i++)
			{
				char toEncode = regEntry.Substring(i, 1).ToCharArray()[0];
				byte toEncodeVal = System.Convert.ToByte(toEncode);
				
				int step = i / key.Length;
				step = i - (key.Length * step);
				char keyLet = key.Substring(1, 1).ToCharArray()[0];
				byte keyVal = System.Convert.ToByte(keyLet);
				
				char newLet = System.Convert.ToChar(toEncodeVal ^ keyVal);
				string strTemp = newLet.ToString();
				// A NUL result is stored as 'ä', which RetrieveData maps back.
				if (strTemp == "\0")
				{
					strTemp = "ä"; 
				}
				entryString += strTemp;
			}
			return entryString;
		}
		
		private static string ReadRegistry(string regKey, string keyName) 
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey(regKey);
			if (key == null) 
			{
				return null;
			}
			try 
			{
				// Value names are upper-cased. A non-string value fails the cast and gives null.
				return (string) key.GetValue(keyName.ToUpper());
			}
			catch (Exception ) 
			{
				return null;
			}
		}
		private static bool WriteRegistry(string regKey, string keyName, string entry) 
		{
			try 
			{
				// Any exception, such as missing write rights on HKLM, gives false.
				RegistryKey key = Registry.LocalMachine.CreateSubKey(regKey);
				key.SetValue(keyName.ToUpper(), entry);
				return true;
			}
			catch (Exception ) 
			{
				return false;
			}
		}
		private static int RegValueCount(string regKey)
		{
			int retVal;
			try 
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(regKey);
				if (key == null) 
				{
					retVal = 0;
				}
				else
				{
					retVal = key.ValueCount;
				}
			}
			catch 
			{
				retVal =0;
			}
			return retVal;
		}
		
		private static bool RegDeleteSubKey(string regKey)
		{
			try 
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(regKey);
				if (key != null) 
				{
					Registry.LocalMachine.DeleteSubKeyTree(regKey);
				}
				// A key that is already absent also counts as deleted.
				return true;
			}
			catch 
			{
				return false;
			}
		}
		
		internal static bool IsKeyOK(string key, string owner, string appChar)
		{
			
			
			int intOffset;
			string strKeyCodes = "0123456789ABCDEFGHJKLMNPQRTUVWXY";
			Language mLang = new Language();
			bool blReturn = false;
			
			System.Security.Cryptography.MD5CryptoServiceProvider x;
			x = new System.Security.Cryptography.MD5CryptoServiceProvider();
			// The owner is upper-cased only for the hash. It is stored and used as the encryption
			// key exactly as typed.
			string owner2 = owner.ToUpper() + appChar;
			byte[] bs = System.Text.Encoding.ASCII.GetBytes(owner2);
			
			bs = x.ComputeHash(bs);
			string s2 = BitConverter.ToString(bs);
			s2 = s2.Replace("-","");
			string strTransKey = "";
			for (int i = 1; i <= 16; i++)
			{
				// Each of the 16 hash bytes picks a symbol by value mod 32. For example, 0x4F is
				// 79, 79 % 32 = 15, which gives 'F'. The 32-symbol alphabet has no I, O, S or Z.
				intOffset = (Convert.ToInt32(s2.Substring((i * 2) - 2, 2), 16) % 32);
				strTransKey += strKeyCodes.Substring(intOffset, 1);
			}
			// The comparison is exact and case-sensitive against the 16 derived symbols.
			if (key == strTransKey)
			{
				string strKey = "Software\\SolnoRel\\NH PictureSort 2";
				string strSaveRegistered = SolreVex.VelvoTor.EncryptData("registriert", owner);
				if (SolreVex.VelvoTor.WriteRegistry(strKey, "00002", strSaveRegistered))
				{
					if (SolreVex.VelvoTor.WriteRegistry(strKey, "00003", owner))
					{
						GlobalOptions.REGISTERED =true;
						blReturn = true;
					}
					else
					{
						MessageBox.Show(mLang["msgRegWriteError"], mLang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					}
				}
				else
				{
					MessageBox.Show(mLang["msgRegWriteError"], mLang["msgAchtung"], MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				}
			}
			
			return blReturn;
		}
		
		internal static string GetFileName(string stringPath)
		{
			string[] str;
			
			// Only backslashes split the path. "C:\a\b.jpg" gives "b.jpg", and a trailing
			// backslash gives "".
			str = stringPath.Split(@"\".ToCharArray());
			int i = str.Length;
			return str[i-1];
		}
		
		internal static string GetFileExtension(string fileName)
		{
			string[] str;
			
			// The last dot wins: "a.tar.gz" gives "gz".
			str = fileName.Split(".".ToCharArray());
			int i = str.Length;
			// A name without a dot has no extension.
			return i > 1 ? str[i-1] : "";
		}
	}
}

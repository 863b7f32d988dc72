/*
 * Trial and activation checks tied to the machine's hardware. A fingerprint built from WMI
 * properties is hashed into two keys: an internal key that encrypts the install date, and an
 * installation key that encrypts the stored activation key. Both ciphertexts sit at fixed offsets
 * in a random-padded file named CodeCounter.dll beside the executable. IsActivated creates that
 * file on first use, then compares the stored key with a hash of the installation key. IsOverDue
 * decrypts the stored date and reports whether five days have passed. Two static fields cache what
 * was read from the file.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Management;

namespace CodeCounter.Core.Utility
{
	public sealed class AuthorizeHelper
	{
        /// <summary>
        /// Decrypted activation key. Null means it has not been read yet or was rejected, and
        /// either case makes GetActivationKey reread the file.
        /// </summary>
        private static string ACTIVATION_KEY = null;
		/// <summary>
		/// Encrypted install-date bytes as read from the file, decrypted again on each GetBirthday
		/// call.
		/// </summary>
		private static byte[] BIRTHDAY = null;

		#region Private Util Methods

		/// <summary>
		/// Concatenates disk model, board serial and processor ID. A property that WMI cannot
		/// supply adds an empty string.
		/// </summary>
		private static string GetSystemInformation()
		{
			string[] className = {"Win32_DiskDrive","Win32_BaseBoard","Win32_Processor"};
			string[] propertyName = {"Model","SerialNumber","ProcessorId"};
			return SystemInformation.GetInformation(className, propertyName);
		}	


		private AuthorizeHelper()
		{
		}

		#region Date Helper Methods

		public static byte[] CreateBirthday()
		{
			// The date is stored as yyyy-MM-dd text in the default encoding and encrypted with the
			// fingerprint-derived internal key, so decrypting it needs the same hardware values.
			byte[] buffer = System.Text.Encoding.Default.GetBytes(DateTime.Today.ToString("yyyy-MM-dd"));
			return CryptoService.Encrypte(buffer, GetInternalKey());
		}


		private static string GetBirthday()
		{
			// Reads the file only while nothing is cached; later calls reuse the cached bytes.
			if ( BIRTHDAY==null ) ReadSecurityFile();
			return System.Text.Encoding.Default.GetString(CryptoService.Decrypte(BIRTHDAY, GetInternalKey()));
		}

		public static bool IsOverDue()
		{
			// A stored date five days before today counts as overdue; four days before does not.
			if (DateTime.Parse(GetBirthday()).AddDays(5)<=DateTime.Today ) return true;
			else return false;
		}

		#endregion

		#region ActivationKey Helper Methods

		public static bool IsActivated()
		{
			// A first run writes the file with today's date and a zero activation length, which
			// starts the trial in the not-activated state.
			if ( !ExistSecurityFile() ) CreateSecurityFile();

			// The expected key is a 16-character hash of the installation key, compared as a
			// string with the decrypted stored key. A null stored key compares false.
			bool result = HashGenerator.GetHashCode(GetInstallationKey(), 16).Equals(GetActivationKey());
            // Clearing the cache makes the next call reread the file, so a key written by
            // UpdateActivationKey in between is seen.
            if (!result) ACTIVATION_KEY = null;
			return result;
		}


		public static string GetInstallationKey()
		{
			// MD5-based hash of the fingerprint. It encrypts the stored activation key and is the
			// input the expected activation key is hashed from.
			return HashGenerator.GetHashCode2(GetSystemInformation(),16);
		}

		private static string GetInternalKey()
		{
			// SHA-384-based hash of the same fingerprint, used as the key for the date ciphertext.
			return HashGenerator.GetHashCode(GetSystemInformation(),16);
		}

		#endregion

		#region Security File Helper Methods

		/*
		 * Sec File Length: 61482 (60K)
		 * Position 0: Birthday key length, 1 byte
		 * Position 2: Activation key length, 1 byte
		 * Position 614: Birthday key
		 * 
		 * Position 1981 to End: Activation key
		 */


		private static string GetSecurityFilePath()
		{
			return Path.Combine(Application.StartupPath, "CodeCounter.dll");
		}

		private static bool ExistSecurityFile()
		{
			return File.Exists(GetSecurityFilePath());
		}

		private static void ReadSecurityFile()
		{
			using (System.IO.FileStream fs = new FileStream(GetSecurityFilePath(),FileMode.OpenOrCreate))
			{
				// Byte 0 holds the date ciphertext length and byte 2 the activation ciphertext
				// length, so each length is limited to 0–255.
				fs.Seek(0, System.IO.SeekOrigin.Begin);
				int birthdayLen = fs.ReadByte();

				fs.Seek(2, System.IO.SeekOrigin.Begin);
				int activationLen=fs.ReadByte();
            
				// The date ciphertext starts at offset 614. A short read leaves BIRTHDAY null and
				// skips the activation key.
				fs.Seek(614,SeekOrigin.Begin);
				BIRTHDAY = new byte[birthdayLen];
				if ( fs.Read(BIRTHDAY, 0, birthdayLen)!=birthdayLen )
				{
					BIRTHDAY = null;
					return;
				}

				// Zero length, as CreateSecurityFile writes at byte 2, means no key was stored, so
				// ACTIVATION_KEY keeps its previous value.
				if ( activationLen>0 )
				{
				    fs.Seek(1981, System.IO.SeekOrigin.Begin);
					byte[] sysCode = new byte[activationLen];
					if ( fs.Read(sysCode, 0, activationLen)!=activationLen )
					{
						ACTIVATION_KEY = null;
						return;
					}
					else
					{
						// Decrypted with the installation key and decoded as UTF-16, mirroring
						// UpdateActivationKey.
						byte[] buffer = CryptoService.Decrypte(sysCode, GetInstallationKey());
						ACTIVATION_KEY = System.Text.Encoding.Unicode.GetString(buffer, 0, buffer.Length);
					}
				}
			}
		}

		private static void CreateSecurityFile()
		{
			using ( System.IO.FileStream fs = new FileStream(GetSecurityFilePath(), FileMode.OpenOrCreate) )
			{
				//生成空白文件
				byte[] emptyContent = new byte[61482];
				// The seed is the current millisecond (0–999). Every byte is random except byte 2,
				// which is zeroed so ReadSecurityFile finds no activation key.
				System.Random r = new System.Random(DateTime.Now.Millisecond);
				for ( int i=0; i<emptyContent.Length;i++)
				{
					if ( i==2) emptyContent[i] = (byte)0;
					else emptyContent[i] = (byte)r.Next(256);
				}

				fs.Write(emptyContent,0,emptyContent.Length);

				//生成Birthday
				byte[] buffer = CreateBirthday();
				fs.Seek(0, SeekOrigin.Begin);
				// The length goes to byte 0 and the ciphertext to offset 614, overwriting part of
				// the random padding.
				fs.WriteByte((byte)buffer.Length);

				fs.Seek(614, SeekOrigin.Begin);
				fs.Write(buffer, 0, buffer.Length);
				fs.Flush();
			}

		}

		public static void UpdateActivationKey(string key)
		{
			using ( System.IO.FileStream fs = new FileStream(GetSecurityFilePath(), FileMode.OpenOrCreate) )
			{
				// The key is UTF-16 encoded and encrypted with the installation key. Its length
				// goes to byte 2 and its bytes to offset 1981, the layout ReadSecurityFile reads
				// back.
				byte[] buffer = System.Text.Encoding.Unicode.GetBytes(key);
				byte[] code= CryptoService.Encrypte(buffer, GetInstallationKey());

				fs.Seek(2, System.IO.SeekOrigin.Begin);
				fs.WriteByte((byte)code.Length);

				fs.Seek(1981, System.IO.SeekOrigin.Begin);
				fs.Write(code, 0, code.Length);
				fs.Flush();
			}
		}


		private static string GetActivationKey()
		{
			if ( ACTIVATION_KEY==null) ReadSecurityFile();
			return ACTIVATION_KEY;
		}

		#endregion

		#endregion

		#region SystemInfomation class

		private class SystemInformation
		{
			/// <summary>
			/// Returns the property of the first object the query yields. It returns an empty
			/// string when there is none or anything throws, including a null property value.
			/// </summary>
			private static string GetOneInfo(string className, string propertyName)
			{
				try
				{
					ManagementObjectSearcher mo = new ManagementObjectSearcher("select * from "+className);
					foreach(ManagementBaseObject moo in mo.Get())
					{
						return moo[propertyName].ToString();
					}
					return "";
				}
				catch
				{
					return "";
				}
			}

			public static string GetInformation(string[] classNames, string[] propNames)
			{
				// Class names and property names are paired by index.
				if ( classNames.Length != propNames.Length )
					throw new ArgumentException("The Device Name count must be equal to param count");

				StringBuilder sb = new StringBuilder();
				for ( int i=0;i<classNames.Length;i++)
					sb.Append(GetOneInfo(classNames[i],propNames[i]));
				
				return sb.ToString();
			}
		}

		#endregion		


		#region CryptoService class

		internal class CryptoService
		{
			private static ICryptoTransform CreateTransform(string key, bool isEncryptor)
			{
				TripleDES tc = new TripleDESCryptoServiceProvider();
				// Key and IV both derive from the same string: the 16-byte MD5 is stretched to 24
				// bytes by repetition, and the 48-byte SHA-384 is folded to 24 by XOR.
				byte[] keyArr = HashGenerator.GetTruncCode(HashGenerator.GetMD5Code(key), 24);
				byte[] ivArr = HashGenerator.GetTruncCode(HashGenerator.GetSHA384Code(key),24);
				
				if ( isEncryptor ) return tc.CreateEncryptor(keyArr, ivArr);
				else return tc.CreateDecryptor(keyArr, ivArr);
			}	

			
			public static byte[] Encrypte(byte[] inputBuffer, string key)
			{
				ICryptoTransform ic = CreateTransform(key, true);
				return ic.TransformFinalBlock(inputBuffer,0,inputBuffer.Length);
			}

			public static byte[] Decrypte(byte[] inputBuffer, string key)
			{
				ICryptoTransform ic = CreateTransform(key, false);
				return ic.TransformFinalBlock(inputBuffer,0,inputBuffer.Length);
			}

			public static string Encrypte(string originString, string key)
			{
				ICryptoTransform ic = CreateTransform(key, true);

				byte[] inBuffer = System.Text.Encoding.Default.GetBytes(originString);
				byte[] outBuffer = ic.TransformFinalBlock(inBuffer,0,inBuffer.Length);
				// Ciphertext bytes are reinterpreted as UTF-16 text; the string Decrypte reverses
				// this with Unicode.GetBytes before decrypting.
				return System.Text.Encoding.Unicode.GetString(outBuffer);
			}

			public static string Decrypte(string originString, string key)
			{
				ICryptoTransform ic = CreateTransform(key, false);

				byte[] inBuffer = System.Text.Encoding.Unicode.GetBytes(originString);
				byte[] outBuffer = ic.TransformFinalBlock(inBuffer,0,inBuffer.Length);
				return System.Text.Encoding.Default.GetString(outBuffer);
			}
		}

		#endregion

		#region Hash Code Utility
		internal class HashGenerator
		{
			#region Hash Code Utility

			internal static byte[] GetSHA384Code(string originString)
			{
				byte[] key = System.Text.Encoding.Default.GetBytes(originString);
				SHA384 sha384 = new SHA384Managed();
				return sha384.ComputeHash(key);
			}	

			internal static byte[] GetMD5Code(string originString)
			{
				byte[] key = System.Text.Encoding.Default.GetBytes(originString);
				MD5 md5 = new MD5CryptoServiceProvider();
				return md5.ComputeHash(key);
			}	
			
			/// <summary>
			/// Resizes to exactly length bytes. Longer input is XOR-folded with byte i going to
			/// slot i % length, equal input is copied, and shorter input repeats. For example,
			/// SHA-384's 48 bytes folded to 16 give each slot the XOR of three bytes, and MD5's 16
			/// bytes stretched to 24 fill slots 16–23 with bytes 0–7.
			/// </summary>
			internal static byte[] GetTruncCode(byte[] data, int length)
			{
				byte[] myArry = new byte[length];

				if ( data.Length>length)
				{
					for ( int i=0;i<data.Length;i++)
					{
						myArry[i%length] = (byte)(myArry[i%length]^data[i]);
					}
				}
				else if ( data.Length==length)
					Array.Copy(data, myArry, length);
				else
				{
					for ( int i=0;i<length;i++)
					{
						myArry[i] = data[i%data.Length];
					}
				}

				return myArry;
			}

			private static readonly char[] BASE_CHARS = new char[]{'A', 'E', 'I', 'P', 'Q', 'Y', 'U', 'J', 'F', 'G', 'H', 'L', 'D', 'W', '3', '9', '5', '4', '2', '7', '6', '8'};

			internal static string GetBaseString(byte[] data)
			{
				int charLength = BASE_CHARS.Length;
				StringBuilder sb = new StringBuilder();
				for ( int i=0;i<data.Length;i++)
				{
					// Each byte picks one of the 22 characters by remainder, so output length
					// equals input length; byte 200 gives index 200 % 22 = 2.
					sb.Append(BASE_CHARS[data[i]%charLength]);
				}

				return sb.ToString();
			}

			#endregion

			#region Hash Code Key generator

			public static string GetHashCode(string originString, int hashLength)
			{
				// Produces hashLength characters: SHA-384 folded to hashLength bytes, then one
				// character per byte.
				return GetBaseString(GetTruncCode(GetSHA384Code(originString),hashLength));
			}

			public static string GetHashCode2(string originString, int hashLength)
			{
				// Same shape as GetHashCode but starts from MD5, so the same input yields a
				// different string.
				return GetBaseString(GetTruncCode(GetMD5Code(originString),hashLength));
			}

			#endregion
		}
		#endregion		


	}
}

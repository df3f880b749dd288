/*
 * String encryption and hashing helpers that work on text. DES and Triple DES output is Base64, so
 * the matching decrypt call takes that Base64 string and the same key; the DES pair also shares a
 * fixed eight-byte IV. Failures inside the try blocks are logged and turned into null, while the
 * other helpers let exceptions propagate.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Zalretec{
	/// <summary>
	/// 加密工具
	/// </summary>
	public class EncryptTool {
		/// <summary>
		/// Des加密
		/// </summary>
		/// <param name="inputString">Input string.</param>
		/// <param name="encryptKey">Encrypt key.</param>
		public static string DesEncrypt(string inputString, string encryptKey) 
		{
			byte[] key = null;
			byte[] IV = {0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF};		
			try
			{
				// Only the first 8 characters of the key are used, so keys that share that prefix
				// are equivalent; a key shorter than 8 characters throws, and the method returns
				// null.
				key= Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
				DESCryptoServiceProvider dsp = new DESCryptoServiceProvider();				
				
				byte[] inputByteArray = Encoding.UTF8.GetBytes(inputString);
				MemoryStream ms = new MemoryStream();
				CryptoStream cs = new CryptoStream(ms, 
					dsp.CreateEncryptor(key, IV), 
					CryptoStreamMode.Write);
				cs.Write(inputByteArray, 0, inputByteArray.Length);
				// FlushFinalBlock writes the padded last block before the stream contents are
				// read.
				cs.FlushFinalBlock();
				return Convert.ToBase64String(ms.ToArray());
			} 
			catch (Exception ex)
			{
				UnityEngine.Debug.Log("[ZALRETEC] Error On DesEncrypt : " + ex.ToString());
				return null;
			}			
		}
		
		/// <summary>
		/// Des解密
		/// </summary>
		/// <param name="inputString">Input string.</param>
		/// <param name="decryptKey">Decrypt key.</param>
		public static string DesDecrypt(string inputString, string decryptKey) 
		{	
			byte[] key = null;
			byte[] IV = {0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF};
			byte[] inputByteArray = new byte[inputString.Length];
			
			try 
			{
				key = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
				DESCryptoServiceProvider dsp = new DESCryptoServiceProvider();
				// Input must be the Base64 text from DesEncrypt; invalid Base64 or a failed
				// decrypt yields null.
				inputByteArray = Convert.FromBase64String(inputString);
				MemoryStream ms = new MemoryStream();
				CryptoStream cs = new CryptoStream(ms, 
					dsp.CreateDecryptor(key, IV), 
					CryptoStreamMode.Write);
				cs.Write(inputByteArray, 0, inputByteArray.Length);
				cs.FlushFinalBlock();
				System.Text.Encoding encoding = new System.Text.UTF8Encoding();
				return encoding.GetString(ms.ToArray());
			} 
			catch(Exception ex) 
			{
				UnityEngine.Debug.Log ("[ZALRETEC] Error On DesDecrypt : " + ex.ToString());
				return null;
			}
		}
		
		/// <summary>
		/// MD5加密
		/// </summary>
		/// <param name="strToEncrypt">String to encrypt.</param>
		public static string Md5Sum(string strToEncrypt) 
		{
			System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
			byte[] bytes = ue.GetBytes(strToEncrypt);
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] hashBytes = md5.ComputeHash(bytes);
			string hashString = "";
			for (int i=0; i<hashBytes.Length; i++)
			{
				// Each byte becomes two lowercase hex digits (for example, 10 gives "0a"), so 16
				// hash bytes give 32 characters.
				hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
			}
			return hashString.PadLeft(32, '0');
		}
		
		/// <summary>
		/// MD5加密(多根字串)
		/// </summary>
		/// <returns>The md5 sum.</returns>
		/// <param name="list">List.</param>
		public static string Md5Sum(params object[] list)
		{
			StringBuilder sb = new StringBuilder();
			foreach(object data in list)
			{
				// Values are joined by ToString with no separator, so ("ab", "c") and ("a", "bc")
				// hash the same; a null item throws.
				sb.Append(data.ToString());
			}

			return Md5Sum(sb.ToString());
		}
		
		/// <summary>
		/// Base64加密
		/// </summary>
		/// <param name="inputString">Input string.</param>
		public static string Base64Encrypt(string inputString, int encoding = 0){
			byte[] arr;
			// An encoding of 0 means UTF-8; any other value is a code page number passed to
			// Encoding.GetEncoding, and Base64Decrypt must be given the same one.
			if(encoding == 0)
				arr = System.Text.Encoding.UTF8.GetBytes(inputString);
			else
				arr = System.Text.Encoding.GetEncoding(encoding).GetBytes(inputString);
			
			string result = Convert.ToBase64String(arr);
			return result;
		}
		
		/// <summary>
		/// Base64解密
		/// </summary>
		/// <param name="encodeString">Encode string.</param>
		public static string Base64Decrypt(string encodeString, int encoding = 0){
			byte[] arr = Convert.FromBase64String(encodeString);
			
			string result;
			if(encoding == 0)
				result = System.Text.Encoding.UTF8.GetString(arr);
			else
				result = System.Text.Encoding.GetEncoding(encoding).GetString(arr);
			
			return result;
		}

		public static string DES3Encrypt(string data, string key)
		{
			var des = new TripleDESCryptoServiceProvider();			
			// The key's ASCII bytes must form a valid Triple DES key length (16 or 24 bytes), or
			// setting Key throws.
			des.Key = System.Text.Encoding.ASCII.GetBytes(key);
			des.Mode = CipherMode.ECB;
			var desencrypt = des.CreateEncryptor();
			// ASCII encoding turns non-ASCII characters into '?', so such text does not
			// round-trip.
			var buffer = System.Text.Encoding.ASCII.GetBytes(data);

			return Convert.ToBase64String(desencrypt.TransformFinalBlock(buffer, 0, buffer.Length) );	
		}

		public static string DES3Decrypt(string data, string key)
		{
			var des = new TripleDESCryptoServiceProvider();			
			des.Key = System.Text.Encoding.ASCII.GetBytes(key);
			des.Mode = CipherMode.ECB;
			// PKCS7 matches the default padding used by DES3Encrypt.
			des.Padding = PaddingMode.PKCS7; 
			var desencrypt = des.CreateDecryptor();
			string result = string.Empty;
			try{
				var buffer = Convert.FromBase64String(data);
				result = System.Text.Encoding.ASCII.GetString(desencrypt.TransformFinalBlock(buffer, 0, buffer.Length) );
			}catch(System.Exception ex){
				UnityEngine.Debug.Log ("[ZALRETEC] Error On DES3Decrypt : " + ex.ToString());
				return null;
			}

			return result;			
		}
	}
}

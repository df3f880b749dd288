/*
 * Reads a UTF-8 text file into one string, joining its lines with no separator, so line breaks are
 * dropped.
 */
using System;
using System.IO;
using System.Text;

namespace Zalretec{
	/// <summary>
	/// 檔案管理工具
	/// </summary>
	public class FileReader{
		/// <summary>
		/// 丟入指定檔案路徑，並回傳字串內容
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="fileName">File name.</param>
		/// <param name="text">Text.</param>
		public static bool ReadTxt(string fileName, out string text)
		{
			StringBuilder sb = new StringBuilder();
			try {
				string line;
				using (StreamReader sr = new StreamReader(fileName, Encoding.UTF8))
				{
					do {
						line = sr.ReadLine();
						if(line != null)
							sb.Append(line);
					}while(line != null);
					sr.Close();

					text = sb.ToString();
					return true;
				}
			}
			catch (Exception e) 
			{
				// On failure the message goes to the console, text holds whatever lines were read
				// before it, and false is returned.
				Console.WriteLine("{0}\n", e.Message);
				text = sb.ToString();
				return false;
			}
		}
	}
}

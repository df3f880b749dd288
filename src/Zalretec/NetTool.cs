/*
 * Connectivity checks count a host as reachable when a stream to a URL can be opened, and a parser
 * extracts the HTTP status code from a WWW response. The callback overloads run synchronously and
 * report through the callback before returning. Only the URL-list overload uses the client with a
 * 3-second request timeout; the others keep the WebClient default.
 */
using System;
using UnityEngine;
using System.Net;
using System.Net.Sockets;


namespace Zalretec
{
	/// <summary>
	/// Plain holder for a version string, a name and a URL.
	/// </summary>
	public class updateInfo {
		public string version;
		public string name;
		public string url;				
	}

	/// <summary>
	/// 網路測試工具
	/// </summary>
	public class NetTool
	{		
		private class MyWebClient: WebClient
		{
			protected  override WebRequest GetWebRequest( Uri uri )
			{	
				WebRequest webRequest  =  base.GetWebRequest( uri );
				// The timeout is in milliseconds and applies to each request this client creates.
				webRequest. Timeout  =  3000;//3秒超时
				return  webRequest;
			}
		}

		/// <summary>
		/// 判斷是否連上網路(BaiDu塞網址用Wifi電信的天才會給錯)
		/// </summary>
		/// <returns><c>true</c>, if for internet connection was checked, <c>false</c> otherwise.</returns>
		public static bool CheckForInternetConnection()
		{
			try
			{
				using (WebClient client = new WebClient())
				{
					// Any exception, whether from name lookup, a timeout or an HTTP error, is
					// treated as offline.
					using ( client.OpenRead("http://www.baidu.com") )
					{
						return true;
					}
				}
			}
			catch
			{
				return false;
			}
		}

		public delegate void CheckForInternetConnectionDelegate(bool isOnline);
		public static void CheckForInternetConnection(CheckForInternetConnectionDelegate callback)
		{
			try
			{
				using (WebClient client = new WebClient())
				{
					using ( client.OpenRead("http://www.baidu.com") )
					{
						Debug.Log ("Check Internet Connection With http://www.baidu.com Result :: True! ");
						callback(true);
					}
				}
			}
			catch
			{
				Debug.Log ("Check Internet Connection With http://www.baidu.com Result :: False! ");
				callback(false);
			}
		}

		/// <summary>
		/// Same check as above, but against a caller-chosen URL.
		/// </summary>
		public static void CheckForInternetConnection(string url, CheckForInternetConnectionDelegate callback)
		{
			try
			{
				using(WebClient client = new WebClient())
				{
					using ( client.OpenRead(url) )
					{
						Debug.Log ("Check Internet Connection With " + url + " Result :: True! ");
						callback(true);
					}
				}
			}
			catch
			{
				Debug.Log ("Check Internet Connection With " + url + " Result :: False! ");
				callback(false);
			}
		}

		public static void CheckForInternetConnection(string[] urlList, CheckForInternetConnectionDelegate callback)
		{
			if(urlList.Length == 0)
			{
				callback(false);
				return;
			}

			// URLs are tried in order. The first one that opens reports true and ends the loop by
			// setting i to Length, and false is reported only after the last one fails; an empty
			// list reports false at once.
			for(int i=0; i<urlList.Length; )
			{
				try
				{
					using(MyWebClient client = new MyWebClient())
					{
						using ( client.OpenRead(urlList[i]) )
						{
							Debug.Log ("Check Internet Connection With " + urlList[i] + " Result :: True! ");
							callback(true);
							i = urlList.Length;
						}
					}
				}
				catch
				{
					Debug.Log ("Check Internet Connection With " + urlList[i] + " Result :: False! ");
					i++;
					if(i == urlList.Length)
						callback(false);
				}
			}
		}

		public static int GetWWWStatusCode(WWW www)
		{
			int ret = 0;
			if (www.responseHeaders == null)
			{
				Debug.LogError ("no response headers.");
			}
			else
			{
				if (!www.responseHeaders. ContainsKey( "STATUS" ))
				{
					Debug.LogError ("response headers has no STATUS.");
				}
				else
				{
					// For example, "HTTP/1.1 404 Not Found" gives 404. Missing headers or a
					// missing STATUS entry log an error and return 0.
					ret = parseResponseCode (www.responseHeaders["STATUS"]);
				}
			}
			return ret;
		}
		
		private static int parseResponseCode(string statusLine)
		{
			int ret = 0;
			
			string[] components = statusLine.Split(' ');

			// A status line with fewer than three space-separated parts, such as one without a
			// reason phrase, is rejected and yields 0.
			if (components.Length < 3)
			{
				Debug.LogError ("invalid response status: " + statusLine);
			}
			else
			{
				if(! int.TryParse (components[1], out ret))
				{
					Debug.LogError ("invalid response code: "+ components[1]);
				}
			}
			return ret;	
		}
	}
}

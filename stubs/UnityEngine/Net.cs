// Stand-in for the Unity engine: WWW and WWWForm, handing on to System.Net.Http; Ping, handing on to System.Net.NetworkInformation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		readonly Task request;
		byte[] body = new byte[0];

		public string url { get; private set; }
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }

		public WWW(string url) : this(url, (HttpContent)null) { }

		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields)) { }

		public WWW(string url, byte[] postData) : this(url, new ByteArrayContent(postData)) { }

		WWW(string url, HttpContent content)
		{
			this.url = url;
			responseHeaders = new Dictionary<string, string>();
			request = Send(content);
		}

		async Task Send(HttpContent content)
		{
			try
			{
				HttpResponseMessage response = content == null ? await http.GetAsync(url) : await http.PostAsync(url, content);
				body = await response.Content.ReadAsByteArrayAsync();
				var headers = new Dictionary<string, string>();
				headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
				foreach (var h in response.Headers.Concat(response.Content.Headers)) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				responseHeaders = headers;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public byte[] bytes { get { return isDone ? body : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }

		/// <summary>
		/// This body is empty, so disposing has no effect on the request here. Unity's Dispose
		/// aborts a download still in flight and frees it.
		/// </summary>
		public void Dispose() { }
	}

	public sealed class Ping
	{
		readonly Task<System.Net.NetworkInformation.PingReply> reply;

		public Ping(string address) { reply = new System.Net.NetworkInformation.Ping().SendPingAsync(address, 2000); }

		public bool isDone { get { return reply.IsCompleted; } }

		public int time
		{
			get { return reply.Status == TaskStatus.RanToCompletion && reply.Result.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)reply.Result.RoundtripTime : -1; }
		}
	}
}

// Stand-in for CI.HttpClient (the "Unity HTTP Client" plug-in, namespace CI.HttpClient): HttpClient.GetString and
// Post (with FormUrlEncodedContent) handed on to System.Net.Http, Timeout in milliseconds, the body read in blocks
// of DownloadBlockSize bytes. The HttpResponseMessage<string> (Data, or the Exception of a failed call or of an
// HTTP error status) is handed to the callback on the thread that made the call: the callback is posted to the
// SynchronizationContext current then (the player's main-thread context, as Unity's).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace CI.HttpClient
{
	public class HttpClient
	{
		static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

		public int Timeout = 100000;
		public int DownloadBlockSize = 10000;

		public void GetString(Uri uri, Action<HttpResponseMessage<string>> responseCallback)
		{
			Send(new HttpRequestMessage(HttpMethod.Get, uri), responseCallback);
		}

		public void Post(Uri uri, HttpContent content, Action<HttpResponseMessage<string>> responseCallback)
		{
			Send(new HttpRequestMessage(HttpMethod.Post, uri) { Content = content }, responseCallback);
		}

		void Send(HttpRequestMessage request, Action<HttpResponseMessage<string>> responseCallback)
		{
			SynchronizationContext caller = SynchronizationContext.Current;
			int timeout = Timeout, blockSize = Math.Max(DownloadBlockSize, 1);
			Task.Run(async () =>
			{
				var response = new HttpResponseMessage<string>();
				try
				{
					using (var cancel = new CancellationTokenSource(timeout))
					using (System.Net.Http.HttpResponseMessage reply = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
					using (Stream stream = await reply.Content.ReadAsStreamAsync())
					using (var body = new MemoryStream())
					{
						reply.EnsureSuccessStatusCode();
						var block = new byte[blockSize];
						int read;
						while ((read = await stream.ReadAsync(block, 0, block.Length, cancel.Token)) > 0) body.Write(block, 0, read);
						response.Data = Encoding.UTF8.GetString(body.ToArray());
					}
				}
				catch (Exception e)
				{
					response.Exception = e;
				}
				if (caller != null) caller.Post(_ => responseCallback(response), null);
				else responseCallback(response);
			});
		}
	}

	public class HttpResponseMessage<T>
	{
		public T Data { get; internal set; }
		public Exception Exception { get; internal set; }
	}

	public class FormUrlEncodedContent : System.Net.Http.FormUrlEncodedContent
	{
		public FormUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> nameValueCollection) : base(nameValueCollection) { }
	}
}

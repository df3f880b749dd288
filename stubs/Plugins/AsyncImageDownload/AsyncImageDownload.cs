// Stand-in for AsyncImageDownload (a widely copied Unity community script): a singleton MonoBehaviour on its own
// kept object; SetAsyncImage downloads the image at the address with System.Net.Http and sets it, as a
// Texture2D, on the NGUI UITexture once it has come.
using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public class AsyncImageDownload : MonoBehaviour
{
	static readonly HttpClient client = new HttpClient();
	static AsyncImageDownload instance;

	public static AsyncImageDownload Instance
	{
		get
		{
			if (!instance)
			{
				var go = new GameObject("AsyncImageDownload");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AsyncImageDownload>();
			}
			return instance;
		}
	}

	public static void CreateSingleton()
	{
		instance = Instance;
	}

	public void SetAsyncImage(string url, UITexture texture)
	{
		Uri uri;
		if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
		{
			Debug.LogWarning("[AsyncImageDownload] not an image address: " + url);
			return;
		}
		StartCoroutine(Download(uri, texture));
	}

	IEnumerator Download(Uri uri, UITexture texture)
	{
		Task<byte[]> download = client.GetByteArrayAsync(uri);
		while (!download.IsCompleted) yield return null;
		if (download.Status != TaskStatus.RanToCompletion)
		{
			Debug.LogWarning("[AsyncImageDownload] " + uri + ": " + (download.Exception != null ? download.Exception.GetBaseException().Message : "cancelled"));
			yield break;
		}
		var image = new Texture2D(2, 2);
		if (image.LoadImage(download.Result) && texture) texture.mainTexture = image;
	}
}

/*
 * Wraps one asynchronous HTTP GET or form POST from the CI.HttpClient library behind a single
 * call. An optional dictionary of settings chooses the timeout, download block size, method and
 * form fields. The library's completion callback then routes either the exception to the failure
 * handler or the response body to the success handler.
 */
using UnityEngine;
using System.Collections.Generic;
using CI.HttpClient;

public class GameCenterHttpClient  
{
    /// <summary>
    /// Returns as soon as the request is started, and the result arrives later through worker or
    /// supervisor, never both. Each call makes a new HttpClient, so settings never carry over from
    /// one call to the next.
    /// </summary>
    public static void HttpCall(string uri, System.Action<string> worker, System.Action<System.Exception> supervisor, Dictionary<GameCenterHttpClientParamType, object> param = null)
    {
        HttpClient wc = new HttpClient();

        bool isPost = false;

        // Starts empty so that a POST without a PostData entry still sends an empty form instead
        // of failing on null.
        Dictionary<string, string> postData = new Dictionary<string, string>();

        // Each value is cast to the type its key expects, so a value of the wrong type, such as a
        // long for TimeOut, throws InvalidCastException before any request is sent.
        if (param != null)
        {
            foreach (KeyValuePair<GameCenterHttpClientParamType, object> pair in param)
            {
                switch (pair.Key)
                {
                    case GameCenterHttpClientParamType.TimeOut:
                        wc.Timeout = (int)pair.Value;
                        break;
                    case GameCenterHttpClientParamType.DownloadBlockSize:
                        wc.DownloadBlockSize = (int)pair.Value;
                        break;
                    case GameCenterHttpClientParamType.IsPost:
                        isPost = (bool)pair.Value;
                        break;
                    case GameCenterHttpClientParamType.PostData:
                        postData = (Dictionary<string, string>)pair.Value;
                        break;
                }
            }
        }

        // PostData is only used here, so it has no effect on a GET.
        if (isPost)
        {
            FormUrlEncodedContent content = new FormUrlEncodedContent(postData);

            // A non-null Exception goes to supervisor and r.Data is never read; otherwise worker
            // gets the body as a string.
            System.Action<HttpResponseMessage<string>> completed = (r) =>
            {
                if (r.Exception != null)
                {
                    supervisor(r.Exception);
                    return;
                }
                else
                {
                    worker(r.Data);
                    return;
                }
            };

            wc.Post(new System.Uri(uri), content, completed);
        }
        else
        {
            System.Action<HttpResponseMessage<string>> completed = (r) =>
            {
                if (r.Exception != null)
                {
                    supervisor(r.Exception);
                    return;
                }
                else
                {
                    worker(r.Data);
                    return;
                }
            };

            // The GET path uses the same callback logic as the POST path, so both paths report
            // results in the same way.
            wc.GetString(new System.Uri(uri), completed);
        }
    }
}

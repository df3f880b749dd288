/*
 * Keys naming the parameters an HTTP client call can receive.
 */
using UnityEngine;

public enum GameCenterHttpClientParamType
{
    IsPost,
    PostData,
    TimeOut,
    DownloadBlockSize,
}

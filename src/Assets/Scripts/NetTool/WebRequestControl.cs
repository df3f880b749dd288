using UnityEngine;

/// <summary>
/// 网络请求控制 (GameCenter.WEBREQUEST) : 挂在 Game Center 上.
/// 现在没有请求经过它 : HTTP 由 GameCenterHttpClient 与 GameControlHttpHelper 发出
/// </summary>
public class WebRequestControl : MonoBehaviour {
}

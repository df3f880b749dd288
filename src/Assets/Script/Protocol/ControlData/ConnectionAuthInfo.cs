using System;

/// <summary>
/// Plain serializable data holder; it has no logic of its own.
/// </summary>
[Serializable]
public class ConnectionAuthInfo
{
    /// <summary>
    /// 用户唯一标识
    /// </summary>
    public string openId;
    /// <summary>
    /// 识别令牌
    /// </summary>
	public string access_token;
	public LoginPlatType loginType;
    public bool isSuccess;

	public ConnectionAuthInfo ()
	{

	}
}

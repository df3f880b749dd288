/// <summary>
/// Serializable result code plus the access_token, openid and nick_name of an authorization.
/// </summary>
[System.Serializable]
public struct AndroidTransWeChatAuthResultInfo
{
    public int result;
    public string access_token;
    public string openid;
    public string nick_name;
}

using UnityEngine;

/// <summary>
/// Order reply: status, description, pay type, trade number, RMB, coin, URL and signature.
/// </summary>
[System.Serializable]
public struct HttpServerResponseUnionGoodsOrderSollaRen
{
    public int status;
    public string desc;
    public string paytype;
    public string outTradeNo;
    public int rmb;
    public int coin;
    public string url;
    public string sign;
}

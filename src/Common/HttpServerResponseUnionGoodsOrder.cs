/*
 * Order reply: order id, RMB, signature, coin, IP, bill time and return URL.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerResponseUnionGoodsOrder
{
    public string orderid;
    public int rmb;
    public string sign;
    public int coin;
    public string ip;
    public string bill_time;
    public string return_url;
}

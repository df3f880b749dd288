/*
 * Union goods list body: code, message, status, goods data and remark.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerResponseUnionGoodsListResponse
{
    public int code;
    public string msg;
    public int status;
    public HttpServerResponseUnionGoodsListGoods[] data;
    public string remark;
}

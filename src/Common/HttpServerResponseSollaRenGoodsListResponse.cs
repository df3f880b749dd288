/*
 * Goods-list reply: status, error message and the goods entries.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerResponseSollaRenGoodsListResponse
{
    public int status;
    public string errorMsg;
    public HttpServerResponseSollaRenGoodsListGoods[] goods;
}

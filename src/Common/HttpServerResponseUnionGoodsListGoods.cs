/*
 * One union goods entry: ids, price, coin and free coin, each with display text.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerResponseUnionGoodsListGoods
{
    public int goodsid;
    public string iosItemid;
    public int price;
    public string priceView;
    public int coin;
    public string coinView;
    public int freeCoin;
    public string freeView;
}

using UnityEngine;

/// <summary>
/// One goods-list entry: ids, RMB price, coin and free-coin amounts, each with a description.
/// </summary>
[System.Serializable]
public struct HttpServerResponseSollaRenGoodsListGoods
{
    public int goodsId;
    public string iosItemid;
    public int rmbValue;
    public string rmbDesc;
    public int coinValue;
    public string coinDesc;
    public int freeCoinValue;
    public string freeCoinDesc;
}

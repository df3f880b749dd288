/*
 * Normalises entries from two different server goods lists into one shape. Price, coin and
 * free-coin values and their display texts are then read the same way whichever list they came
 * from. The numeric goods id is stored as a string.
 */
using UnityEngine;

[System.Serializable]
public struct UnionGoodsInfo
{
	public string goodsId;
	public string iosItemId;
	public int rmbValue;
	public string rmbDesc;
	public int coinValue;
	public string coinDesc;
	public int freeCoinValue;
	public string freeCoinDesc;

	public UnionGoodsInfo(HttpServerResponseUnionGoodsListGoods goods)
	{
		goodsId = goods.goodsid.ToString ();
		iosItemId = goods.iosItemid;
		rmbValue = goods.price;
		rmbDesc = goods.priceView;
		coinValue = goods.coin;
		coinDesc = goods.coinView;
		freeCoinValue = goods.freeCoin;
		freeCoinDesc = goods.freeView;
	}

	public UnionGoodsInfo(HttpServerResponseSollaRenGoodsListGoods goods)
	{
		goodsId = goods.goodsId.ToString ();
		iosItemId = goods.iosItemid;
		rmbValue = goods.rmbValue;
		rmbDesc = goods.rmbDesc;
		coinValue = goods.coinValue;
		coinDesc = goods.coinDesc;
		freeCoinValue = goods.freeCoinValue;
		freeCoinDesc = goods.freeCoinDesc;
	}
}

/*
 * Shop views: idle, coin, coin IAP, diamond, VIP and package.
 */
using UnityEngine;

public enum ShopViewType
{
    Idle,
    Coin,
    CoinIAP,
    Diamond,
    Vip,
    Package,
}

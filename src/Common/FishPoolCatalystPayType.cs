/*
 * Ways a fish-pool catalyst can be paid: item or one of four currencies.
 */
using UnityEngine;

public enum FishPoolCatalystPayType
{
    Item,
    Coin,
    Diamond,
    Coupons,
    Dust,
}

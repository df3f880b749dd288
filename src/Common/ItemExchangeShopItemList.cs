/*
 * Serializable wrapper holding an array of ItemExchangeShopItem entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct ItemExchangeShopItemList
{
    public ItemExchangeShopItem[] list;
}

/*
 * A named category grouping an array of exchange shop items.
 */
using UnityEngine;

[System.Serializable]
public struct ItemExchangeShopCategory
{
    public string categoryName;
    public ItemExchangeShopItem[] itemList;
}

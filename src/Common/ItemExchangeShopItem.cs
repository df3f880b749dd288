/*
 * Exchange shop item: id, name, cost, category and icon URL.
 */
using UnityEngine;

[System.Serializable]
public struct ItemExchangeShopItem
{
    public string item_id;
    public string item_name;
    public int item_cost;
    public string category;
    public string icon_url;
}

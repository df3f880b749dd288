/*
 * One entry of a shop skin's skin_price list; price_value holds id-count pairs.
 */
using UnityEngine;

[System.Serializable]
public struct WeaponViewShopItemPrice
{
    public string price_id;
    public string price_title;
    public IdWithCount[] price_value;
}

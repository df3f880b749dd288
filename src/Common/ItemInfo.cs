/*
 * Static item definition: texts, buy and sale values, icon, order index, version, and bag, sale
 * and give flags.
 */
using UnityEngine;

[System.Serializable]
public struct ItemInfo
{
    public string id;
    public string name;
    public string desc;
    public int buyValue;
    public int saleValue;
    public string icon;
    public int index;
    public bool isShowInBag;
    public int version;
    public bool isCanSale;
    public bool isCanGive;
}

/*
 * Describes one event box: id, texts, icon, address, price and prize list.
 */
using UnityEngine;

[System.Serializable]
public struct EventBoxInfo
{
    public string id;
    public string name;
    public string desc;
    public string icon;
    public int custom_icon;

    public string adderess;
    public IdWithCount price;
    public IdWithDesc[] prize;
}

/*
 * Dial prize entry: id, item name and count.
 */
using UnityEngine;

[System.Serializable]
public struct PKDialItemInfo
{
    public string id;
    public string itemName;
    public int count;
}

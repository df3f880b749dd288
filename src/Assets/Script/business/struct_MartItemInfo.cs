/*
 * Inspector data for one mart entry: id, text, order, image and price.
 */
using UnityEngine;

[System.Serializable]
public class MartItemInfo
    {
    public string id;

    public string desc;

    public int index;

    public string image;

    public IdWithCount cost;
}

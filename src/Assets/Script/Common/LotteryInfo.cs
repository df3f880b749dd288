/*
 * One lottery: id, texts, index, pool size and its prize list.
 */
using UnityEngine;

[System.Serializable]
public struct LotteryInfo
{
    public string id;
    public string name;
    public string desc;
    public int index;
    public int poolSize;

    public IdWithCount[] prizeList;
}

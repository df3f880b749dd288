/*
 * Display settings for a fish: coin count, coin size and score size.
 */
using UnityEngine;

[System.Serializable]
public struct FishShowInfo
{
    public string id;
    public int coinCount;
    public float coinSize;
    public float scoreSize;
}

/*
 * Serializable wrapper holding an array of LotteryInfo entries in lotteryInfoes.
 */
using UnityEngine;

[System.Serializable]
public struct LotteryInfoList
{
    public LotteryInfo[] lotteryInfoes;
}

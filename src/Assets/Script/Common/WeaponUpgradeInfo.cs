/*
 * One gun upgrade step: the gun value needed and the result, the diamond cost and the rewards.
 */
using UnityEngine;

[System.Serializable]
public struct WeaponUpgradeInfo
{
    public int needGunValue;
    public int resultGunValue;
    public int needDiamond;
    public int coinPrize;
    public float pvpAddition;
}

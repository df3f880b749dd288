/*
 * Room-wide rage and diamond battery flags; into_ship sets them from rage_on and diamond_on.
 */
using UnityEngine;

[System.Serializable]
public struct BatteryForceEffectInfo
{
    public bool isRageOn;
    public bool isDiamondOn;
}

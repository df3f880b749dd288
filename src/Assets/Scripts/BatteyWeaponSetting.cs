/*
 * A weapon id with the gun-value range minGunValue to maxGunValue.
 */
using UnityEngine;

[System.Serializable]
public struct BatteyWeaponSetting
{
    public string weaponId;
    public int minGunValue;
    public int maxGunValue;
}

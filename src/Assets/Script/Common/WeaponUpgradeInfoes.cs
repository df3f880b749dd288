/*
 * Wraps the upgrade steps in an array for JSON reading.
 */
using UnityEngine;

[System.Serializable]
public struct WeaponUpgradeInfoes
{
    public WeaponUpgradeInfo[] weaponUpgradeInfoList;
}

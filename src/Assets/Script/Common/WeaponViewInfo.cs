/*
 * A weapon view entry: id, texts, icon, version, the linked battery index and the battery
 * settings.
 */
using UnityEngine;

[System.Serializable]
public struct WeaponViewInfo
{
    public string id;
    public string name;
    public string desc;
    public string iconName;
    public string version;
    public int relatedToBatteryIndex;
    public bool isBaseView;
    public BatteyWeaponSetting[] weaponSetting;
}

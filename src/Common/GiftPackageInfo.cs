/*
 * Recharge package: type, value and flag, plus item and weapon lists.
 */
using UnityEngine;

[System.Serializable]
public struct GiftPackageInfo
{
    public int recharge_package_type;
    public int recharge_package_value;
    public int recharge_package_flag;
    public IdWithCount[] item_list;
    public IdWithDesc[] weapon_list;
}

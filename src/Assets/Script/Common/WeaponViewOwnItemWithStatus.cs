/*
 * The skin_buy and skin_change lists send these; each one pairs a skin with its change status.
 */
using UnityEngine;

[System.Serializable]
public struct WeaponViewOwnItemWithStatus
{
    public int status; //参考OwnWeaponViewStatus
    public WeaponViewOwnItem skin_info;
}

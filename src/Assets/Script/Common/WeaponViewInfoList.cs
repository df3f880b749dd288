/*
 * Wraps WeaponViewInfo items in a list for JSON reading.
 */
using UnityEngine;

[System.Serializable]
public struct WeaponViewInfoList
{
    public WeaponViewInfo[] list;
}

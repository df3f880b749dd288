/*
 * Holds the two OverVersion icon names as one serializable inspector item.
 */
using UnityEngine;

[System.Serializable]
public class DefaultUIItem
{
    public string OverVersionItemIcon;
    public string OverVersionWeaponViewIcon;
}

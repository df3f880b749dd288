/*
 * Declares a fish-lookup delegate that returns a Transform and outputs a fish id, and a
 * serializable formation record with its fish counts, control list and diamond-group flag.
 */
using UnityEngine;

[System.Serializable]
public delegate Transform FormationControlGetFish(string fishType, int itemSign, out string fishId, System.Action<string> onRemove = null);

[System.Serializable]
public struct FormationControlInfo
{
    public string id;
    public bool isDiamondGroup;
    public IdWithCount[] fishCount;
    public FishFormationGroupControl[] controlList;
}

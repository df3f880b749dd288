/*
 * Serializable wrapper holding an array of GiftPackageInfo entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct GiftPackageInfoList
{
    public GiftPackageInfo[] list;
}

/*
 * Serializable wrapper holding an array of FishPoolCatalystInfo entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct FishPoolCatalystInfoList
{
    public FishPoolCatalystInfo[] list;
}

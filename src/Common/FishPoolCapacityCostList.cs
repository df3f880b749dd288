/*
 * Serializable wrapper holding an array of FishPoolCapacityCost entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct FishPoolCapacityCostList
{
    public FishPoolCapacityCost[] list;
}

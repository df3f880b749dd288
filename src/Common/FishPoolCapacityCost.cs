/*
 * Pairs a fish-pool capacity with the cost of that capacity.
 */
using UnityEngine;

[System.Serializable]
public struct FishPoolCapacityCost
{
    public int capacity;
    public int cost;
}

/*
 * Serializable wrapper holding an array of PoolFish entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct PoolFishList
{
    public PoolFish[] list;
}

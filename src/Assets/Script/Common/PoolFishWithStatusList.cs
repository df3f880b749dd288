/*
 * Serializable wrapper holding an array of PoolFishWithStatus entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct PoolFishWithStatusList
{
    public PoolFishWithStatus[] list;
}

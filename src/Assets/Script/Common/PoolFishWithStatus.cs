/*
 * Pool fish data paired with an integer status code.
 */
using UnityEngine;

[System.Serializable]
public struct PoolFishWithStatus
{
    public int status;
    public PoolFish userFryDto;
}

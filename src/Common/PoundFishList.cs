/*
 * Serializable wrapper holding an array of PoundFish entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct PoundFishList
{
    public PoundFish[] list;
}

/*
 * Wraps a PoundFishWithStatus array so JsonUtility can read it as an object.
 */
using UnityEngine;

[System.Serializable]
public struct PoundFishWithStatusList
{
    public PoundFishWithStatus[] list;
}

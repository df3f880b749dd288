/*
 * Wraps VIPInfo items in an array for JSON reading.
 */
using UnityEngine;

[System.Serializable]
public struct VIPInfoes
{
    public VIPInfo[] vipInfoList;
}

/*
 * Serializable wrapper holding an array of ItemExchangeRecorder entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct ItemExchangeRecorderList
{
    public ItemExchangeRecorder[] list;
}

/*
 * Serializable wrapper holding an array of LocalEventStatus entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct LocalEventStatusList
{
    public LocalEventStatus[] list;
}

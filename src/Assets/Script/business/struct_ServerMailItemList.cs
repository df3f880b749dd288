/*
 * An object around an IdWithCount array, as JsonUtility reads only objects.
 */
using UnityEngine;

[System.Serializable]
public struct ServerMailItemList
{
    public IdWithCount[] items;
}

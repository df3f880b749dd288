/*
 * Serializable wrapper holding an array of PKDialItemInfo entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct PKDialItemInfoList
{
    public PKDialItemInfo[] list;
}

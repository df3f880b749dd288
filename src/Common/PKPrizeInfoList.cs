/*
 * Serializable wrapper holding an array of PKPrizeInfo entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct PKPrizeInfoList
{
    public PKPrizeInfo[] list;
}

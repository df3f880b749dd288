/*
 * Serializable wrapper holding an array of NewbeePromotionInfo entries in list.
 */
using UnityEngine;
using System;

[System.Serializable]
public struct NewbeePromotionInfoList
{
    public NewbeePromotionInfo[] list;
}

/*
 * Serializable wrapper holding locally kept IdWithCount entries in list.
 */
using UnityEngine;

[System.Serializable]
public struct LocalItemList
{
    public IdWithCount[] list;
}

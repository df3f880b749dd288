using UnityEngine;

/// <summary>
/// Serializable wrapper holding an array of IdWithCount entries in list.
/// </summary>
[System.Serializable]
public struct IdWithCountList
{
    public IdWithCount[] list;
}

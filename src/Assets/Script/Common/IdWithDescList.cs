using UnityEngine;

/// <summary>
/// Serializable wrapper holding an array of IdWithDesc entries in list.
/// </summary>
[System.Serializable]
public struct IdWithDescList
{
    public IdWithDesc[] list;
}

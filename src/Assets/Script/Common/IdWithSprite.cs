using UnityEngine;

/// <summary>
/// Serializable pair of a string id and a Sprite, editable in the Inspector.
/// </summary>
[System.Serializable]
public struct IdWithSprite
{
    public string id;
    public Sprite sprite;
}

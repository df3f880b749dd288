using UnityEngine;

/// <summary>
/// Serializable pair of a string id and a Texture, editable in the Inspector.
/// </summary>
[System.Serializable]
public struct IdWithTexture
{
    public string id;
    public Texture texture;
}

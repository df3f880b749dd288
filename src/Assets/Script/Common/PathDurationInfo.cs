/*
 * Pairs a path id with a float duration.
 */
using UnityEngine;

[System.Serializable]
public struct PathDurationInfo
{
    public string pathId;
    public float duration;
}

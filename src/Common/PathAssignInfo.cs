/*
 * An index into a path list plus a float delay.
 */
using UnityEngine;
using SWS;

[System.Serializable]
public struct PathAssignInfo
{
    public int index;
    public float delay;
}

/*
 * The furthest positions allowed to the left, right, forward and back.
 */
using UnityEngine;

[System.Serializable]
public struct ScreenEdge
{
    public float maxLeft;
    public float maxRight;
    public float maxForward;
    public float maxBack;
}

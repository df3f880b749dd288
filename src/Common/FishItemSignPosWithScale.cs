/*
 * A sign position and scale for a fish item.
 */
using UnityEngine;

[System.Serializable]
public struct FishItemSignPosWithScale
{
    public Vector3 signPos;
    public float signScale;
}

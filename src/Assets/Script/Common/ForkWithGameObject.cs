/*
 * Pairs a ForkIdentifier with a GameObject, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public struct ForkWithGameObject
{
    public ForkIdentifier identifier;
    public GameObject go;
}

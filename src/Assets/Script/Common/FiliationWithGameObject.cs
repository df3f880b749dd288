/*
 * Pairs a FiliationIdentifier with a GameObject, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public struct FiliationWithGameObject
{
    public FiliationIdentifier identifier;
    public GameObject go;
}

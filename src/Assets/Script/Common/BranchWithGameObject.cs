/*
 * Pairs a BranchIdentifier with the GameObject assigned to that branch.
 */
using UnityEngine;

[System.Serializable]
public struct BranchWithGameObject
{
    public BranchIdentifier identifier;
    public GameObject go;
}

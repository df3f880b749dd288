/*
 * Pairs a BranchIdentifier with a description string for inspector lists.
 */
using UnityEngine;

[System.Serializable]
public struct BranchWithDesc
{
    public BranchIdentifier identifier;
    public string desc;
}

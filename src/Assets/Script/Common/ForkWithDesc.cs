/*
 * Pairs a ForkIdentifier with a description string, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public struct ForkWithDesc
{
    public ForkIdentifier identifier;
    public string desc;
}

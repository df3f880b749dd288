/*
 * Pairs a FiliationIdentifier with a description string, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public struct FiliationWithDesc
{
    public FiliationIdentifier identifier;
    public string desc;
}

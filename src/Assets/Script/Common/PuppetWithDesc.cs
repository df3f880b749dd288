/*
 * Pairs a PuppetIdentifier with a description string.
 */
using UnityEngine;

[System.Serializable]
public struct PuppetWithDesc
{
    public PuppetIdentifier identifier;
    public string desc;
}

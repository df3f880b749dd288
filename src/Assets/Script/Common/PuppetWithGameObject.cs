/*
 * Pairs a PuppetIdentifier with its GameObject.
 */
using UnityEngine;

[System.Serializable]
public struct PuppetWithGameObject
{
    public PuppetIdentifier identifier;
    public GameObject go;
}

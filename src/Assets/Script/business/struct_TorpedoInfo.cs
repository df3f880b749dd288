/*
 * Inspector data for one torpedo type: texts, collider size and prefab.
 */
using UnityEngine;

[System.Serializable]
public class TorpedoInfo
{
    public TorpedoType type;

    public string name;

    public string desc;

    public float colliderSize;

    public Transform prefab;
}

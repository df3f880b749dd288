/*
 * Pairs a path id and a fish id with a count.
 */
using UnityEngine;

[System.Serializable]
public struct PKStateInfo
{
    public string pathID;
    public string fishID;
    public int count;
}

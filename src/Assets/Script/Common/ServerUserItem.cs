/*
 * One item in the user's bag: its prop id and count.
 */
using UnityEngine;

[System.Serializable]
public struct ServerUserItem
{
    public string propId;
    public int count;
}

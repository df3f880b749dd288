/*
 * A PVP game's id, its rule text and its time strings.
 */
using UnityEngine;

[System.Serializable]
public struct PvpGameInfo
{
    public string id;
    public string rule;
    public string[] time;
}

/*
 * Maps a system path id to an array of SWS PathManager paths.
 */
using UnityEngine;
using SWS;

[System.Serializable]
public struct PathRegisteInfo
{
    public string systemPathId;
    public PathManager[] pathList;
}

/*
 * A path id with its list of index and delay assignments.
 */
using UnityEngine;

[System.Serializable]
public struct PathInfo
{
    public string id;
    public PathAssignInfo[] assignList;
}

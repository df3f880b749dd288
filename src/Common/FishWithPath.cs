/*
 * Spawn rule for one fish: size, count range, weight, allowed scenes and paths with durations.
 */
using UnityEngine;

[System.Serializable]
public struct FishWithPath
{
    public string fishId;
    public int fishSize;
    public int minCount;
    public int maxCount;
    public int weight;
    public SceneDetailType[] sceneList;
    public PathDurationInfo[] pathList;
}

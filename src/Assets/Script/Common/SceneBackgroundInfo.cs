/*
 * Links a scene type and a detail type to a background object.
 */
using UnityEngine;

[System.Serializable]
public struct SceneBackgroundInfo
{
    public SystemSceneType sceneType;
    public SceneDetailType detailType;
    public GameObject background;
}

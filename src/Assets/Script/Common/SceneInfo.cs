/*
 * A room's settings: detail type, PK or PVP flags, and the gun value range, which may be fixed.
 */
using UnityEngine;

[System.Serializable]
public struct SceneInfo
{
    public string id;
    public string name;
    public SceneDetailType type;
    public bool isPKScene;
    public bool isPvpScene;
    public int gunRatio;
    public int minGunValue;
    public int maxGunValue;
    public bool fixedGunValue;
}

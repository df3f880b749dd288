/*
 * Game parameters; it holds only the maximum gun value.
 */
using UnityEngine;

[System.Serializable]
public struct GameParamsSetting
{
    public int maxGunValue;
}

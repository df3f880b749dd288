/*
 * Asset that holds one UI prefab reference, assigned in the editor.
 */
using UnityEngine;

public class UIPrefabSetting : ScriptableObject
{
    public GameObject UISlefFish;
}

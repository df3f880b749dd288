/*
 * Pairs a branch login type with a login platform type.
 */
using UnityEngine;

[System.Serializable]
public struct LoginPlatTypeBranchSetting
{
    public BranchLoginType type;
    public LoginPlatType platType;
}

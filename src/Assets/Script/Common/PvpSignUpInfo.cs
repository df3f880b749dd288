/*
 * One PVP sign-up entry: room type, gun value and player requirements, fee and rewards. pvp_ready
 * picks one of these by number.
 */
using UnityEngine;

[System.Serializable]
public struct PvpSignUpInfo
{
    public string id;
    public int index;
    public SceneDetailType type;
    public string gameInfoId;
    public bool isActive;
    public int requireGunValue;
    public int requirePlayer;
    public IdWithCount signUpFee;
    public IdWithCount[] rewardList;
    public string[] rewardIndexList;
}

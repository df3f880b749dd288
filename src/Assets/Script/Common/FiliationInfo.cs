/*
 * Per-variant settings: identifier, pay type, game id, default mid and WeChat, QQ and guest-login
 * flags.
 */
using UnityEngine;

[System.Serializable]
public struct FiliationInfo
{
    public string id;
    public FiliationIdentifier type;
    public SollaRenPayType payType;
    public string gameId;
    public string defaultMid;
    public bool isNeedCancleWeChatAuth;
    public bool isNeedCancelQQAuth;
    public bool isAutoGuestLogin;
}

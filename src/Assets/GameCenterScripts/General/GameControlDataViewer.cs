/*
 * Copies GameCenter's static runtime state into public fields every frame so it can be watched in
 * the Unity inspector, but only while GameCenter.DEBUG.IsGCWatchInfo is on. Most values are
 * assigned directly. Dictionaries are flattened into arrays, because the inspector does not draw
 * dictionaries. Some scalar groups are packed into Vector3 fields. Nothing here writes back to
 * GameCenter, so editing these fields changes nothing in the game, and the next refresh overwrites
 * any edit.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class replies all gamecenter data from server and local init,but not under gamecenter control.
/// </summary>
public class GameControlDataViewer : MonoBehaviour
{
    public GameControl GC;
    #region Struct and Field

    /// <summary>
    /// These mirror GameCenter's state machines. The two fields with initializers show those values
    /// until the first refresh replaces them with the live ones.
    /// </summary>
    public SystemStatus mySystemState;
    public SystemLoadingStatus myLoadingState;
    public SystemLoginStatus myLoginState = SystemLoginStatus.ConnectToServer;
    public SystemLobbyStatus myLobbyState;
    public SystemGameStatus myGameState;
    public SystemTransferStatus myTransferState = SystemTransferStatus.Transfer;
    public SystemSignupPKStatus mySignupPKStatus;
    public SystemBankStatus myBankState;
    public SystemSceneType mySceneType;
    public FireStatus nowFireStatus;
    /// <summary>
    /// Built from the values of the SkillSettings dictionary. On frames where that dictionary is
    /// null, the previous array is left in place.
    /// </summary>
    public SkillSettingInfo[] mySkillInfoList;

    public UserData mainUser;
    public FriendInfo[] myFriendList;
    public MailInfo[] NowUserMailList;
    public UserData[] allUser;
    public int userFireBulletList;
    public ConnectionStatus myConnectionStatus;
    public UserNotifySign myUserNotifySign;
    public OrderCheckStatus[] myOrderCheckStatus;
    public BranchSetting myBranchSetting;
    public SystemSetting mySystemSetting;
    public PuppetInfo myPuppetInfo;
    public FiliationInfo myFiliationInfo;
    public string myLastOpenFirstChargeTime;
    public DailyDialInfo myDailyDialStatus;
    public PromoEventStatus[] myEventStatus;
    public LevelMaxDefineInfo myLevelMaxDefine;
    /// <summary>
    /// Packs help-coin data into one vector: x is 1 or 0 for whether the user can claim, y is the
    /// value and z is the count. For example, a claimable coin with value 500 and count 2 shows as
    /// (1, 500, 2).
    /// </summary>
    public Vector3 myHelpCoinStatus;

    /// <summary>
    /// Three auto-login booleans stored as 1 or 0: x is whether login info must be saved, y is
    /// whether auto-login is on, and z is whether an auto-login is in progress.
    /// </summary>
    public Vector3 myAutoLoginStatus;
    public LoginPlatType myAutoLoginPlatType;

    public IdWithCount[] myNewbeeGiftList;

    public SceneInfo mySceneInfo;
    public PKPrizeInfoList myPKResult;
    public PKTicketInfoList myTicketInfoList;

    public WeaponViewShopItem[] myWeaponViewShop;
    public WeaponViewOwnItem[] myWeaponViewOwn;

    public bool myIsPKOpening;
    public bool myIsPVPGrandOpening;

    public string[] myBossFishTagList;

    /// <summary>
    /// Each entry pairs a torpedo type's enum name with its hit count.
    /// </summary>
    public IdWithCount[] myTorpedoHitCount;

    public GameCenterLoginStatus myLoginWorkerStatus;

    public UserPKRecorderList myPKRecorderList;

    public CharmGiftInfo[] myCharmGiftList;
    #endregion
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Refresh happens only while the watch flag is set. When it is cleared, every field keeps
        // whatever was copied last, so the values can be stale.
        if (GameCenter.DEBUG.IsGCWatchInfo)
        {
            this.mySystemState = GameCenter.SystemMainState;
            this.myLoadingState = GameCenter.SystemLoadingState;
            this.myLoginState = GameCenter.SystemLoginState;
            this.myLobbyState = GameCenter.SystemLobbyState;
            this.myGameState = GameCenter.SystemGameState;
            this.myTransferState = GameCenter.SystemTransferState;
            this.mySignupPKStatus = GameCenter.SystemSignupPKStatus;
            this.myBankState = GameCenter.SystemBankState;
            this.mySceneInfo = GameCenter.NowSceneInfo;
            this.mySceneType = GameCenter.NowSceneType;
            this.mainUser = GameCenter.NowUser;
            this.allUser = GameCenter.ShipUserList;
            this.myFriendList = GameCenter.UserFriendsListStorage;
            this.myWeaponViewShop = GameCenter.WeaponViewShopItemList;
            this.myWeaponViewOwn = GameCenter.NowUserOwnWeaponViewList;
            // These two are method calls rather than field reads, so they are evaluated again on
            // every refreshed frame.
            this.myIsPKOpening = GameCenter.IsPKGameOpening();
            this.myIsPVPGrandOpening = GameCenter.IsPVPGrandGameOpening();
            this.mySystemSetting = GameCenter.NowSystemSetting;
            this.userFireBulletList = GameCenter.NowUserBulletFireCount;
            this.nowFireStatus = GameCenter.NowFireStatus;
            this.myConnectionStatus = GameCenter.SystemConnectionStatus;
            this.myUserNotifySign = GameCenter.NowUserNotifySign;
            this.myOrderCheckStatus = GameCenter.NowOrderCheckList;
            this.myBranchSetting = GameCenter.NowBranchSetting;
            this.myPuppetInfo = GameCenter.NowPuppetInfo;
            this.myFiliationInfo = GameCenter.NowFiliationInfo;
            this.myLevelMaxDefine = GameCenter.MaxLevelDefine;

            // Mails are keyed by string, and only the values are copied, in the dictionary's
            // enumeration order. An empty store shows as null rather than as an empty array.
            if (GameCenter.NowUserMailList.Count > 0)
            {
                List<MailInfo> mails = new List<MailInfo>();
                foreach (KeyValuePair<string, MailInfo> items in GameCenter.NowUserMailList)
                {
                    mails.Add(items.Value);
                }
                NowUserMailList = mails.ToArray();
            }
            else
            {
                NowUserMailList = null;
            }

            // Unlike the mail list, a null or empty event store does not clear myEventStatus,
            // which keeps the array from the last non-empty frame.
            if (GameCenter.NowPromoEvents != null && GameCenter.NowPromoEvents.Count > 0)
            {
                List<PromoEventStatus> mays = new List<PromoEventStatus>();
                foreach (PromoEventStatus items in GameCenter.NowPromoEvents.Values)
                {
                    mays.Add(items);
                }
                myEventStatus = mays.ToArray();
            }

            this.myLastOpenFirstChargeTime = GameCenter.LastShowFirstCharge.ToString();
            this.myDailyDialStatus = GameCenter.DailyDialStatus;
            myHelpCoinStatus.x = GameCenter.IsUserCanGetHelpCoin ? 1 : 0;
            myHelpCoinStatus.y = GameCenter.NowUserHelpCoinValue;
            myHelpCoinStatus.z = GameCenter.NowUserHelpCoinCount;
            myAutoLoginStatus.x = GameCenter.IsNeedToSaveAutoLoginInfo ? 1 : 0;
            myAutoLoginStatus.y = GameCenter.IsUserAutoLogin ? 1 : 0;
            myAutoLoginStatus.z = GameCenter.IsUserAutoLoginProgress ? 1 : 0;
            myAutoLoginPlatType = GameCenter.UserAutoLoginType;
            myNewbeeGiftList = GameCenter.NewbeeGiftList;
            myBossFishTagList = GameCenter.BossFishTagList;
            // A new list is built on every refresh, so a null TorpedoHitCount shows as an empty
            // array rather than keeping old entries.
            List<IdWithCount> torpedoCountTemp = new List<IdWithCount>();
            if (GameCenter.TorpedoHitCount != null)
            {
                foreach (KeyValuePair<TorpedoType, int> torpedoHit in GameCenter.TorpedoHitCount)
                {
                    torpedoCountTemp.Add(new IdWithCount(torpedoHit.Key.ToString(), torpedoHit.Value));
                }
            }
            myTorpedoHitCount = torpedoCountTemp.ToArray();
            // This one is read from the login worker's static state rather than from GameCenter.
            myLoginWorkerStatus = GameCenterLoginWorker.workerState;
            myPKRecorderList = GameCenter.userPkrecorderlist;
            // When SkillSettings is null the block is skipped, so mySkillInfoList keeps its
            // previous contents.
            if(GameCenter.SkillSettings!=null)
            {
                List<SkillSettingInfo> skillInfoTemp = new List<SkillSettingInfo>();
                foreach (KeyValuePair<SkillType, SkillSettingInfo> skillInfo in GameCenter.SkillSettings)
                {
                    skillInfoTemp.Add(skillInfo.Value);
                }
                mySkillInfoList = skillInfoTemp.ToArray();
            }
            myCharmGiftList = GameCenter.NowCharmGiftList;

        }

    }
}

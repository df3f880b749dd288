/*
 * Per-branch lobby switches: each bool turns one lobby feature's display on or off, as its Chinese
 * Inspector tooltip names it (bank, friends, mail, topboard, gift packages, exchanges, daily dial,
 * scan login, events, fish pools, mini game, passwords, phone and WeChat binding, first charge,
 * charm gifts).
 */
using UnityEngine;

[System.Serializable]
public struct LobbyBranchSetting
{
	/// <summary>
	/// Every bool below is false in a default struct, so each feature starts switched off until
	/// set.
	/// </summary>
	[Tooltip("是否显示银行")]
	public bool isShowingBank;
	[Tooltip("是否显示好友")]
	public bool isShowingFriends;
	[Tooltip("是否显示邮件")]
	public bool isShowingMail;
	[Tooltip("是否显示排行榜")]
	public bool isShowingTopboard;
	[Tooltip("会否显示礼包")]
	public bool isShowingOpenPackage;
	[Tooltip("是否显示商城兑换")]
	public bool isShowingMarketExchange;
    [Tooltip("是否显示点券兑换")]
    public bool isShowingItemExchange;
    [Tooltip("是否显示登陆转盘")]
    public bool isShowingDailyDial;
    [Tooltip("是否显示扫码登陆")]
    public bool isShowingScanCode;
    [Tooltip("是否显示推广活动")]
    public bool isShowingPromoEvents;
    [Tooltip("是否显示开宝箱活动")]
    public bool isShowingEventBox;
    [Tooltip("是否显示旧鱼塘")]
    public bool isShowingOldFishPool;
    [Tooltip("是否显示新鱼塘")]
    public bool isShowingNewFishPool;
    [Tooltip("是否显示小游戏")]
    public bool isShowingMiniGame;
    [Tooltip("是否显示修改密码")]
    public bool isShowingFirstPassword;
    [Tooltip("是否显示修改二级密码")]
    public bool isShowingSecondPassword;
    [Tooltip("是否显示绑定手机")]
    public bool isShowingBindPhone;
    [Tooltip("是否显示绑定微信")]
    public bool isShowingBindWeChat;
    [Tooltip("是否提供首充礼包")]
    public bool isShowingFirstCharge;
    [Tooltip("是否显示好友赠送魅力礼物")]
    public bool isShowingCharmGift;
    /// <summary>
    /// The only non-bool field, holding free text for the bottom of the bag box; null in a default
    /// struct.
    /// </summary>
    [Tooltip("背包底部文字")]
    public string bagBoxBottomText;
}

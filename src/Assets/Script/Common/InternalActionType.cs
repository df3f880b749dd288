using UnityEngine;

/// <summary>
/// NoAction is 0, so an unset field reads as NoAction.
/// </summary>
public enum InternalActionType
{
	NoAction,
	OpenMarketCoin,
	OpenMarketDiamond,
	OpenUserBag,
	OpenPVENewbee,
	OpenPVEMiddle,
	OpenPVEPro,
	OpenPVPFast,
	OpenPVPMaster,
	OpenBatteryUpgrade,	//打开炮台升级
	OpenSetting,		//打开设置界面
	OpenMail,			//打开邮箱
	OpenTopboard,		//打开排行榜
	OpenPVETop,			//打开捕鱼排行榜
	OpenPromoEvents,	//打开活动窗口
	OpenPromoEventsNotice,	//打开活动窗口到公告
}

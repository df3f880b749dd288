/*
 * Switches and limits, each labelled by an inspector tooltip. They cover which broadcast channels
 * are allowed, gun value rules, the robot cap, and the checks done before entering rooms or
 * playing.
 */
using UnityEngine;

[System.Serializable]
public struct SystemBranchSetting
{
	[Tooltip("是否允许系统广播")]
	public bool allowSystemBroadcast;
	[Tooltip("是否允许世界喇叭")]
	public bool allowWorldSpeaker;
	[Tooltip("炮值是否绑定用户等级")]
	public bool gunValueBindToUserLevel;
	[Tooltip("冰冻吃币的最大炮值")]
	public int maxFrozeGunValue;
	[Tooltip("机器人最大数量")]
	public int maxRobotCount;
	[Tooltip("进入房间前是否需要服务器检查")]
	public bool intoShipNeedCheck;
	[Tooltip("是否需要实名认证")]
	public bool needIdVerify;
	[Tooltip("是否发送用户行为统计")]
	public bool needSendUserActionTD;
	[Tooltip("活动窗口默认显示公告")]
	public bool promoEventsDefaultShowNotice;
}

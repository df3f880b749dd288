/*
 * Stages of the game center login flow, from entrance through ID verification.
 */
using UnityEngine;

public enum GameCenterLoginStatus
{
	Entrance,
	Idle,
	PcPrepare,
	CheckVersion,
	LoginNotice,
	LoginPrepare,
	LoginInterface,
    SmsLoginInterface,
	LoginUser,
	ConnectUser,
	GetUserInfo,
	QueryAuth,
	IdVerify,
}

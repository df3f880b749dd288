/*
 * Stages of the game center loading flow, from entrance to finished loading.
 */
using UnityEngine;

public enum GameCenterLoadingStatus
{
	Entrance,
	Idle,
	CheckVersion,
	CheckSetting,
	FinishLoading,
}

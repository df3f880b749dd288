/*
 * Lobby states, from idle and setup through the daily popup, tutorial and lobby.
 */
using UnityEngine;

public enum SystemLobbyStatus
{
	Idle,
	InitEnvironment,
	DailyPopup,
	Tutorial,
	InLobby,
	LobbyGetGameServer,
}

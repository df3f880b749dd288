/*
 * Game scene states, from setting up the environment to getting a game server.
 */
using UnityEngine;

public enum SystemGameStatus
{
	InitEnvironment,
	InGame,
	GameGetGameServer,
}

/*
 * Top-level game states; safe_left checks for Bank before it returns to the lobby.
 */
using UnityEngine;

public enum SystemStatus
{
	Loading,
	Login,
	Lobby,
	Game,
	Transfer,
	Bank,
	FishPool,
	SignupPK,
	SmallGame,
	Tutorial,
}

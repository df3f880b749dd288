/*
 * Scene kinds the game moves between, from Loading to Tutorial.
 */
using UnityEngine;

public enum SystemSceneType
{
	Loading,
	Login,
	Lobby,
	Game,
	Bank,
	FishPool,
	OldFishPool,
	SignupPK,
	SmallGame,
	Tutorial,
}

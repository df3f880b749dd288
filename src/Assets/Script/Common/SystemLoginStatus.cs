/*
 * Login states, from getting auth to connecting, plus a PC login failure state.
 */
using UnityEngine;

public enum SystemLoginStatus
{
	Idle,
	GetAuth,
	GetGameServer,
	LoginUser,
	ConnectToServer,
	PCLoginFail,
}

/*
 * Transfer steps: init, transfer, login server, then game server.
 */
using UnityEngine;

public enum SystemTransferStatus
{
	Init,
	Transfer,
	LoginServer,
	GameServer,
}

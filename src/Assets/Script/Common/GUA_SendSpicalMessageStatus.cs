/*
 * Two states, Idle and Working, for a message-sending status.
 */
using UnityEngine;

enum GUA_SendSpicalMessageStatus
{
	Idle,
	Working,
}

/*
 * Loading scene states: network check and its failure, then the version and settings checks.
 */
using UnityEngine;

public enum SystemLoadingStatus
{
	Idle,
	CheckNetConnection,
	NetConnenctionFail,
	CheckVersion,
	CheckSettings,
}

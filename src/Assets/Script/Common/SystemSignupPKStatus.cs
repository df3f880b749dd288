/*
 * PK sign-up progress; pk_match_done sets GameControl to Done.
 */
using UnityEngine;

public enum SystemSignupPKStatus
{
	Idle,
	Waiting,
	Done,
}

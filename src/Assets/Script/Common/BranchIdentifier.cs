/*
 * Branch identifiers that BranchWithDesc and BranchWithGameObject pair with data.
 */
using UnityEngine;

[System.Serializable]
public enum BranchIdentifier
{
	Default,
	EvroTix,
	Sollaren,
	SelteLor,
	Five126,
	Torteza,
	Vietnam_Default,
}

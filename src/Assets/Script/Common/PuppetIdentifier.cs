/*
 * Identifiers for the four versions, from OriginalVersion to ThousandVersion.
 */
using UnityEngine;

[System.Serializable]
public enum PuppetIdentifier
{
	OriginalVersion,
	ArcadeVersion,
	ClassVersion,
	ThousandVersion,
}

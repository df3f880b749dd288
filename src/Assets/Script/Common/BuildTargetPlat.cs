/*
 * The two build target platforms: Android and iOS.
 */
using UnityEngine;

public enum BuildTargetPlat
{
	Android,
	IOS,
}

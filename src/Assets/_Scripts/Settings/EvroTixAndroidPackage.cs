/*
 * Unity asset pairing the main branch setting with an array of fork entries.
 */
using UnityEngine;
using System.CodeDom;

public class EvroTixAndroidPackage : ScriptableObject
{
	public BranchSetting MainBranchSetting;

	public ForkInfo[] ForkInfoList;

}

/*
 * Unity asset pairing the main branch setting with an array of puppet entries.
 */
using UnityEngine;
using System.Runtime.ConstrainedExecution;

public class EvroTixIosPackage : ScriptableObject
{
	public BranchSetting MainBranchSetting;

	public PuppetInfo[] PuppetInfoList;
}

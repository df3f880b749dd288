using UnityEngine;

/// <summary>
/// Unity asset that holds only the main branch setting for the PC package.
/// </summary>
public class EvroTixPCPackage : ScriptableObject
{
	public BranchSetting MainBranchSetting;





}

/*
 * Master-room switches; the tooltips say they activate the double and triple rooms.
 */
using UnityEngine;

[System.Serializable]
public struct PVEMasterBranchSetting
{
	[Tooltip("激活大师场二倍场")]
	public bool openMasterI;
	[Tooltip("激活大师场三倍场")]
	public bool openMasterII;
}

/*
 * Customer-service contact details as plain strings, edited in the Unity inspector with the
 * tooltips shown.
 */
using UnityEngine;

[System.Serializable]
public struct CustomServiceBranchSetting
{
	[Tooltip("官方网站")]
	public string webSite;
	[Tooltip("客服400电话")]
	public string phone400;
	[Tooltip("客服QQ")]
	public string qqNumber;
	[Tooltip("版权信息")]
	public string copyright;
	[Tooltip("公司名称")]
	public string companyName;
}

/*
 * Currency conversion: preRmbCount units equal one yuan, so a value of 10 means 1 yuan buys 10
 * units.
 */
using UnityEngine;

[System.Serializable]
public struct CurrencyBranchSetting
{
	[Tooltip("每元人民币折合的货币数量")]
	public float preRmbCount;
	[Tooltip("货币单位名称")]
	public string unitName;
}

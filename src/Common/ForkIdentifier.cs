/*
 * Serializable fork version ids; trailing comments match the implicit values 0 through 13, so
 * inserting a member shifts every later value.
 */
using UnityEngine;

[System.Serializable]
public enum ForkIdentifier
{
	OriginalVersion,//0
	BaiduVersion,//1
	QQVersion,//2
	U360Version,//3
	XiaoMiVersion,//4
	AliGameVersion,//5
	LenovoVersion,//6
	HuaWeiVersion,//7
	OppoVersion,//8
	VivoVersion,//9
	CoolpadVersion,//10
    MeizuVersion,//11
    QianbaoVersion,//12
    AliPlatformVersion,//13
}

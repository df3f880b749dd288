using UnityEngine;

public enum SceneDetailType
{
	PVENewbie,		//0 新手场
	PVEMiddle,		//1 中级场
	PVEPro,			//2 高级场
	PVEMasterI,		//3 大师场二倍场
	PVEMasterII,	//4 大师场三倍场
	PKFree,			//5 PK体验场
	PKNormal,		//6 PK初级场
	PKPro,			//7 PK中级场
	PKTest,			//8 PK测试场
	PVPGrandPrize,	//9 PVP大奖赛
}

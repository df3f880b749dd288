using UnityEngine;

public enum BranchServerType
{
	PublicServer,		//正式服务器
	LocalTestServer,	//本地测试服务器
}

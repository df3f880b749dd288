using UnityEngine;

/// <summary>
/// 分支独立数据库
/// </summary>
public class BranchBaseSubDatabse : ScriptableObject {

	public BranchIdentifier targetBranch;

}

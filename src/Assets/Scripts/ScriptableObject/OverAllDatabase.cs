/*
 * A ScriptableObject that holds background, logo and lobby settings plus per-branch sub-databases.
 * Background lookup stops at the first id match, while branch lookup keeps the last match. Both
 * fall back to element 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverAllDatabase : ScriptableObject {

	public SceneBackgroundSetting[] backgroundSetting;
	public BackgroundAssignSetting	backgroundAssignSetting;
	public LogoSetting  logoSetting;
	public LogoSetting	lobbyInterfaceSetting;
	public BranchBaseSubDatabse[] databaseList;

	#region BackgroundDatabase
	//根据场景id 获取背景设置信息
	public SceneBackgroundSetting getBackgroundSetting(string id)
	{
		// Stops at the first id match; an unknown id gets the first setting.
		SceneBackgroundSetting sbSetting = backgroundSetting [0];
		foreach(SceneBackgroundSetting setting in backgroundSetting){
			if(setting.id == id){
				sbSetting = setting;
				break;
			}
		}
		return sbSetting;
	}
	#endregion
	#region BranchBaseSubDatabseDatabase
	//根据分支类型 获取分支分支独立数据库
	public BranchBaseSubDatabse getSubDatabse(BranchIdentifier type)
	{
		// Keeps scanning, so the last database for the branch wins; no match returns the first
		// database.
		BranchBaseSubDatabse database = databaseList [0];
		foreach(BranchBaseSubDatabse subDatabase in databaseList){
			if(type == subDatabase.targetBranch){
				database = subDatabase;
			}
		}
		return database;
	}
	#endregion
}

/*
 * Holds the scene's fish formations and runs one during a fish tide. StartFormation gives
 * FishManager the server's fish ids, activates each group of the formation whose id matches, and
 * lets each group create fish through FM.CreatFormationFish. EndFormation cleans those groups up
 * and forgets them. Awake registers the instance as GameCenter.FFM.
 */
using SWS;
using UnityEngine;

/// <summary>
/// 鱼阵管理：场景里的鱼阵(FishFormationGroupControl)和它们的路线都在这个物体下面
/// </summary>
public class FishFormaitionManager : MonoBehaviour
{
	/// <summary>
	/// 场景里的鱼阵，鱼潮开始时按id开始其中一个
	/// </summary>
	public FormationControlInfo[] formationList;

	//正在游的鱼阵的鱼阵组
	private FishFormationGroupControl[] nowControlList = new FishFormationGroupControl[0];

	void Awake()
	{
		GameCenter.FFM = this;
	}

	/// <summary>
	/// 座位在上方时翻转所有鱼阵路线，和PathControl.ReverseAllPath一样，之后再旋转本物体
	/// </summary>
	public void ReverseAllPath()
	{
		foreach (PathManager p in GetComponentsInChildren<PathManager>(true))
		{
			// Only the x angle is negated; the y and z angles stay as they are.
			p.transform.localEulerAngles = new Vector3(-p.transform.localEulerAngles.x, p.transform.localEulerAngles.y, p.transform.localEulerAngles.z);
		}
	}

	/// <summary>
	/// 鱼潮开始：鱼阵的每个鱼阵组用FishManager生成鱼，鱼的id按生成顺序取服务器给的id
	/// </summary>
	public void StartFormation(string formationId, string[] fishIdList)
	{
		GameCenter.FM.SetFormationFishId(fishIdList);
		// Fish ids are handed over before any group creates fish, so the fish take them in
		// creation order. A null controlList becomes an empty array, so nothing starts.
		nowControlList = System.Array.Find(formationList, f => f.id == formationId).controlList ?? new FishFormationGroupControl[0];
		foreach (FishFormationGroupControl control in nowControlList)
		{
			control.gameObject.SetActive(true);
			control.InitFishFormation(GameCenter.FM.CreatFormationFish, 0, GameCenter.SceneReverse, false);
		}
	}

	/// <summary>
	/// 鱼潮结束：移除鱼阵剩下的鱼
	/// </summary>
	public void EndFormation()
	{
		foreach (FishFormationGroupControl control in nowControlList)
		{
			control.CleanUp();
		}
		nowControlList = new FishFormationGroupControl[0];
	}
}

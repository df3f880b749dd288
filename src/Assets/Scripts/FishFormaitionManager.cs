using SWS;
using UnityEngine;

/// <summary>
/// 鱼阵管理：场景里的鱼阵(FishFormationGroupControl)和它们的路线都在这个物体下面
/// </summary>
public class FishFormaitionManager : MonoBehaviour
{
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
			p.transform.localEulerAngles = new Vector3(-p.transform.localEulerAngles.x, p.transform.localEulerAngles.y, p.transform.localEulerAngles.z);
		}
	}
}

/*
 * A null fish clears the remembered id and hides the bar. A different fish, or a hidden bar, sets
 * the icon and shows it, so repeated calls for the same fish change nothing.
 */
using UnityEngine;

/// <summary>
/// 锁定鱼条 : 炮台锁定鱼时显示那条鱼的图标, 没有锁定时隐藏
/// </summary>
public class LockBarControl : MonoBehaviour
{
	public	GameObject	holder;
	public	UISprite	fishIcon;
	private	string		nowFishId;

	public	void	setLockFish(FishControl fish)
	{
		if(fish == null)
		{
			nowFishId = null;
			if(holder.activeSelf)
			{
				holder.SetActive(false);
			}
			return;
		}
		if(fish.id != nowFishId || !holder.activeSelf)
		{
			nowFishId = fish.id;
			fishIcon.spriteName = fish.fishInfo.icon;
			holder.SetActive(true);
		}
	}
}

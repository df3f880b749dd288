/*
 * Opens the fish pool window inside the shared holder and refreshes its fish, with an optional
 * selected fish. The pop-in scale tween plays only when the window was hidden. FishPoolWindow
 * refreshes reach the window only while it is visible, and other types go to the base class.
 */
using UnityEngine;

public class AquariumWindowControl : WindowControl {

	/// <summary>
	/// 水族馆(旧鱼池)界面
	/// </summary>
	public WindowFishPool windowFishPool;
	public GameObject buttonBackToLobby;

	public override void OnRefreshSpecial(WindowType type, params object[] list)
	{
		switch (type)
		{
			case WindowType.FishPoolWindow:
				if (windowFishPool.gameObject.activeSelf)
				{
					windowFishPool.UpdateAllPoolFish();
				}
				break;
			default:
				base.OnRefreshSpecial(type, list);
				break;
		}
	}

	public void OpenWindowFishPool()
	{
		// Passing null opens the pool with no fish selected.
		LookFish(null);
	}

	public void CloseWindowFishPool()
	{
		windowFishPool.gameObject.SetActive(false);
		closeWindow();
	}

	//点选池中的鱼: 打开鱼池界面并选中这条鱼
	public void LookFish(PoolFish fish)
	{
		openWindow();
		if (!windowFishPool.gameObject.activeSelf)
		{
			windowFishPool.transform.localScale = Vector3.one;
			windowFishPool.gameObject.SetActive(true);

			iTween.ScaleFrom(windowFishPool.gameObject, iTween.Hash("scale", Vector3.one / 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBounce));
		}
		windowFishPool.UpdateAllPoolFish(fish);
	}
}

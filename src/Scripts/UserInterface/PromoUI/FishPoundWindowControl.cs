/*
 * Opens, refreshes and closes the fish pond window around the shared openWindow/closeWindow calls.
 * It animates the window in with an iTween bounce and refreshes its pool contents only while the
 * window is visible.
 */
using UnityEngine;

public class FishPoundWindowControl : WindowControl {

    /// <summary>
    /// 鱼池界面
    /// </summary>
    public WindowFishPound windowFishPound;
    public GameObject buttonBackToLobby;
    public override void OnRefreshSpecial(WindowType type, params object[] list)
    {
        switch(type)
        {
            case WindowType.FishPoundWindow:
                if (windowFishPound.gameObject.activeSelf)
                {
                    windowFishPound.UpdateAllPoolFish();
                }
                break;
        }
    }

    public void OpenWindowFishPool() {
        openWindow();
        if (!windowFishPound.gameObject.activeSelf) {
            // ScaleFrom tweens from one tenth back to the current scale. The scale is therefore
            // reset to one first, so the window settles at full size.
            windowFishPound.transform.localScale =Vector3.one;
            windowFishPound.gameObject.SetActive(true);
            
            iTween.ScaleFrom(windowFishPound.gameObject, iTween.Hash("scale", Vector3.one / 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBounce));
            windowFishPound.UpdateAllPoolFish();
            windowFishPound.interfaceForFishPound.UIFISHPOUND.LookFish(null);
        }
    }

    public void CloseWindowFishPool()
    {
        windowFishPound.gameObject.SetActive(false);
        closeWindow();
    }

    public void LookFish(PoolFish fish) {
        openWindow();
    }
}

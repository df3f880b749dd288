/*
 * Drives the aquarium screen. Start caches the fish pool interface and uses InvokeRepeating to
 * refresh user assets and fry items once a second. Update waits until the pool interface is
 * initialized, then ends the loading overlay and hides the back button, once. Fry slots are shown
 * up to the count the pool manager reports, and each is wired to request a birth by item id. Arrow
 * buttons cycle the tip pages with wraparound. Loading, alert and item-popup hooks all recompute
 * whether pool fish are visible.
 */
using UnityEngine;

public class UIAquarium : MonoBehaviour
{
	public UISprite userIcon;
	public UILabel coinLabel;
	public UILabel diamondLabel;
	public UILabel dustLabel;
	public UILabel poolCapacityLabel;
	public UILabel honorLabel;

	public GameObject dustTip;

	public GameObject fishPoolTipHolder;
	public GameObject[] fishPoolTips;

	public GameObject buttonLeft;
	public GameObject buttonRight;
	public GameObject buttonFishPound;

	public UIFryItem[] fryItems;
	public UIGrid fryGrid;

	public UIGetItemControl getItemControl;


	private int currentVipIndex = 0;

	/// <summary>
	/// Latched on the first frame the pool is initialized, so the loading end and back-button hide
	/// run only once.
	/// </summary>
	private bool waitInitEnd = false;

	private FishPoolInterface fishPoolInterface;

	void Start ()
	{
		fishPoolInterface = GameCenter.InterfaceForFishPool;

        buttonFishPound.SetActive(GameCenter.NowBranchSetting.lobbySetting.isShowingNewFishPool);

		if (!GameCenter.GetUserSignRecorder(UserSignRecorderType.IsFinishFirstFishPoolIntro))
        {
			GameCenter.SetUserSignRecorder(UserSignRecorderType.IsFinishFirstFishPoolIntro, true);
		}
		
		// Calls SetUserInfo now and then every second, by its string name, so renaming that method
		// stops the refresh.
		InvokeRepeating ("SetUserInfo", 0, 1);
	}

	
	void Update ()
	{
		if (fishPoolInterface.isInit && !waitInitEnd)
        {
			waitInitEnd = true;
			GameCenter.WINDOW.LoadingEnd();
			// The cast assumes the current window is an AquariumWindowControl and throws
			// otherwise.
			AquariumWindowControl aqWindow = (AquariumWindowControl)GameCenter.WINDOW;
			aqWindow.buttonBackToLobby.SetActive(false);
		}
	}

	public void SetUserInfo()
	{
		UserData user = GameCenter.NowUser;
		// Avatar ids start at zero, so id 0 maps to sprite "head-01".
		userIcon.spriteName = "head-0" + (user.userAvatorId+1);
		coinLabel.text = user.coin.ToString();
		diamondLabel.text = user.diamond.ToString();
		dustLabel.text = user.dust.ToString();

		UpdateFryItems();
	}

	public void UpdateFryItems()
	{
		// Until the pool is initialized, the pool labels and fry slots keep their current state.
		if (fishPoolInterface.isInit)
        {
			poolCapacityLabel.text = fishPoolInterface.fishPoolManager.poolHolding.ToString() + "/" + fishPoolInterface.fishPoolManager.poolCapacity.ToString();
			honorLabel.text = fishPoolInterface.fishPoolManager.honorCount.ToString();
			
			for (int i = 0; i < fryItems.Length; i++) {
				// Slots past the list length are hidden; for example, 5 slots with 3 entries shows
				// slots 0 to 2 and hides 3 and 4.
				if(i < fishPoolInterface.fishPoolManager.fryItemCountList.Length) {
					fryItems[i].gameObject.SetActive(true);
					fryItems[i].UpdateItem(fishPoolInterface.fishPoolManager.fryItemCountList[i]);
					UIEventListener.Get(fryItems[i].gameObject).onClick = onFishPoolActionBirth;
				}else{
					fryItems[i].gameObject.SetActive(false);
				}
			}
			fryGrid.enabled = true;
		}
	}

	public void clickLeftArrow()
	{
		// Moving left from the first page wraps to the last; with 4 tips, index 0 becomes 3.
		if (currentVipIndex == 0) {
			currentVipIndex = fishPoolTips.Length-1;
		}else{
			currentVipIndex--;
		}
		updateFishPoolTip(currentVipIndex);
	}

	public void clickLRightArrow()
	{
		// Moving right from the last page wraps back to index 0.
		if (currentVipIndex == fishPoolTips.Length-1) {
			currentVipIndex = 0;
		} else {
			currentVipIndex++;
		}
		updateFishPoolTip (currentVipIndex);
	}

	private void updateFishPoolTip(int index)
	{
		currentVipIndex = index;
		for (int i = 0; i < fishPoolTips.Length; i++)
        {
			// SetActive is called only when a page's state has to change.
			if(fishPoolTips[i].activeSelf != (i==currentVipIndex))
            {
				fishPoolTips[i].SetActive(i==currentVipIndex);
			}
		}
	}	
	
	public void GotoLobby()
	{
		GameCenter.GotoLobbyScene();
	}

	public void GotoFishPound()
	{
		GameCenter.GotoFishPool();
	}

	public void ShowFishPoolTip()
	{
		fishPoolTipHolder.SetActive (true);
		updateFishPoolTip (0);
	}

	public void HideFishPoolTip()
	{
		fishPoolTipHolder.SetActive (false);
	}

	public void onFishPoolCapactiyUpgrade()
	{
        GameCenter.InterfaceForFishPool.onFishPoolCapactiyUpgrade();
	}

	public void OnBlackScreenLoadingStart()
    {
		setFishPoolFishActive();
	}

	public void OnBlackScreenLoadingEnd()
    {
		setFishPoolFishActive();
	}

	public void OnAlertStart()
    {
		setFishPoolFishActive();
	}

	public void OnAlertEnd()
    {
		setFishPoolFishActive();
	}

	public void ShowDustTip()
	{
		dustTip.SetActive(true);
	}

	public void CloseDustTip()
	{
		dustTip.SetActive(false);
	}

	public void setFishPoolFishActive()
    {
		AquariumWindowControl aqWindow = (AquariumWindowControl)GameCenter.WINDOW;
		if (aqWindow.windowFishPool.gameObject.activeSelf)
        {
			// Fish show only while there is no loading screen, alert or item popup; each of the
			// four hooks above calls this.
			aqWindow.windowFishPool.SetFishGoActive(!GameCenter.WINDOW.IsOnLoading() && !GameCenter.ALERT.IsOnAlert() && !getItemControl.IsOnGetItem());
		}
	}

	public void onFishPoolActionBirth(GameObject go)
	{
		// The clicked object must carry a UIFryItem; that item's id is sent.
		fishPoolInterface.onFishPoolActionBirth(((UIFryItem)go.GetComponent<UIFryItem>()).GetSelfIwc().id);
	}

}

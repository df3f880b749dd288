/*
 * Runs the fish pound screen. Start caches the user, sets the avatar and shows the intro tips
 * once, guarded by a per-user flag. InitEnd ends loading, hides the lobby button and binds the fry
 * slot clicks. After that, Update refreshes the fry slots, attributes, resource labels and hungry
 * tip every frame from fishPoundInterface.fishPoundManger and NowUser. The loading and alert hooks
 * call setFishPoolFishActive, which hides the pound's fish while loading, an alert or the get-item
 * display is showing.
 */
using UnityEngine;

public class UIFishPound : MonoBehaviour 
{
	public UISprite userIcon;
	
	public UILabel coinLabel;
	public UILabel diamondLabel;
	public UILabel foodLabel;
	public UILabel poolCapacityLabel;

	public GameObject hungryTip;

	public GameObject fishPoundTipHolder;
	public GameObject[] fishPoundTips;

	public GameObject buttonLeft;
	public GameObject buttonRight;

	public GameObject buttonOldFishPool;

	public UIFryItem[] fryItems;

	public UILabel attributeLvLabel;
	public UILabel[] attributes;

	public UIGrid fryGrid;

	public UIFishPoundItem selectFishItem;

	public UIGetItemControl getItemControl;

	private int currentVipIndex = 0;

	/// <summary>
	/// Update reads fishPoundInterface data, so it stays idle until InitEnd sets this.
	/// </summary>
	private bool waitInitEnd = false;

	public FishPoundInterface fishPoundInterface = null;

	private UserData nowUser;


	void Start () 
	{	
		nowUser = GameCenter.NowUser;

		buttonOldFishPool.SetActive (GameCenter.NowBranchSetting.lobbySetting.isShowingOldFishPool);

		userIcon.spriteName = "head-0" + (nowUser.userAvatorId + 1);

		if (!GameCenter.GetUserSignRecorder (UserSignRecorderType.IsFinishFirstFishPoundIntro)) {
			ShowFishPoundTip ();
			// The flag is saved right after the first showing, so later visits skip the tips.
			GameCenter.SetUserSignRecorder (UserSignRecorderType.IsFinishFirstFishPoundIntro, true);
		}

	}
	void Update () 
	{
		if (waitInitEnd) {
			UpdateFryItems ();
			SetAttribute ();
			SetUserInfo ();
			// The hungry tip shows whenever fullFeedFoodCost is non-empty.
			hungryTip.SetActive (fishPoundInterface.fishPoundManger.fullFeedFoodCost.Length > 0);
		}
	}

	public void InitEnd()
	{
		waitInitEnd = true;
		FishPoundWindowControl control = GameCenter.WINDOW as FishPoundWindowControl;

		GameCenter.WINDOW.LoadingEnd ();
		control.buttonBackToLobby.SetActive (false);

		for (int i = 0; i < fryItems.Length; i++) {
			if (i < fishPoundInterface.fishPoundManger.fryItemCountList.Length) {
				fryItems [i].gameObject.SetActive (true);
				fryItems [i].UpdateItem (fishPoundInterface.fishPoundManger.fryItemCountList [i]);
				// Clicks are bound only here; UpdateFryItems later shows, hides and redraws slots
				// without rebinding them.
				UIEventListener.Get (fryItems [i].gameObject).onClick = onFishPoolActionBirth;
			} else {
				fryItems [i].gameObject.SetActive (false);
			}
		}
	}

	public void SetAttribute()
	{
	
		// The cast drops any fraction of passivity_total.
		int all = (int)(GameCenter.NowUser.passivity_total);
		attributeLvLabel.text = "属性LV" + all;

		for (int i = 0; i < attributes.Length; i++) {
			
			if (i < GameCenter.NowUser.passivityList.Length) {
				attributes [i].gameObject.SetActive (true);
				attributes [i].text = GameCenter.NowUser.passivityList [i];
			} else {
				attributes [i].gameObject.SetActive (false);
			}

		}
	}

	public void UpdateSelectFish()
	{
		if (selectFishItem.gameObject.activeSelf) {
			selectFishItem.UpdatePoundFish (selectFishItem.nowFish);
		}
	}

	public void SetUserInfo()
	{
		coinLabel.text = nowUser.coin.ToString();
		diamondLabel.text = nowUser.diamond.ToString();
		// Food shows the first entry's count, or "0" when the list is empty.
		foodLabel.text = fishPoundInterface.fishPoundManger.fishFoodCountList.Length > 0 ? fishPoundInterface.fishPoundManger.fishFoodCountList [0].count.ToString () : "0";
		// Shown as holding over capacity, for example "12/20".
		poolCapacityLabel.text = fishPoundInterface.fishPoundManger.poolHolding.ToString () + "/" + fishPoundInterface.fishPoundManger.poolCapacity;
	}

	public void UpdateFryItems()
	{
		
		for (int i = 0; i < fryItems.Length; i++) {
			if (i < fishPoundInterface.fishPoundManger.fryItemCountList.Length) {
				fryItems [i].gameObject.SetActive (true);
				fryItems [i].UpdateItem (fishPoundInterface.fishPoundManger.fryItemCountList [i]);
			} else {
				fryItems [i].gameObject.SetActive (false);
			}
		}

	}
		

	public void clickLeftArrow()
	{
		// Paging wraps around: with three tips, left from 0 goes to 2 and right from 2 goes to 0.
		if(currentVipIndex == 0)
		{
			currentVipIndex = fishPoundTips.Length - 1;
		}
		else
		{
			currentVipIndex--;
		}

		updateFishPoundTip (currentVipIndex);
	}
	
	public void clickLRightArrow()
	{
		if(currentVipIndex == fishPoundTips.Length - 1)
		{
			currentVipIndex = 0;
		}
		else
		{
			currentVipIndex++;
		}
			
		updateFishPoundTip (currentVipIndex);
	}

	private void updateFishPoundTip(int index)
	{
		// Also stores the index, so ShowFishPoundTip resets paging to the first page.
		currentVipIndex = index;
			
		for (int i = 0; i < fishPoundTips.Length; i++) {

			// SetActive is called only on pages whose state must change.
			if (fishPoundTips [i].activeSelf != (i == currentVipIndex)) {
				fishPoundTips [i].SetActive (i == currentVipIndex);	
			}

		}
	}

	public void GotoLobby()
	{
		GameCenter.GotoLobbyScene ();
	}

	public void GotoOldFishPool()
	{
		GameCenter.GotoOldFishPool ();
	}


	public void ShowFishPoundTip()
	{
		fishPoundTipHolder.SetActive (true);
		updateFishPoundTip (0);
	}

	public void HideFishPoundTip()
	{
		fishPoundTipHolder.SetActive (false);
	}


	public void onFishPoolCapactiyUpgrade()
	{
		fishPoundInterface.onActionUpgradePound ();
	}



	public void OnBlackScreenLoadingStart()
	{
		setFishPoolFishActive ();
	}
	public void OnBlackScreenLoadingEnd()
	{
		setFishPoolFishActive ();
	}

	public void OnAlertStart()
	{
		setFishPoolFishActive ();
	}
	public void OnAlertEnd()
	{
		setFishPoolFishActive ();
	}
	public void setFishPoolFishActive()
	{
		FishPoundWindowControl control = GameCenter.WINDOW as FishPoundWindowControl;

		// Acts only while the pound window is active; its fish show only when no loading, alert or
		// get-item display is on.
		if (control.windowFishPound.gameObject.activeSelf)
			control.windowFishPound.SetFishGoActive (
				!GameCenter.WINDOW.IsOnLoading () && 
				!GameCenter.ALERT.IsOnAlert () &&
				!getItemControl.IsOnGetItem ());

	}

	public void onFishPoolActionBirth(GameObject go)
	{
		UIFryItem itemUI = go.GetComponent<UIFryItem> ();
		// Birth is requested only when that fry has a positive count; otherwise a warning box is
		// shown.
		if (itemUI.GetSelfIwc().count > 0)
			fishPoundInterface.onActionBirthFish (itemUI.GetSelfIwc().id);
		else
			GameCenter.ALERT.CreatWarningBox (GameCenter.DD.GetText("S_FishPoundNewFewCount"), null, "确认信息", "确定");
	}

	public void LookFish(PoundFish fish)
	{
		// A null fish hides the detail panel instead of drawing it.
		selectFishItem.gameObject.SetActive (fish != null);

		if(fish!=null)
			selectFishItem.UpdatePoundFish (fish);
	}

}

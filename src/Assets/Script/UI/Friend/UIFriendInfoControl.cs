/*
 * Drives the friend detail panel and its charm gift sending. ShowFriendInfo fills the labels and
 * gift slots and disables giving. Clicking a slot selects that gift and sets the count to its
 * limitNum. AddCount, MinusCount and CorrectInput keep the count at or above limitNum. They enable
 * the give button only while the user's coin can pay for the count and the bank password has six
 * or more characters. OnUsetGiveCharmGift sends nowCount of the selected gift and closes the
 * panel. Update redraws the panel when the user's second password state changes while it is open.
 */
using UnityEngine;

public class UIFriendInfoControl : MonoBehaviour 
{

	public GameObject holder;

	public GameObject hasGiftHolder;
	public GameObject noGiftHolder;

	public UISprite headIcon;
	public UISprite vipIcon;
	public UILabel nameLabel;
	public UILabel idLabel;
	public UILabel coinLabel;
	public UILabel charmLabel;
	public UILabel charmGiftVipLimitLabel;
	public UIInput giveCountInput;
	public GameObject  bankPass;
	public UIInput bankPassInput;

	public UIButton buttonChangePass;

	public UIButton buttonGive;
	public GameObject changePassHolder;
	public UIInput passwordInput;
	public UIInput passwordInputRepeat;

	public UIFriendGiftItem[] items;


	private int nowCount = 0;

	private FriendInfo nowFriendInfo;
	private CharmGiftInfo nowCharmGiftInfo;
	private bool nowSecondPwdState;

	/// <summary>
	/// A slot click sets this and ShowFriendInfo clears it. While it is false the count buttons and
	/// CorrectInput do nothing, which also keeps them from reading nowCharmGiftInfo before a gift
	/// is chosen.
	/// </summary>
	private bool  isSelectGift;
	void Start () 
	{
		foreach (var item in items) {
			UIEventListener.Get (item.gameObject).onClick = GiftItmOnClick;
		}

		charmGiftVipLimitLabel.text = "提示：赠送礼物需要达到VIP" + GameCenter.NowSystemSetting.charmGiftVipLimit;
		hasGiftHolder.SetActive (GameCenter.NowBranchSetting.lobbySetting.isShowingCharmGift);
		noGiftHolder.SetActive (!GameCenter.NowBranchSetting.lobbySetting.isShowingCharmGift);
	}

	void Update () 
	{
		// Compares against the state cached by ShowFriendInfo, so the panel redraws once per
		// change, swapping the bank password field and the change-password button.
		if (nowSecondPwdState != GameCenter.NowUser.secondPwdState && holder.activeSelf) {
			nowSecondPwdState = GameCenter.NowUser.secondPwdState;
			ShowFriendInfo (nowFriendInfo);
		}

	}

	public void ShowFriendInfo(FriendInfo info)
	{
		nowSecondPwdState = GameCenter.NowUser.secondPwdState;
		holder.SetActive (true);

		isSelectGift  = false;

		bankPass.SetActive (GameCenter.NowUser.secondPwdState);
		buttonChangePass.gameObject.SetActive (!GameCenter.NowUser.secondPwdState);
		buttonGive.isEnabled = false;
		
		nowFriendInfo = info;

		headIcon.spriteName = "head-0" + (info.avatarId+1);
		vipIcon.spriteName = "VIP" + info.vipLevel;
		nameLabel.text = info.userName;
		idLabel.text = info.puid;
		coinLabel.text = info.coin.ToString();
		charmLabel.text = info.charm.ToString();

		// Slot i takes list entry i, so the list must hold at least items.Length entries.
		if (GameCenter.NowCharmGiftList != null) {
			for (int i = 0; i < items.Length; i++) {
				items [i].UpdateFriendGiftInfo (GameCenter.NowCharmGiftList [i]);
				items[i].selectEff.SetActive (false);
			}
		}

	}

	public void CloseFriendInfo()
	{
		holder.SetActive (false);

		nowCount = 0;
		giveCountInput.value = string.Empty;
		bankPassInput.value = string.Empty;
	}

	public void AddCount()
	{
		
		if (isSelectGift && giveCountInput.value != "999") {
			
			int addBase;
			// On empty or non-numeric text TryParse leaves 0, so the field becomes 1, and
			// CorrectInput then lifts it to limitNum.
			int.TryParse (giveCountInput.value, out addBase);
			giveCountInput.value = (addBase + 1).ToString ();
			nowCount = int.Parse (giveCountInput.value);
			CorrectInput ();
		}
	}

	public void MinusCount()
	{
		if (isSelectGift) {

			int minusBase;
			int.TryParse (giveCountInput.value, out minusBase);
			// Never goes below limitNum: with limitNum 5, a value of 6 becomes 5 and a value of 5
			// stays 5.
			if (minusBase > nowCharmGiftInfo.limitNum) {
				
				giveCountInput.value = (minusBase - 1).ToString ();

				nowCount = int.Parse (giveCountInput.value);

			} else {
				giveCountInput.value = nowCharmGiftInfo.limitNum.ToString();
				nowCount = nowCharmGiftInfo.limitNum;
			}



			CorrectInput ();
		}

	}

	public void CorrectInput()
	{
		if (holder.activeSelf && isSelectGift) {
		
			
			if (giveCountInput.value.Length > 0) {

				if (int.Parse (giveCountInput.value) < nowCharmGiftInfo.limitNum) {
					giveCountInput.value = nowCharmGiftInfo.limitNum.ToString ();
					nowCount = nowCharmGiftInfo.limitNum;
				} else {
					nowCount = int.Parse (giveCountInput.value);
				}



				// Integer division gives how many gifts the coin buys: 1000 coin at worth 30
				// allows counts up to 33.
				if ((int.Parse(giveCountInput.value) <= (GameCenter.NowUser.coin/nowCharmGiftInfo.worth))
					&&bankPassInput.value.Length>=6) 
				{
					if (!buttonGive.isEnabled) 
					{
						buttonGive.isEnabled = true;
					}
				} else 
				{
					if (buttonGive.isEnabled) 
					{
						buttonGive.isEnabled = false;
					}
				}


			} else 
			{
				buttonGive.isEnabled = false;
			}

	
		}

	}


	public void GiftItmOnClick(GameObject go)
	{
		isSelectGift = true;

		foreach (var item in items) 
		{
			if (item.gameObject == go) 
			{
				item.selectEff.SetActive (true);
				nowCharmGiftInfo = item.GetNowCharmGiftInfo();
				nowCount = nowCharmGiftInfo.limitNum;
				giveCountInput.value =nowCharmGiftInfo.limitNum.ToString();
				CorrectInput ();
			} else {
				item.selectEff.SetActive (false);
			}
		}
	}
				

	public void ShowChangePass()
	{
		changePassHolder.SetActive (true);
	}

	public void CloseChangePass()
	{
		changePassHolder.SetActive (false);
		passwordInput.value = string.Empty;
		passwordInputRepeat.value = string.Empty;
	}

	public void OnUserChangeSecondPass()
	{

		if (passwordInput.value.Length < 6) {
			registerWrongInfo ("信息错误，密码长度不足6位！");

		} else if (passwordInput.value != passwordInputRepeat.value) {
			registerWrongInfo ("信息错误，新密码输入不一致！");
		} else {
			GameCenter.onUserLobbyQuickModifySecondPass (passwordInput.value);
			CloseChangePass ();
		}

	}

	private void registerWrongInfo(string text)
	{
		GameCenter.ALERT.CreatWarningBox (text, null, "提示", "确定");
	}

	public void OnUsetGiveCharmGift()
	{
		
		// Sends nowCount as last set by the count handlers, not a fresh parse of the input field.
		GameCenter.onUserSendCharmGift (nowFriendInfo.puid, nowCharmGiftInfo.id, nowCount, bankPassInput.value);
		CloseFriendInfo ();
	}




}

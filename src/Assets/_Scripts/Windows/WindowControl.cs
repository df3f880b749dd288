/*
 * Shows and hides the game's popup windows (upgrade, shop, settings, battery and first-pay) under
 * one shared holder object, and also drives a loading overlay and forwards world messages. It
 * registers itself with GameCenter in Awake. OnRefresh and OnOnpenWindow dispatch on a WindowType.
 * The isShowingUpgrade and isShowingBattery flags record which window the shop was opened over, so
 * CloseShop can restore that window instead of hiding the holder. Many members are empty virtual
 * hooks that do nothing unless a subclass overrides them.
 */
using System;
using UnityEngine;

public class WindowControl : MonoBehaviour
{
	public GameObject holder;
	public WindowUpgrade windowUpgrade;
	public WindowShop windowShop;
	public WindowSetting windowSetting;
	public WindowBattery windowBattery;

	//公共
	public WorldMessage worldMessage;
	public GameObject loading;
	public UIGetItemControl getItemControl;
	public UILabel loadingTipLabel;
	public GameObject LoadingCloseButton;

	//首冲
	public GameObject firstPayHolder;
	public GameObject firstPayButton;
	public GameObject firstPayView;
	public GameObject firstPayMentHolder;

	//状态
	bool webViewIsFullScreen;//网页模式为全屏
	/// <summary>
	/// These are set when the upgrade or battery window opens and cleared when it closes; CloseShop
	/// reads them to decide what to show next.
	/// </summary>
	bool isShowingUpgrade = false;
	bool isShowingBattery = false;

	//操作
	event Action _Upgrade; //强化
	#region	
	void Awake()
	{
		GameCenter.RegistUIWindow(this);
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	#endregion
	public void OnInit(Action upgrade)//强化
    {
        _Upgrade = upgrade;
    }

	/// <summary>
	/// A window is refreshed only if it is active. Any type not listed goes to OnRefreshSpecial,
	/// where ShopWindow reloads its items and ends loading.
	/// </summary>
	public virtual void OnRefresh(WindowType type)
	{
		switch (type)
		{
			case WindowType.UpgradeWindow:
			{
				if (windowUpgrade.gameObject.activeSelf)
				{
					windowUpgrade.UpgradeEffect();
				}

				break;
			}
			case WindowType.ShopWindow:
			{
				if (windowShop.gameObject.activeSelf)
				{
					windowShop.UpdateVipInfo();
				}

				break;
			}
			case WindowType.BatteryManager:
			{
				if (windowBattery.gameObject.activeSelf)
				{
					windowBattery.UpdateBatteryState();
				}

				break;
			}
			default:
			{
				OnRefreshSpecial(type);
				break;
			}
		}
	}
        
	/// <summary>
	/// Only UpgradeWindow is handled; other types do nothing unless a subclass overrides this.
	/// </summary>
	public virtual void OnOnpenWindow(WindowType type, params object[] list)
	{
		switch (type)
		{
			case WindowType.UpgradeWindow:
				{
					openWindowUpgrade();
					break;
				}
		}
	}
	public virtual void OnRefreshSpecial(WindowType type, params object[] list)
	{
		switch (type)
		{
			case WindowType.ShopWindow:
				{
					if (windowShop.gameObject.activeSelf)
					{
						windowShop.UpdateItems();
						// Pairs with the LoadingStart in openShop, which runs while market data is
						// requested.
						GameCenter.WINDOW.LoadingEnd();
					}
					break;
				}
		}
	}
        
	public virtual void OnOpenWindowSpecial(WindowType type, params object[] list)
	{
		switch (type)
		{

		}
	}

	#region open window

	/// <summary>
	/// Every window is a child of this holder, and a child shows only while its parent is active.
	/// </summary>
	public void openWindow()
	{
		holder.SetActive(true);
	}

	public void openWindowUpgrade()
	{
		openWindow();
		windowUpgrade.gameObject.SetActive(true);

		isShowingUpgrade = true;

		// Pops the window in from one tenth of its scale over 0.3 s with an overshoot ease. The
		// same animation is used for every window here.
		iTween.ScaleFrom(windowUpgrade.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		windowUpgrade.UpdateUpgradeItems();
	}

	public void openWindowSetting()
    {
        openWindow();
        windowSetting.gameObject.SetActive(true);
        windowSetting.CheckSoundSetting();
        
        iTween.ScaleFrom(windowSetting.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    public void closeWindowSetting()
	{
        windowSetting.gameObject.SetActive(false);
        closeWindow();
    }


	#endregion

	#region close window

	/// <summary>
	/// Hides every child window at once, but does not clear the showing flags.
	/// </summary>
	public void closeWindow()
	{
		holder.SetActive(false);
	}

	public void closeWindowUpgrade()
	{
		windowUpgrade.gameObject.SetActive(false);
		isShowingUpgrade = false;
		closeWindow();
	}

	#endregion

	#region 充值

	/// <summary>
	/// Does nothing while the holder is already active, so repeated calls don't restart the
	/// animation.
	/// </summary>
	public void ShowFirstPayView()
	{
		if (!firstPayHolder.activeSelf)
		{
			firstPayHolder.SetActive(true);
			firstPayView.SetActive(true);
			iTween.ScaleFrom(firstPayView, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		}
	}
	
	
	public void CloseFirstPayView()
	{
		firstPayView.SetActive(false);
		firstPayHolder.SetActive(false);
	}

	public void OnEvroTixUserChargeFirstChargePackage()
	{
		GameCenter.onEvroTixUserChargeFirstChargePackage(ChargePlatType.Direct);
	}

	/// <summary>
	/// Closes the payment choice and the first-pay view before sending the charge request with the
	/// Ali platform type.
	/// </summary>
	public void FirstPayAli()
	{
		ClosePayMent();
		CloseFirstPayView();
		GameCenter.onEvroTixUserChargeFirstChargePackage(ChargePlatType.Ali);
	}

	public void FirstPayWeChat()
	{
		ClosePayMent();
		CloseFirstPayView();
		GameCenter.onEvroTixUserChargeFirstChargePackage(ChargePlatType.WeChat);
	}


	public void ClosePayMent()
	{
		firstPayMentHolder.SetActive(false);
	}

	public void HideFirstCharge()
	{
		firstPayButton.SetActive(false);
	}

	/// <summary>
	/// While the branch's lobby setting shows first charge, the coin button opens the first-pay
	/// view instead of the shop. OnlyOpenShopCoin skips this check.
	/// </summary>
	public void OpenShopCoin()
	{
		if (GameCenter.NowBranchSetting.lobbySetting.isShowingFirstCharge)
		{
			GameCenter.WINDOW.ShowFirstPayView();
		}
		else
		{
			openShop(ShopViewType.Coin);
		}

	}

	public void OnlyOpenShopCoin()
	{
		openShop(ShopViewType.Coin);
	}

	public void OpenShopDiamond()
	{
		openShop(ShopViewType.Diamond);
	}

	public void OpenShopVip()
	{
		openShop(ShopViewType.Vip);
	}	
	public void OpenShopPackage()
	{
		openShop(ShopViewType.Package);
	}

	/// <summary>
	/// Upgrade and battery windows are hidden without clearing their flags, so CloseShop can bring
	/// the right one back.
	/// </summary>
	void openShop(ShopViewType type)
	{
		if (windowUpgrade != null)
			windowUpgrade.gameObject.SetActive(false);

		if (windowBattery != null)
			windowBattery.gameObject.SetActive(false);
        
		ResetWindowActive();

		// Skipped when the shop is already open, so a second call does not change the view type.
		if (!windowShop.gameObject.activeSelf)
		{
			openWindow();
			windowShop.gameObject.SetActive(true);


			// ScaleFrom animates toward the current scale, so the scale is reset first in case an
			// earlier animation left it shrunk.
			windowShop.gameObject.transform.localScale = Vector3.one;

			iTween.ScaleFrom(windowShop.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f,
				"easetype", iTween.EaseType.easeOutBack));

			windowShop.showViewType = type;

			// Other branches fill the items at once. Sollaren instead shows loading with its close
			// button and requests market data first.
			if (!GameCenter.IsNowBranch(BranchIdentifier.Sollaren)) //其他分支直接刷新
			{
				windowShop.UpdateItems();
				return;
			}

			GameCenter.WINDOW.LoadingStart();
			if (LoadingCloseButton != null)
				LoadingCloseButton.SetActive(true);
			GameCenter.onEvroTixUserChargeUnionGoodsRequestMarket();
		}
	}

	public virtual void ResetWindowActive()
	{
		
	}

	/// <summary>
	/// If both flags are set, the upgrade window wins. If neither is set, the holder is hidden.
	/// </summary>
	public void CloseShop()
	{
		LoadingEnd();
		windowShop.CloseShop();
		windowShop.gameObject.SetActive(false);

		if (isShowingUpgrade)
		{
			windowUpgrade.gameObject.SetActive(true);
		}
		else if(isShowingBattery)
		{
			windowBattery.gameObject.SetActive(true);
		}
		else
		{
			closeWindow();
		}
	}

	public void OnEvroTixUserChargeUnionGoodsCancelRequestMarket()
	{
		GameCenter.onEvroTixUserChargeUnionGoodsCancelRequestMarket();
	}
	#endregion

	#region 备弹

	public void OpenBattery()
	{
		openWindow();

		windowBattery.gameObject.SetActive(true);
		isShowingBattery = true;
		iTween.ScaleFrom(windowBattery.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}

	public void CloserBattery()
	{
		windowBattery.gameObject.SetActive(false);
		isShowingBattery = false;
		closeWindow();

	}

	/// <summary>
	/// Invokes the delegate stored by OnInit; if OnInit was never called, the delegate is null and
	/// this throws.
	/// </summary>
	public void UpgradeBattery()
	{
		_Upgrade();
	}

	#endregion
	
	#region 公共

	public void LoadingStart()
	{
		loading.SetActive(true);
		// Sends to every component on the UIRoot object; DontRequireReceiver avoids an error when
		// none handles the message.
		GameObject.FindObjectOfType<UIRoot>().gameObject.SendMessage("OnBlackScreenLoadingStart",SendMessageOptions.DontRequireReceiver);
	}

	public void LoadingEnd()
	{
		if (LoadingCloseButton != null)
			LoadingCloseButton.SetActive(false);

		// Clears the tip so the next loading does not show a stale one.
		loadingTipLabel.text = string.Empty;
		loading.SetActive(false);
		GameObject.FindObjectOfType<UIRoot>().gameObject.SendMessage("OnBlackScreenLoadingEnd",SendMessageOptions.DontRequireReceiver);
	}

	public bool IsOnLoading()
	{
		return loading.activeSelf;
	}

	public void SetLoadingTip(string text)
	{
		// For example, "Connecting" is shown as "(Connecting)".
		loadingTipLabel.text = "(" + text + ")";
	}

	/// <summary>
	/// World messages are silently dropped when no WorldMessage is assigned.
	/// </summary>
	public void OnWorldSpeaker(string text)
	{
		if (worldMessage != null)
		{
			worldMessage.PlayerMessage(text);
		}
	}

	public void OnBroadcast(string text)
	{
		if (worldMessage != null)
		{
			worldMessage.SystemMessage(text);
		}
	}

	public void OnScreenBarrage(string userName, int type, IdWithCount item, string desc = null)
	{		
		if (worldMessage != null)
		{
			worldMessage.addGetInfo(userName, type, item, desc);
		}
	}

	public void ResetScanCodeCam()
	{
	}

	public void GetVipItemResult(IdWithCount[] iwcs)
	{
		getItemControl.ShowEffect(iwcs, null);
	}

	// 推送每个用户的报名人数
    public virtual void UpdatePvpSignUpUserCount(int count)
    {
        
    }

    /// <summary>
    /// This and the hooks below are empty here, so results passed to them are ignored unless a
    /// subclass overrides them.
    /// </summary>
    public virtual void ResultForPVPGrandInfo(PvpGrandQueryInfo info)
    {
        
    }
    
    /// <summary>
    ///  更新修改密码结果
    /// </summary>
    public virtual void ResultForModifyLoginPass()
    {
        
    }

    /// <summary>
    /// 发送绑定手机验证码结果
    /// </summary>
    public virtual void SendPhoneCodeForBindResult()
    {
        
    }
    
    /// <summary>
    /// 更新绑定手机按钮结果
    /// </summary>
    public virtual void BindPhoneResult(bool bindResult)
    {
        
    }
    #endregion

    public void OnAlertStart()
    {
    }

    public void OnAlertEnd()
    {
    }

    /// <summary>
    /// 推送打折卷结果
    /// </summary>
	public virtual void ResultForPKTicketInfo(PKTicketInfo[] infos, int index = 11)
	{
		
	}

	/// <summary>
	/// Empty hook; it does nothing unless overridden.
	/// </summary>
	public virtual void UpdateUserInfo()
	{
		
	}
}

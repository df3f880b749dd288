/*
 * Drives the shop window: the tab toggles choose which view is current in showViewType.
 * UpdateItems fills the diamond and coin goods slots from the current branch settings and then
 * re-applies that view through ShowShop. The VIP panel shows charge progress toward the next level
 * and a tier tip the user can browse with arrows. ShowPayment stores the chosen goods in nowInfo,
 * and the WeChat or Alipay handlers later charge that stored item according to showViewType, so
 * ShowPayment must run first. Branch, user and VIP data are read from GameCenter on each call.
 */
using UnityEngine;
using System;



public class WindowShop : MonoBehaviour 
{
	public ShopViewType showViewType;
	public UILabel moneyLabel;
	public UILabel moneyTypeLabel;
	
	public UISprite nowVipTag;
	public UISprite nextVipTag;
	public UIProgressBar progress;
	public UILabel progressLabel;
	public GameObject tipHolder;
	
	
	
	public GameObject paymentHolder;
	public UILabel aliInfoLabel;
	public UILabel wxInfoLabel;
	

	

	public GameObject selectPayment;

	public UIToggle toggleCoin;
	public UIToggle toggleDiamond;
	public UIToggle toggleVip;
	public UIToggle toggleGeneral;
	public UIToggle toggleIAP;
	

	
	
	public GameObject buttonFinishHeePay;
	public UILabel paymentMoneyLabel;
	
	public GameObject[] vipTips;
	public UITexture[] vipTextures;
	public UILabel[] vipDescs;
	public GameObject vipInfoHolder;

	public UIButton buttonGift;
	public UIButton buttonDayReward;

	public GameObject sollarenPayWaiting;
	//update 
	public GameObject CoinView;
	public GameObject CoinIAPView;
	public GameObject DiamondView;
	public GameObject VipView;
	public GameObject PackageView;
	public GameObject CLPCCoinView;

	public UIShopItem[] coinGeneralItems;
	public UIShopItem[] coinIAPItems;
	public UIShopItem[] diamondItems;

	private GameObject CoinGrid ;
	public GameObject weChatCodeHolder;
	public UITexture weChatCodeImage;
	/// <summary>
	/// Index of the VIP tip on display, kept in 0–8; tip index i shows the tier fetched as VIP
	/// level i+1.
	/// </summary>
	private int currentVipIndex = 0;

	// Use this for initialization
	void Start () 
	{
		BranchSetting info=GameCenter.NowBranchSetting;
		moneyTypeLabel.text=info.currencySetting.unitName;

		
		
		// Slot 0 gets the cover of VIP level 1, slot 1 that of level 2, and so on, matching the
		// index+1 lookup in updateVipTip.
		for(int vip=0; vip<vipTextures.Length; vip++)
		{
			VIPInfo vipinfo=GameCenter.GD.GetVipInfo(vip+1);
			AsyncImageDownload.Instance.SetAsyncImage(vipinfo.coverImage,vipTextures[vip]);
		}
		
		UpdateVipInfo();
	}
	
	// Update is called once per frame
	void Update () 
	{
			
	}
	
	public void CloseShop()
	{
		// Clears every tab toggle and hides every view so the shop reopens with nothing selected.
		this.toggleCoin.Set(false,true);
		this.toggleDiamond.Set(false,true);
		this.toggleVip.Set(false,true);
		this.toggleGeneral.Set(false,true);
		this.toggleIAP.Set(false,true);
		this.selectPayment.SetActive(false);
		this.buttonFinishHeePay.SetActive(false);
		this.CoinView.SetActive(false);
		this.CoinIAPView.SetActive(false);
		this.DiamondView.SetActive(false);
		this.VipView.SetActive(false);
		this.PackageView.SetActive(false);;

		// Returning to Idle lets the next Show call pass its view-changed guard, even for the tab
		// that was open last.
		showViewType=ShopViewType.Idle;
	}
	
	public void ShowCoin()
	{
		// Acts only when the coin toggle is already on and the view differs, so a repeated toggle
		// callback for the same tab does no work; the assignment below leaves the toggle on.
		if(toggleCoin.value&&showViewType!=ShopViewType.Coin)
		{
			showViewType=ShopViewType.Coin;
			this.toggleCoin.value=true;
		}
	}

	public void ShowCoinIAP()
	{
		if(toggleIAP.value&&showViewType!=ShopViewType.CoinIAP)
		{
			showViewType=ShopViewType.CoinIAP;
			this.toggleIAP.value=true;
		}
	}
	
	public void ShowDiamond()
	{
		if(toggleDiamond.value&&showViewType!=ShopViewType.Diamond)
		{
			showViewType=ShopViewType.Diamond;
			// Switching to diamonds hides the payment chooser and the IAP coin view.
			this.selectPayment.SetActive(false);
			this.toggleDiamond.value=true;
			this.CoinIAPView.SetActive(false);
		}
	}

	public void ShowVip()
	{
		if(toggleVip.value&&showViewType!=ShopViewType.Vip)
		{
			showViewType=ShopViewType.Vip;
			this.selectPayment.SetActive(false);
			this.toggleVip.value=true;
			this.CoinIAPView.SetActive(false);
			// Recomputes progress and the tip each time the VIP tab is entered, since the user's
			// charge total may have changed.
			UpdateVipInfo();
		}
	}
	
	public void ShowPackage()
	{
		// Unlike the other tabs, this sets the view with no toggle check or change.
		showViewType=ShopViewType.Package;
	}
	
	public void UpdateItems()
	{
		BranchSetting branchInfo=GameCenter.NowBranchSetting;
		moneyTypeLabel.text=branchInfo.currencySetting.unitName;

		// Each diamond slot is shown and filled while a matching goods entry exists and is hidden
		// past it; e.g. 6 slots with 4 goods leave slots 4 and 5 hidden.
		for(int i=0;i<diamondItems.Length; i++)
		{
			if(i<branchInfo.diamondGoodsList.Length)
			{
				diamondItems[i].gameObject.SetActive(true);
				diamondItems[i].UpdateItemInfo(branchInfo.diamondGoodsList[i]);
			}
			else
			{
				diamondItems[i].gameObject.SetActive(false);
			}
		}
        //evrotix
        if (branchInfo.type == BranchIdentifier.EvroTix)
        {
            // For this branch the coin tab's first toggled object becomes CLPCCoinView, and the
            // general coin slots are left untouched.
            toggleCoin.GetComponent<UIToggledObjects>().activate[0] = CLPCCoinView;
        }
        else //others
        {
            // Same show-or-hide fill as the diamond slots, using the Android goods list.
            for (int i = 0; i < coinGeneralItems.Length; i++)
            {
                if (i < branchInfo.androidGoodsList.Length)
                {
                    coinGeneralItems[i].gameObject.SetActive(true);
                    coinGeneralItems[i].UpdateItemInfo(branchInfo.androidGoodsList[i]);
                }
                else
                {
                    coinGeneralItems[i].gameObject.SetActive(false);
                }
            }
        }
        // Re-applies the current tab so the freshly filled view is shown.
        ShowShop(showViewType);
    }
    public void ShowShop(ShopViewType type)
    {
        // Idle and CoinIAP have no case and change nothing; Package only breaks.
        switch (type)
        {
            case ShopViewType.Coin:
                // Both branches switch the coin tab on; only the non-EvroTix branch also hides the
                // payment chooser.
                if(GameCenter.NowBranchSetting.type == BranchIdentifier.EvroTix)
                {
                    toggleCoin.value = true;
                }
                else
                {
                    this.selectPayment.SetActive(false);
                    this.toggleCoin.value = true;
                }
                break;
            case ShopViewType.Diamond:
                this.selectPayment.SetActive(false);
                this.toggleDiamond.value = true;
                this.CoinIAPView.SetActive(false);
                break;
            case ShopViewType.Vip:
                this.toggleVip.value = true;
                this.CoinIAPView.SetActive(false);
                UpdateVipInfo();
                break;
            case ShopViewType.Package:
                break;
        }
    }
    public void UpdateVipInfo()
	{
		UserData user=GameCenter.NowUser;
		// The current tag's sprite name is built from the level, e.g. level 3 gives "VIP3", while
		// the next tag uses the name stored in the VIP table.
		nowVipTag.spriteName="VIP"+user.vipLevel.ToString();
		
		// Levels below 9 have a next tier to progress toward; 9 and above are treated as maxed.
		if(user.vipLevel<9)
		{
			VIPInfo nextVipInfo=GameCenter.GD.GetVipInfo(user.vipLevel+1);
			nextVipTag.spriteName=nextVipInfo.name;
			
			float charged=user.totalCharge;
			float chargeNeeded=nextVipInfo.chargeNeed;
			CurrencyBranchSetting setting=GameCenter.NowBranchSetting.currencySetting;
			// Charge amounts are scaled by preRmbCount for display and printed with no decimals;
			// e.g. totalCharge 30, chargeNeed 100 and preRmbCount 10 give "300/1000", a bar at 0.3
			// and 700 still to pay.
			progressLabel.text=(charged*setting.preRmbCount).ToString("f0")+"/"+(chargeNeeded*setting.preRmbCount).ToString("f0");
			progress.value=charged/chargeNeeded;
			moneyLabel.text=((chargeNeeded-charged)*setting.preRmbCount).ToString("f0");




			// Opens the tip on index vipLevel, which updateVipTip maps to tier vipLevel+1, the
			// next level.
			currentVipIndex = user.vipLevel;
			
		}
		else 
		{
			nextVipTag.gameObject.SetActive(false);
			tipHolder.SetActive(false);
			progress.value=1.0f;
			progressLabel.text="MAX";
			// At max level the tip shows index 8, which updateVipTip maps to tier 9.
			currentVipIndex = 8;
		}
		
		updateVipTip(currentVipIndex);
	}
	
	public void clickLeftArrow()
	{
		// Steps back through the nine tip indices, wrapping from 0 to 8.
		if (currentVipIndex == 0) {
			currentVipIndex = 8;
		} else {
			currentVipIndex --;
		}

		updateVipTip(currentVipIndex);
	}
	
	public void clickLRightArrow()
	{
		// Steps forward, wrapping from 8 back to 0.
		if (currentVipIndex == 8) {
			currentVipIndex = 0;
		} else {
			currentVipIndex ++;
		}

		updateVipTip(currentVipIndex);
	}
	
	
	
	private void updateVipTip(int index)
	{
		UserData user=GameCenter.NowUser;

		
		VIPInfo vipInfo=GameCenter.GD.GetVipInfo(index+1);
		// vipTextures is indexed with the same i, so it needs at least as many entries as vipTips;
		// only the entry at index stays active.
		for(int i=0; i<vipTips.Length; i++)
		{
			// SetActive is called only when the state actually differs.
			if(vipTips[i].activeSelf!=(i==index))
			{
				vipTips[i].SetActive(i==index);
			}
			
			vipTextures[i].gameObject.SetActive(i==index);
		}
		
		// Fills one label per benefit line and hides the spare labels; e.g. 5 labels with 3
		// benefits hide labels 3 and 4.
		for(int i=0; i<vipDescs.Length; i++)
		{
			if(i < vipInfo.benefit.Length)
			{
				vipDescs[i].text = vipInfo.benefit[i];
				vipDescs[i].gameObject.SetActive(true);
			}
			else 
				vipDescs[i].gameObject.SetActive(false);
				
		}

		// Both reward buttons work only when their prize flag equals 1 and the tier on display
		// matches the user's own level, so browsing other tiers disables them.
		buttonGift.isEnabled = user.vipUpPrize==1&&vipInfo.index==user.vipLevel;
		buttonDayReward.isEnabled = user.vipDayPrize==1&&vipInfo.index==user.vipLevel;
	}

	/// <summary>
	/// Goods chosen in the last ShowPayment call; the WeChat and Alipay handlers charge this item.
	/// </summary>
	private UnionGoodsInfo nowInfo;
	
	public void ShowPayment(UnionGoodsInfo info,ChargeTargetType type)
	{
		this.nowInfo=info;
		this.paymentMoneyLabel.text=info.rmbDesc;
		this.paymentHolder.SetActive(true);

		// Promotion texts stay empty when the dictionary is null or has no entry for that
		// platform.
		string aliDesc="";
		string wechatDesc="";
		if(GameCenter.EvroTixMarketPromotionDesc!=null&&GameCenter.EvroTixMarketPromotionDesc.ContainsKey(ChargePlatType.Ali))
		{
			aliDesc=GameCenter.EvroTixMarketPromotionDesc[ChargePlatType.Ali];
		}

		if(GameCenter.EvroTixMarketPromotionDesc!=null&&GameCenter.EvroTixMarketPromotionDesc.ContainsKey(ChargePlatType.WeChat))
		{
			wechatDesc=GameCenter.EvroTixMarketPromotionDesc[ChargePlatType.WeChat];
		}

		this.aliInfoLabel.text=aliDesc;
		this.wxInfoLabel.text=wechatDesc;
	}
	
	public void ClosePayment()
	{
		this.paymentHolder.SetActive(false);
	}
	
	public void OnUserChargeMoneyByWeChat()
	{
		// Hides the chooser, starts the loading overlay and shows the finish button before the
		// charge request goes out.
		ClosePayment();

        GameCenter.WINDOW.LoadingStart();
        buttonFinishHeePay.SetActive(true);

        // The current tab decides what is charged: the coin call passes the platform, while the
        // diamond call takes none.
        switch (showViewType)
        {
            case ShopViewType.Coin:
                GameCenter.onEvroTixUserChargeUnionGoodsCoin(nowInfo, ChargePlatType.WeChat);
                break;
            case ShopViewType.Diamond:
                GameCenter.onEvroTixUserChargeUnionGoodsDiamond(nowInfo);
                break;
        }
    }

	public void OnUserChargeMoneyByAlipay()
	{
		ClosePayment();

        GameCenter.WINDOW.LoadingStart();
        buttonFinishHeePay.SetActive(true);

        switch (showViewType)
        {
            case ShopViewType.Coin:
                GameCenter.onEvroTixUserChargeUnionGoodsCoin(nowInfo, ChargePlatType.Ali);
                break;
            case ShopViewType.Diamond:
                GameCenter.onEvroTixUserChargeUnionGoodsDiamond(nowInfo);
                break;
        }
    }

    /// <summary>
    /// Only closes the chooser and starts loading; no charge call is made here.
    /// </summary>
    public void OnUserChargeMoneyByIAP()
    {
        ClosePayment();
        GameCenter.WINDOW.LoadingStart();
    }

	public void OnEvroTixUserCheckMoney()
	{
		GameCenter.onEvroTixUserCheckMoney();
	}

	public void OnEvroTixUserPCCharge()
	{
		GameCenter.onEvroTixUserPCCharge();
    }

    public void OnUserFinishHeePay()
    {
        buttonFinishHeePay.SetActive(false);

        // Hides the finish button and hands GameCenter a pay result with code -6 and empty order
        // and error text.
        GameCenter.UserOnPayMoneyResult(new AndroidTransActionResult() { payOrder = string.Empty, result = -6, errorText = string.Empty });
    }

	public void OnUserFinishSollarenPay()
	{
		// Undoes the waiting state: hides the waiting panel, ends loading, clears the connection
		// timeout and stops waiting for an order result.
		sollarenPayWaiting.SetActive(false);
		GameCenter.WINDOW.LoadingEnd();
		GameCenter.SystemConnectionStatus.triggerClearTimeOut();
		GameCenter.IsPostWaitingForGetOrderResult=false;
	}

	public void OnUserGetVipUpPrize()
	{
		GameCenter.onUserGetVipUpPrize();
	}
	
	public void OnUserGetVipDayPrize()
	{
		GameCenter.onUserGetVipDayPrize();
	}

    public void ShowWeChatCodeYH()
    {
        weChatCodeHolder.SetActive(true);
        // Decodes the embedded Base64 image on every call, creating a new texture each time.
        weChatCodeImage.mainTexture = Base64ToTexter2d("iVBORw0KGgoAAAANSUhEUgAAAIwAAACMCAIAAAAhotZpAAADpUlEQVR42u3aQXaDMBAEUd//0skyuwRNVw/YKZaJjQWfx0jTen15PP54eQveBumVHT+nu/CX8MNH4/nl61fOfOXrVy4nvasiiSRSAensXUlfzOw81HMQDvXK14c/KpJIIjWRwgo0+zD16p/9aHjCsEqJJJJI74U0m/uGZe/IOLyD4QWKJJJIH4PUu07qoCpi7/6IJJJIy0iztTE14cYr4uxfs2fu6W0hkUQSaStP+od/eb/QTySRPhdpde8LHXuHvxXOvMMK9NAtXSKJ9LlI1DYd6r1MDaM3Tcfj/IOJg0giiRQg4ZWj5zcLsMOw/JbnUiSRRLoLiUqOqThq9uHeriOqXEU1SSSRRLqM1EvE8ZbBwplnk3I+ORNJJJE4JAqg16wMO6TU0xNW6GGpFkkkkTgkapPQ2SaY0QWHkRW1tMBpRRJJpNuR8FctFWnjz0GvZ5o+NCKJJBKHRLUme3uDwiiaahNTHeTWHgeRRBLpvHd3b2rey2aoJgKeS03aQiKJJFJnMYvvzsEbBPc+B7PmyKWlhUgiiVRAovqGYZORut2b1YW6ZJFEEqmKtBCc9Eg2U3OqFJ39ukgiicQhhd2EhcqB/3pYpfD+y6TjIJJIIhENVqre4Dn6ZuZ0S2n8e+IgkkgirSPN1uHpiOnW7awi4oH6JD4XSSSRzpF6LUUqGertKKKCebxmiySSSA2k3lJ/IaDiV/i1YQwrokgiiVRA2sytN3sHVNnrGTPxuUgiiRT07mYlJOwLhFeFPzTUTRhO3EUSSSQOaaGEULd71hcInye8OJ2NUCSRRGoihYUHT9YpP2rb0GpTWCSRRGoi4W0FavmNt1xn48E3GzFTcJFEEinoOCy0XHtbecK5+GbMJpJIIu0gzV794eodv3LqwaLaLlTxFkkkkUAkqqhQU1WqT0G1S8IuSXqBIokkEocUHrN39+aGpIUFQPEhFkkkkXaRqBkzldbg4wkLWFiumJokkkgiBcksvsYOs/Ze3cJHiNUtkUQSiUN6WrcxDLB7qTneCz6YgoskkkgEEnWE89rercTbJfh44NBPJJFE+mt2t/GGvWP1PiszC+O5NDCRRBKpgIRXICrAPjrzrIFCGfP9F5FEEqmJtPnOxYPnXqxFjeesIookkkgPRgprG14IeyuBhc0EIokk0gOR8NRndi9CbKo0YjdBJJFEaiL1YmYqZaGejFsm9yKJJNLtSLfkSb1GbSgRdhzCEYokkkgNJI8nHyKJ5EEc32gLg7/IDlSeAAAAAElFTkSuQmCC");
    }
    public void CloseWeChatCodeYH()
    {
        weChatCodeHolder.SetActive(false);
    }
    //转码
    private Texture2D Base64ToTexter2d(string Base64STR)
    {
        // The 700x700 size is only a starting value; LoadImage resizes the texture to the decoded
        // image's own dimensions.
        Texture2D pic = new Texture2D(700, 700);
        // Convert throws FormatException if the string is not valid Base64.
        byte[] data = Convert.FromBase64String(Base64STR);
        pic.LoadImage(data);
        return pic;
    }
}

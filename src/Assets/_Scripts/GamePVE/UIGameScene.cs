/*
 * Drives the in-game HUD of the fishing scene: the slide-in menu, PK and PVP entry buttons,
 * fish-tide and boss banners, the lottery progress bars, the PK rank and skill panels, and
 * assorted reward popups. Awake registers the instance in GameCenter.UIGAME, and the outside game
 * flow then calls its public methods to push state in. Many popups share one pattern: a Show
 * method activates an object and starts a coroutine that hides it after a fixed delay. Update
 * polls GameCenter every frame to refresh the fish-tide and PK countdown labels and the notify
 * badges. Start swaps menuHolder and buttonMenuArrow for the Sollaren branch, so every later menu
 * method works on whichever holder was chosen.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;

public class UIGameScene : MonoBehaviour
{
#region variable
	public GameObject leftMenuHolder;
	public UIButton buttonPVPGrand;
	public UIButton buttonPK;
	public GameObject buttonpvpAnimation;
	public GameObject buttonShop;
	public GameObject buttonCheck;
	public UIPlayTween buttonMenuArrow;
	public UIPlayTween buttonYHMenuArrow;
	public GameObject buttonOpen;
	public UILabel lotteryLabel;
	public UIProgressBar hitProgress;
	public UILabel hitProgressLabel;
	public UIProgressBar scoreProgress;
	public UILabel scoreProgressLabel;
	public ParticleSystem fishTideEffect;
	public UISprite fishTideTag;
	public UILabel fishTideTimeLabel;
	/// <summary>
	/// While true, Update rewrites the fish-tide countdown label every frame; InFishTide sets it
	/// and OutFishTide clears it.
	/// </summary>
	private bool waitFishTede;
	public GameObject menuLottery;
	public GameObject notifyBatteryUpgrade;
	public GameObject notifyTriple;
	public GameObject menuHolder;
	public GameObject YHMenuHolder;
	public GameObject pkMenuHolder;
	public GameObject menu;
	public UIButton[] menus;
	public UIButton[] YHMenus;
	public UIGrid menusGrid;
		
	public GameObject rank;
	public UIRankItem[] ranks;
	public UILabel pvpTimeLabel;
	public UILabel pkTimeLabel;
		
	public UILabel waitPKEndLabel;
	public GameObject pkTime;
	/// <summary>
	/// Set by InitPvpScene; when true, Update formats the PK timer every frame.
	/// </summary>
	private bool isPKGame;
	
	public GameWindowControl gameWindowControl;
	public UIRedPacketControl redpacketControl;
	public OnlineRewards onlineReward;
	public UIGetItemControl getItemControl;
	
	public BatteryControl[] batterys;
		
	public GameObject cardBackCollider;
	
	public GameObject bossComming;
	public GameObject HYBossComming;
	public GameObject bossEffect;
	public GameObject pkCountDown;
	
	public GameObject waitPKStartHolder;
		
	public UIPKRankControl pkRankControl;
	public JackPotControl jackPotControl;
	public GameObject jackPotNoticeHolder;
	public GameObject jackPotRule;
	public UILabel[] ruleTimeLabels;
		
	public UIPKSkill[] pkSkills;
		
	public GameObject pkTip;
		
	public GameObject firstGetTicketHolder;
	public GameObject diamondTripleTip;
	public UISprite firstGetTicketIcon;
	
	/// <summary>
	/// Set on the first siren banner (BossComing type 100) and never cleared here, so that banner
	/// shows at most once per instance.
	/// </summary>
	private bool sirenHasComming;
		
	public DargonDeadEffectControl ddcontrol;
		
	public Animator getFryAnimator;
	public UISprite getFryItemSp;
		
	public UIPrefabSetting prefabSetting;
#endregion
		
	void Awake () 
	{
		// Registered in Awake so other objects can reach it through GameCenter.UIGAME by the time
		// their Start runs.
		GameCenter.UIGAME = this;
	}

	// Use this for initialization
	void Start ()
	{
		AsyncImageDownload.CreateSingleton(); //　提前创建单例。，否则可能会出现，没有立刻被创建的情况。
		SoundManager.getInstance().PlayGameBGM();
		UIEventListener.Get(cardBackCollider).onClick = HideAllUserCard;
		
		// Both arrows get the handler before the branch swap below, so whichever arrow stays
		// visible already works.
		UIEventListener.Get(buttonMenuArrow.gameObject).onClick = CheckMenuState;
		UIEventListener.Get(buttonYHMenuArrow.gameObject).onClick = CheckMenuState;
		
		// For the Sollaren branch the YH holder and arrow replace the defaults, and all later menu
		// code uses the swapped references.
		if(GameCenter.NowBranchSetting.type == BranchIdentifier.Sollaren)
		{
			menuHolder = YHMenuHolder;
			buttonMenuArrow = buttonYHMenuArrow;
		}
			
		menuHolder.SetActive(true);
		
		// In the newbie scene the menu opens at once and the HideMenu coroutine plays the arrow
		// back after 2 seconds; showMenu is started by name.
		if(GameCenter.NowSceneInfo.type == SceneDetailType.PVENewbie)
		{
			buttonMenuArrow.Play(true);
			StartCoroutine("showMenu");
			StartCoroutine(HideMenu());
		}
		
		// Shifts the lottery menu 30 units right for seat 0 and 30 left for seat 1; other seats
		// keep the authored position.
		if(GameCenter.ShipNowUserIndex == 0)
		{
			menuLottery.transform.localPosition = new Vector3(30,0,0);
		}
		else if(GameCenter.ShipNowUserIndex == 1)
		{
			menuLottery.transform.localPosition = new Vector3(-30,0,0);
		}

		ResetPVPButton();
		SetPVPOpenTime(GameCenter.GD.GetPvpGameInfo(GameCenter.GD.GetPvpSignUpInfo(6).gameInfoId).time);

		if(!GameCenter.GetUserSignRecorder(UserSignRecorderType.IsFinishDiamondGunIntro))
		{
			ShowDiamondTripleTip();
		}
		
		// Each battery receives the shared prefab settings before it builds anything from them.
		foreach(BatteryControl bc in batterys)
			bc.prefabSetting = prefabSetting;
	}
	
	private IEnumerator HideMenu()
	{
		yield return new WaitForSeconds(2f);
		// Only the x position is checked; y is copied from the current position, so any y matches.
		if(menuHolder.transform.localPosition == new Vector3(75f,menuHolder.transform.localPosition.y,0f))
		{
			buttonMenuArrow.Play(false);
		}
	}
	
	public void ShowDiamondTripleTip()
	{
		diamondTripleTip.SetActive(true);
	}
	
	public void CloseDiamondTripleTip()
	{
		diamondTripleTip.SetActive(false);
		GameCenter.SetUserSignRecorder(UserSignRecorderType.IsFinishDiamondGunIntro, true);
	}
	
	/// <summary>
	/// Does nothing in PVP scenes. Otherwise an open PK game takes priority over the PVP grand
	/// game, and at most one of the two buttons is shown.
	/// </summary>
	public void ResetPVPButton()
	{
		if(!GameCenter.NowSceneInfo.isPvpScene)
		{
			if(GameCenter.IsPKGameOpening())
			{
				buttonPK.gameObject.SetActive(true);
				buttonPVPGrand.gameObject.SetActive(false);
				// The tip appears when the user holds at least one PK entry ticket or PK fragment.
				pkTip.SetActive(GameCenter.NowUser.GetItemCount("TICKET_PK_ENTRY") > 0 || GameCenter.NowUser.GetItemCount("TICKET_PK_FRAG") > 0);
			}
			else if(GameCenter.IsPVPGrandGameOpening())
			{
				buttonPVPGrand.gameObject.SetActive(true);
				buttonPK.gameObject.SetActive(false);
			}
			else
			{
				buttonPK.gameObject.SetActive(false);
				buttonPVPGrand.gameObject.SetActive(false);
			}
		}
	}
	
	private void showPKTipEffect()
	{
	}

	/// <summary>
	/// Opens the menu only when menuHolder sits at x = -75, whatever its y.
	/// </summary>
	public void CheckMenuState(GameObject go)
	{
		if(menuHolder.transform.localPosition == new Vector3(-75f,menuHolder.transform.localPosition.y,0f))
		{
			StartCoroutine("showMenu");
		}
	}
	
	public void CloseMenu()
	{
		// Same position test as CheckMenuState; elsewhere the call is ignored.
		if(menuHolder.transform.localPosition == new Vector3(-75f,menuHolder.transform.localPosition.y,0f))
		{
			if(GameCenter.NowBranchSetting.type == BranchIdentifier.Sollaren)
			{
				for(int i=0;i<YHMenus.Length;i++)
				{
					// Scale is reset to one so a button hidden mid-tween reopens at full size
					// before showMenu's ScaleFrom.
					YHMenus[i].transform.localScale = Vector3.one;
					YHMenus[i].gameObject.SetActive(false);
				}
			}
			else
			{
				for(int i=0;i<menus.Length;i++)
				{
					menus[i].transform.localScale = Vector3.one;
					menus[i].gameObject.SetActive(false);
				}
			}
			// The left menu returns once the menu buttons are hidden, reversing what showMenu does
			// first.
			leftMenuHolder.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Hides the left menu, then reveals the buttons one at a time 0.1 s apart, each scaling up
	/// from a tenth of its size over 0.3 s; with five buttons the last appears after 0.5 s.
	/// </summary>
	private IEnumerator showMenu()
	{
		leftMenuHolder.SetActive(false);
		
		if(GameCenter.NowBranchSetting.type == BranchIdentifier.Sollaren)
		{
			for(int i=0;i<YHMenus.Length;i++)
			{
				yield return new WaitForSeconds(0.1f);
				YHMenus[i].gameObject.SetActive(true);
				iTween.ScaleFrom(YHMenus[i].gameObject,iTween.Hash("scale",Vector3.one / 10f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
			}
		}
		else
		{
			for(int i=0;i<menus.Length;i++)
			{
				yield return new WaitForSeconds(0.1f);
				menus[i].gameObject.SetActive(true);
				iTween.ScaleFrom(menus[i].gameObject,iTween.Hash("scale",Vector3.one / 10f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
			}
		}
	}
	
	/// <summary>
	/// Maps each MenuType to a fixed slot of the menus array (0 to 4) and only touches menus, never
	/// YHMenus; unmatched types change no button. The grid is enabled on every call.
	/// </summary>
	public void SetMenuEnable(MenuType type, bool enable = true)
	{
		switch (type)
		{
			case MenuType.SelectBattery:
				menus[0].enabled = enable;
			break;
			case MenuType.BatteryUpgrade:
				menus[1].enabled = enable;
			break;
			case MenuType.Chat:
				menus[2].enabled = enable;
			break;
			case MenuType.Setting:
				menus[3].enabled = enable;
			break;
			case MenuType.Exit:
				menus[4].enabled = enable;
			break;
		}
		menusGrid.enabled = true;
	}
	
	void Update () 
	{
		if(waitFishTede)
		{
			DateTime now = DateTime.Now;
			TimeSpan _span = GameCenter.FormationETA.Subtract(now);
			// Shows whole seconds until FormationETA; for 1 min 5.6 s left this gives 60 + 5 + 0.6
			// = 65.6, printed as "66".
			fishTideTimeLabel.text = ((float)_span.Minutes * 60.0f + (float)_span.Seconds + (float)_span.Milliseconds / 1000).ToString("f0") + "秒后结束";
		}
			
		if(isPKGame) {
			// PKEndTime -1 and -2 are sentinels for not started and finished; other values are
			// seconds, so 125 shows as "02:05".
			if(GameCenter.PKEndTime == -1)
				pkTimeLabel.text = "未开始";
			else if(GameCenter.PKEndTime == -2)
				pkTimeLabel.text = "已结束";
			else
				pkTimeLabel.text = (GameCenter.PKEndTime / 60).ToString("d2") + ":" + (GameCenter.PKEndTime % 60).ToString("d2");
			
			// The waiting overlay mirrors the same text as the PK timer.
			waitPKEndLabel.text = pkTimeLabel.text;
		}
			
		checkNotifySign();
	}
	
	/// <summary>
	/// Runs every frame from Update, so it forces the upgrade badge off and only calls SetActive on
	/// the triple badge when its state differs from the flag.
	/// </summary>
	private void checkNotifySign()
	{
		// 连续升级改为开试炮会导致跳动。
		notifyBatteryUpgrade.SetActive(false);
		
		if(notifyTriple.activeSelf != GameCenter.NowUserNotifySign.notifyBuyTripleGun)
		{
			notifyTriple.SetActive(GameCenter.NowUserNotifySign.notifyBuyTripleGun);
		}
	}


	/////////////////////////////////////////pvp
	public void InitPvpScene()
	{
		// This flag switches between the PK widgets and the normal menu, and Update uses it for
		// the PK timer.
		isPKGame = GameCenter.IsPKGameScene();
			
		waitPKStartHolder.SetActive(isPKGame);
		
		pkTime.SetActive(isPKGame);
			
		menuHolder.SetActive(!isPKGame);
			
		menuLottery.SetActive(false);
			
		pkMenuHolder.SetActive(isPKGame);
			
		if(isPKGame)
			GameCenter.SKILL.SetSkillStatus(SkillType.Triple);
	}
	
	public void SetPVPGrand(bool isOpen)
	{
		buttonPVPGrand.isEnabled = isOpen;
		buttonpvpAnimation.SetActive(isOpen);
	}
	
	/// <summary>
	/// Expects topFive to have at least ranks.Length entries; a zero score skips its slot and
	/// leaves that row unchanged.
	/// </summary>
	public void UpdatePvpTopFive(int[] topFive, int selfIndex)
	{
		for(int i=0;i<ranks.Length;i++)
		{
			if(topFive[i] == 0)
			{
				continue;
			}
			ranks[i].countLabel.text = topFive[i].ToString();
				
			// When the player ranks fifth or lower, slot 4 shows the player with their real rank:
			// selfIndex 9 labels it "10". The other slots show ordinary ranks.
			if(selfIndex >= 4)
			{
				if(i == 4)
				{
					ranks[i].icon.spriteName = "PVPtopuser";
					ranks[i].indexLabel.text = (selfIndex + 1).ToString();
					ranks[i].countLabel.color = Color.yellow;
					continue;
				}
				else
				{
					ranks[i].icon.spriteName = "PVPtopother";
					ranks[i].indexLabel.text = (i + 1).ToString();
					ranks[i].countLabel.color = Color.white;
				}
			}
			else
			{
				// Within the top five the player's own row is highlighted in place and every row
				// shows its slot rank.
				if(i == selfIndex)
				{
					ranks[i].icon.spriteName = "PVPtopuser";
					ranks[i].countLabel.color = Color.yellow;
				}
				else
				{
					ranks[i].icon.spriteName = "PVPtopother";
					ranks[i].countLabel.color = Color.white;
				}
				ranks[i].indexLabel.text = (i + 1).ToString();
			}
		}
	}
	
	///////////////////////////////////fishtide
	public void InFishTide()
	{
		waitFishTede = true;
		fishTideTag.spriteName = "fishtide-02";
		fishTideTag.MakePixelPerfect();
		fishTideTag.gameObject.SetActive(true);
		fishTideTimeLabel.gameObject.SetActive(true);
	}
	
	public void OutFishTide()
	{
		waitFishTede = false;
		fishTideTag.gameObject.SetActive(false);
		fishTideTimeLabel.gameObject.SetActive(false);
		// The effect plays both when the tide is announced and when it ends.
		fishTideEffect.Play();
	}
	
	public void FishTideCome()
	{
		SoundManager.getInstance().PlayWarningSound();
		fishTideTag.spriteName = "fishtide-01";
		fishTideTag.MakePixelPerfect();
		fishTideTag.gameObject.SetActive(true);
		// The countdown label stays hidden during the announcement; InFishTide shows it.
		fishTideTimeLabel.gameObject.SetActive(false);
		fishTideEffect.Play();
		StartCoroutine(hideFishTideCome());
	}
	
	private IEnumerator hideFishTideCome()
	{
		yield return new WaitForSeconds(4f);
		fishTideTag.gameObject.SetActive(false);
		fishTideTimeLabel.gameObject.SetActive(false);
	}
	/////////////////////boss
	public void BossComing(int type = 0)
	{
		// Type 0 shows the regular boss banner and type 100 the siren banner; other values do
		// nothing.
		switch (type)
		{
			// 默认为0，代表boss了，显示电狐狸来了。
			case 0:
				bossComming.SetActive(true);
				StartCoroutine(hideBossComing());
				break;
			case 100:
				if(sirenHasComming)
					return;
				sirenHasComming = true;
				HYBossComming.SetActive(true);
				StartCoroutine(hideBossComing());
				break;
		}
		
	}
	
	/// <summary>
	/// Hides both banners after 5 s, whichever one was shown.
	/// </summary>
	private IEnumerator hideBossComing()
	{
		yield return new WaitForSeconds(5f);
		bossComming.SetActive(false);
		HYBossComming.SetActive(false);
	}
	////////////////Pk
	public void OnPKSceneStart()
	{
		pkCountDown.SetActive(true);
		SoundManager.getInstance().PlayWarningSound();
		StartCoroutine(hidePKCountDown());
	}
	
	/// <summary>
	/// After the 3 s countdown the waiting overlay goes away and each battery's own fish is
	/// activated.
	/// </summary>
	private IEnumerator hidePKCountDown()
	{
		yield return new WaitForSeconds(3f);
		pkCountDown.SetActive(false);
		waitPKStartHolder.SetActive(false);
		
		foreach(BatteryControl bc in batterys)
			bc.pkStateControl.setSelfFishActive(true);
	}
	
		
	public void checkUpgradeTip()
	{
		if(GameCenter.NowBranchSetting.type == BranchIdentifier.Sollaren)
		{
			// The tip goes to one of two spots depending on whether menuHolder is left of x = 0;
			// Sollaren moves the triple tip, other branches the upgrade tip.
			notifyTriple.transform.localPosition = menuHolder.transform.localPosition.x < 0 ? new Vector3(0,-182,0) :new Vector3(-75,190,0);
		}
		else
		{
			notifyBatteryUpgrade.transform.localPosition = menuHolder.transform.localPosition.x < 0 ? new Vector3(0,-229,0) :new Vector3(-75,135,0);
		}
	}
		
	public void GotoLobby()
	{
		GameCenter.GotoLobbyScene();
	}
	
	public void UpdateLotteryButton(bool canOpen, int value, int limit)
	{
		
		buttonCheck.SetActive(!canOpen);
		buttonOpen.SetActive(canOpen);
		float hatiValue = (float)value;
		float hatiLimit = (float)limit;
		// Clamps the count so the bar never passes full: value 120 with limit 100 shows 1.0 and
		// "100/100".
		if(value > limit)
		{
			hatiValue = hatiLimit;
		}
		hitProgress.value = hatiValue / hatiLimit;
		hitProgressLabel.text = hatiValue.ToString("f0") + "/" + hatiLimit.ToString("f0");
		scoreProgressLabel.text = GameCenter.NowUser.LotteryFishHitPrize.ToString();

		if(gameWindowControl.windowLuckyDraw.gameObject.activeSelf == true)
		gameWindowControl.windowLuckyDraw.ShowLuckDraw();

		// Scans tiers from the last down and takes the first whose poolSize the prize reaches.
		// With pool sizes 100, 500 and 1000 and a prize of 600, i is 1, so tier 1's name shows and
		// the bar uses index 2.
		for(int i=GameCenter.GD.lotteryInfoes.Count-1;i >= 0;i--)
		{
			if(GameCenter.NowUser.LotteryFishHitPrize >= GameCenter.GD.lotteryInfoes[i].poolSize)
			{
				lotteryLabel.text = GameCenter.GD.lotteryInfoes[i].name;
				UpdateScoreProgress(i + 1);
				return;
			}
		}
		// Below every tier the fixed label is shown and the bar uses index 1.
		lotteryLabel.text = "击杀奖金鱼";
		UpdateScoreProgress(1);
	}
	
	public void UpdateScoreProgress(int index) {
		LotteryInfo li = GameCenter.GD.GetLotteryInfoByIndex(index);
		// The bar shows the prize as a fraction of the pool size that GetLotteryInfoByIndex
		// returns for index.
		float value = GameCenter.NowUser.LotteryFishHitPrize;
		float limit = li.poolSize;
		scoreProgress.value = value / limit;
	}
	
	public void LotteryResult(IdWithCount iwc)
	{
		gameWindowControl.openWindowResult(iwc);
	}
	
	public void SetOnlinePrize (OnlinePrizeStatus prizeStatus, DateTime time, int coin = 0)
	{
		onlineReward.SetData(prizeStatus, time, coin, GameCenter.onUserGetOnlinePrize);
	}
	
	public void SetBriberyPrize(OnlinePrizeStatus status, int bullet, int target, DateTime date)
	{
		redpacketControl.SetBriberyPrize(status, bullet, target, date);
	}
	
	public void SetBriberyPrizeProgress(int progress, int target)
	{
		redpacketControl.SetBriberyPrizeProgress(progress, target);
	}
	
	public void HideAllUserCard(GameObject go)
	{
		foreach(BatteryControl bc in batterys)
		{
			bc.HideUserCard();
			bc.pkStateControl.attribute.SetAttributeActive(false);
		}
		cardBackCollider.SetActive(false);
		
		// Clears the open cards and attribute panels, hides the catch-all collider, then forwards
		// the click to GameCenter.FC.
		GameCenter.FC.OnClick();
	}
	
	public void GetHelpCoinResult(int coin)
	{
		IdWithCount iw = new IdWithCount("COIN", coin);
		IdWithCount[] iws = new IdWithCount[] { iw };
		getItemControl.ShowEffect(iws, null);
	}
	
	public void GetHelpCoinResultTest()
	{
		// Random.Range with ints excludes the upper bound, so the amount is 1 to 9998.
		IdWithCount iw = new IdWithCount("COIN", UnityEngine.Random.Range(1, 9999));
		IdWithCount[] iws = new IdWithCount[] { iw };
		getItemControl.ShowEffect(iws, null);
	}
	
	public void OnUserPKEnd()
	{
		SoundManager.getInstance().PlayLobbyBGM();
		GameCenter.EndPKRoute();
	}
	
	public void OnPKEndResult(PKPrizeInfo[] infos)
	{
		pkRankControl.openPKRank();
		pkRankControl.UpdatePKRankItem(infos);
	}
	
	public void OnPKEndResultFlag(bool showDial = false,
	                              DailyDialItemInfo[] dialItemList = null,
	                              string dialTargetId = null,
	                              bool showJP = true)
	{
		jackPotControl.ShowPanel(showDial,dialItemList,dialTargetId,showJP);
	}
	
	public void ShowJackPotNotice()
	{
		jackPotNoticeHolder.SetActive(true);
		StartCoroutine(hideJackPotNotice());
	}
	
	private IEnumerator hideJackPotNotice()
	{
		yield return new WaitForSeconds(2f);
		jackPotNoticeHolder.SetActive(false);
	}
	
	public void OnCloseJackPot()
	{
		jackPotControl.onCloseClick();
	}
	
	public void SetBossEffect(bool on)
	{
		bossEffect.SetActive(on);
	}
	
	public void ShowDragonDeadEffect(int registIndex, int coin, IdWithCount[] items)
	{
		string p = null;
		string[] ps = { "TORPEDO_1","TORPEDO_2","TORPEDO_3","TORPEDO_4","TORPEDO_5","TORPEDO_6" };
		
		// Takes the first item whose id is one of the six TORPEDO ids; if none matches p stays
		// null. registIndex must be a valid batterys index for the name lookup.
		if(items.Length > 0)
		{
			foreach(IdWithCount itemI in items)
			{
				if(Zalretec.Base.GetArrayIndex(ps, itemI.id) >= 0)
				{
					p = itemI.id;
					break; // 海妖给的道具保持一致
				}
			}
		}
		
		ddcontrol.ShowEffect(batterys[registIndex].nameLabel.text, coin, p);
	}
	
	public void ShowGetFryEffect(int deskIndex, string id)
	{
		// 如果在显示中就取消了
		if(getFryAnimator.gameObject.activeSelf)
		{
			return ;
		}
		
		getFryAnimator.gameObject.SetActive(true);
		getFryItemSp.spriteName = GameCenter.GD.GetItemInfo(id).icon;
		getFryItemSp.MakePixelPerfect();
		if(deskIndex == 0)
		{
			getFryAnimator.SetBool("isLeft", true);
			getFryAnimator.SetBool("isRight", false);
		}
		else
		{
			getFryAnimator.SetBool("isRight", true);
			getFryAnimator.SetBool("isLeft", false);
		}
		// The coroutine is started by name so this StopCoroutine can find it and cancel an earlier
		// hide timer before the new 5 s starts.
		StopCoroutine("hideGetFryEffect");
		StartCoroutine("hideGetFryEffect");
	}
	
	private IEnumerator hideGetFryEffect()
	{
		yield return new WaitForSeconds(5f);
		getFryAnimator.gameObject.SetActive(false);
	}
	
	public void UserOnPKUpdatePKSkill(PKSkillInfo[] infos)
	{
		// Fills the first infos.Length slots and hides the rest; infos beyond the slot count are
		// ignored. An empty array calls HidePKSkill on every slot.
		if(infos.Length > 0)
		{
			for(int i =0; i < pkSkills.Length; i ++)
			{
				if(i < infos.Length)
				{
					pkSkills[i].gameObject.SetActive(true);
					pkSkills[i].SetPKSkill(infos[i]);
				}
				else
				{
					pkSkills[i].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			foreach(UIPKSkill skill in pkSkills)
			{
				skill.HidePKSkill();
			}
		}
	}
	
	/// <summary>
	/// Expects _times to have at least as many entries as ruleTimeLabels; extra times are ignored.
	/// </summary>
	public void SetPVPOpenTime(string[] _times)
	{
		for(int i=0;i < ruleTimeLabels.Length;i++)
		{
			ruleTimeLabels[i].text = _times[i];
		}
	}
	
	public void ShowFirstGetTicket(string itemId)
	{
		firstGetTicketHolder.SetActive(true);
		firstGetTicketIcon.spriteName = GameCenter.GD.GetItemIcon(itemId);
		firstGetTicketIcon.MakePixelPerfect();
	}
	
	public void CloseFirstGetTicket()
	{
		firstGetTicketHolder.SetActive(false);
	}
	
	public void ShowJackPotRule()
	{
		jackPotRule.SetActive(true);
	}
	
	public void CloseJackPotRule()
	{
		jackPotRule.SetActive(false);
	}
	
	public void OnAlertStart()
	{
		GameCenter.WINDOW.OnAlertStart();
	}
	
	public void OnAlertEnd()
	{
		GameCenter.WINDOW.OnAlertEnd();
	}

}

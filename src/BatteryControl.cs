/*
 * Drives one player's cannon seat at the fishing table. It shows the seated user's coins,
 * diamonds, VIP, level, or PK health and energy, swaps the gun model when the gun value or battery
 * changes, aims the muzzle and spawns pooled bullets that report hits back to GameCenter. The seat
 * registers itself in Start, OnInit supplies the lock-fish and gun-value callbacks, and OnUserJoin
 * fills the display and sets gameReadyToPlay. Once that flag is set, Update polls for a lock
 * target each frame. OnUserLeft returns the seat to its waiting state, and aim angles come from
 * caculateBatteryDirection, clamped to ±90 degrees.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Asked by Update each frame with this seat's registIndex; returning true hands back the fish the
/// seat is locked on.
/// </summary>
public delegate bool BatteryOnCheckLockFish(int bIndex, out FishControl fish);
/// <summary>
/// Called by changeGunValue with the direction; true accepts the change and supplies the new gun
/// value through the out parameter, false cancels it.
/// </summary>
public delegate bool BatteryOnChangeGunValueDelegate(bool isPlus, out int resultGunValue);

public class BatteryControl : MonoBehaviour
{
	/// <summary>
	/// Seat slot this component registers under in Start; values above 1 flip the bullet direction
	/// in createBullet and the user holder's parked offset in OnUserLeft.
	/// </summary>
	public int registIndex;

	/// <summary>
	/// Ship index of the joined user; compared with GameCenter.ShipNowUserIndex to find the local
	/// player, used by caculateBatteryDirection to pick the side, and indexes
	/// PKPositionWithFishIdList.
	/// </summary>
	private int shipIndex;

	private bool isInited;
	public	Animator gunAnimator;
	public  UISprite shipBgr;
	public TweenAlpha gunFireTa;
	public	GameObject waitJoin;
	public GameObject userHolder;
	public  GameObject muzzle;
	public	GameObject buttonHolder;
	/// <summary>
	/// Degrees either side of straight ahead; caculateBatteryDirection clamps every result to [-90,
	/// 90].
	/// </summary>
	private	float maxAngle = 90f;

	public	UISprite vipTag;
	public	UISprite[] rankFrame;
	public	UILabel coinLabel;
	public	UILabel pkCoinLabel;
	public	UILabel diamondLabel;
	public	UILabel nameLabel;

	public	UILabel gunValueLabel;
	public	LockBarControl lockBarControl;
	public	GameObject rageEffect;
    public  ParticleSystem changeGunEffect;
	public	GameObject ratioHolder;
	public	UILabel gunRatioLable;

	public	GameObject deskTag;
	public	GameObject pkDeskTag;

	public	GameObject pvpHolder;
	public	UILabel pvpBulletLabel;
	public	UILabel pvpScoreLabel;

	public GameObject chatHolder;
	public UISprite chatBgr;
	public UILabel chatLabel;

	public GameObject relifeHolder;
	public UILabel relifeCountLabel;

	public UIBingo bingo;
	public UITorpedoBingo torpedoBingo;

	public	GameObject	batteryUpgradeTip;
	public	ParticleSystem	batteryUpgradeEff;
	public	UILabel		batteryUpgradeLabel;
	public	UIGrid		batteryUpgradeInfoGrid;
	public	UILabel		batteryUpgradeDiamondLabel;
	public	UILabel		batteryUpgradeCoinLabel;

	public	UILevelControl	levelControl;
	public	UILevelUpEffect	levelEffect;

	public	UIPKStateControl	pkStateControl;
	public	ParticleSystem		plusHPEffect;
	public	ParticleSystem		minusHPEffect;
	public	GameObject			lessHpEffect;

	public	UIUserCard		userCard;

	public	GameObject pveStateHolder;

	public	GameObject	pkStateHolder;
	public	GameObject	pkDead;
	public	GameObject	waitPKEnd;
	public	UILabel		pkHPChangeLabel;
	public	GameObject  diamondBulletEffect;

	public	GameObject  diamondGunCoinHolder;
	public	UILabel		diamondGunCoinLabel;
	public	GameObject	diamondGunGetCoinEffectL;
	public	GameObject  diamondGunGetCoinEffectR;
	public	GameObject	receiveDiamondGunCoinHolder;
	public	UILabel		receiveDiamondGunCoinLabel;
	/// <summary>
	/// Set while the receive effect runs, so onDiamondGunReturnReceive skips repeat calls until
	/// HideDiamondGunGetCoinEffect finishes.
	/// </summary>
	private	bool isReceiveDiamondGunCoin = false;

	public	UISkillBufferControl	buffControl;

	/// <summary>
	/// Pool keys for createBullet: bulletRage while nowRageState is true, otherwise bullet;
	/// OnDiamondState and OnSetBattery point both at the diamond bullet while the diamond effect is
	/// on.
	/// </summary>
	private	Transform	bullet;
	private	Transform	bulletDiamond;
	private Transform	bulletRage;

	private	BatteryInfo	nowBatteryInfo;
	private	WeaponInfo	nowWeaponInfo;

	/// <summary>
	/// Assigned (replacing, not adding) by OnInit; Update calls _checkLockFish only after isInited
	/// is set, and changeGunValue treats a null _ChangeGunValue as accepting the current value.
	/// </summary>
	private event BatteryOnCheckLockFish _checkLockFish;
	private event BatteryOnChangeGunValueDelegate	_ChangeGunValue;

	/// <summary>
	/// Written each frame by Update from the callback and by OnLockFish; while non-null, OnRotate
	/// leaves the muzzle alone.
	/// </summary>
	private	FishControl	lockFish;
	private	bool		isLockFish;
	private	bool		nowRageState;
	/// <summary>
	/// True from the end of OnUserJoin until OnUserLeft; with isInited it gates the per-frame lock
	/// check.
	/// </summary>
	private	bool		gameReadyToPlay;

	private	UserData	userDate;
	private	bool		isSelfMainUser;
	/// <summary>
	/// Cached copy of GameCenter's flag so Update only touches the relief UI when the flag changes.
	/// </summary>
	private	bool		IsUserCanGetHelpCoin;
	/// <summary>
	/// Prevents starting waitBatteryUpgradeShow again while the tip is up; only
	/// waitUserUpgradeBattery clears it.
	/// </summary>
	private	bool		IsUpgradeShowing;

	public	UIPrefabSetting	prefabSetting;

	/// <summary>
	/// The warning sound plays once per dip to 20% HP or below; OnHpChange clears both flags when
	/// HP rises above 20%.
	/// </summary>
	private	bool	isLessHP;
	private	bool	isLessHpWaringSound;

	/// <summary>
	/// Puts the seat in the empty waiting state before registering, so GameCenter starts with a
	/// seat holding no user.
	/// </summary>
	private	void Start()
	{
		this.OnUserLeft();
		GameCenter.RegistBattery(registIndex, this);
	}

	/// <summary>
	/// Previous value from OnEnergyChange, compared by whole part.
	/// </summary>
	private	float	lastEnergy;
	private	void Update()
	{
		if(isInited && gameReadyToPlay)
		{	//check lock fish
			// When locked, the muzzle turns toward the centre of the fish's main box collider
			// converted to screen space, the same coordinates OnFire and OnRotate receive.
			isLockFish = _checkLockFish(registIndex, out lockFish);
			if(isLockFish)
			{
			    Vector3 wf = lockFish.MainBoxCollider.bounds.center;
				Vector2 sp = Camera.main.WorldToScreenPoint (wf);
				muzzle.transform.localEulerAngles = new Vector3 (0, 0,
			                this.caculateBatteryDirection (sp));
				lockBarControl.setLockFish (lockFish);
			}
			else
			{
				lockBarControl.setLockFish(null);
            }
        }

		// Local player only: when GameCenter's help-coin flag differs from the cached copy, the
		// relief holder follows it and the count label is refreshed; the count is not updated
		// otherwise.
		if(relifeHolder != null && isSelfMainUser && IsUserCanGetHelpCoin != GameCenter.IsUserCanGetHelpCoin)
		{
			this.IsUserCanGetHelpCoin = GameCenter.IsUserCanGetHelpCoin;
			relifeHolder.SetActive(GameCenter.IsUserCanGetHelpCoin);
			relifeCountLabel.text = GameCenter.NowUserHelpCoinCount.ToString();
		}

		if(isSelfMainUser)
		{
			this.checkNotifySign();
		}
	}

	/// <summary>
	/// Skipped while deskTag is shown after join. A mismatch between the tip's visibility and the
	/// notify flag starts the delayed show once; while visible, the tip shows the next upgrade's
	/// gun value, diamond cost and coin prize, and hides itself unless that upgrade needs exactly
	/// the user's current max gun value.
	/// </summary>
	private	void	checkNotifySign()
	{
		if(!deskTag.activeSelf)
		{
			if(batteryUpgradeTip.activeSelf != GameCenter.NowUserNotifySign.notifyBatteryUpgrade)
			{
				if(!IsUpgradeShowing)
				{
					IsUpgradeShowing = true;
					this.StartCoroutine("waitBatteryUpgradeShow");
				}
			}

			if(batteryUpgradeTip.activeSelf)
			{
				WeaponUpgradeInfo wui = GameCenter.GD.GetNextWeaponUpgradeGunInfo(GameCenter.NowUser.maxGunValue);
				batteryUpgradeLabel.text = wui.resultGunValue.ToString();
				batteryUpgradeDiamondLabel.gameObject.SetActive(wui.needDiamond > 0);
				batteryUpgradeCoinLabel.gameObject.SetActive(wui.coinPrize > 0);
				batteryUpgradeDiamondLabel.text = wui.needDiamond.ToString();
				batteryUpgradeCoinLabel.text = wui.coinPrize.ToString();

				batteryUpgradeTip.SetActive(wui.needGunValue == GameCenter.NowUser.maxGunValue);
				batteryUpgradeInfoGrid.enabled = true;
			}
		}
	}

	private	IEnumerator waitBatteryUpgradeShow()
	{
		// Scale is reset before ScaleFrom because ScaleFrom animates toward the current scale, and
		// waitUserUpgradeBattery leaves the tip shrunk to zero.
		yield return new WaitForSeconds(0.5f);
		batteryUpgradeTip.SetActive(GameCenter.NowUserNotifySign.notifyBatteryUpgrade);
		batteryUpgradeTip.transform.localScale = Vector3.one;
		iTween.ScaleFrom(batteryUpgradeTip, iTween.Hash("scale",Vector3.one * 0.1f, "time",0.3f, "easetype",iTween.EaseType.easeOutBack));
    }

	/// <summary>
	/// Asks GameCenter to upgrade, then shrinks and hides the tip over 0.3 s whatever the outcome,
	/// clearing IsUpgradeShowing so checkNotifySign can show it again.
	/// </summary>
	public	void	OnUserUpgradeBattery()
	{
		GameCenter.onUserUpgradeBattery();
		this.StartCoroutine("waitUserUpgradeBattery");
    }

	private	IEnumerator waitUserUpgradeBattery()
	{
		iTween.ScaleTo(batteryUpgradeTip, iTween.Hash("scale", Vector3.zero, "time",0.3f, "easetype",iTween.EaseType.easeInBack));
		yield return new	WaitForSeconds(0.3f);
		batteryUpgradeTip.SetActive(false);
		IsUpgradeShowing = false;
	}

	/// <summary>
	/// Must run before Update can check locks.
	/// </summary>
	public	void	OnInit(BatteryOnChangeGunValueDelegate changeGunValue, BatteryOnCheckLockFish checkLockFish)
	{
		this.isInited = true;
		_ChangeGunValue = changeGunValue;
		_checkLockFish = checkLockFish;
	}

	/// <summary>
	/// Fills the seat for a user: records ship index and whether it is the local player, then
	/// slides the user holder from the offset OnUserLeft left to its local origin. It builds the
	/// gun, fills the PVE or PK panel by scene type, sets up seat-specific controls and finally
	/// marks the seat ready.
	/// </summary>
	public	void	OnUserJoin(UserData user, int index)
	{
		rageEffect.SetActive(GameCenter.NowSceneBatteryEffectInfo.isRageOn);
		diamondBulletEffect.SetActive(GameCenter.NowSceneBatteryEffectInfo.isDiamondOn);

		this.shipIndex = index;
		isSelfMainUser = shipIndex == GameCenter.ShipNowUserIndex;
		this.userDate = user;
		this.waitJoin.SetActive(false);
		this.userHolder.SetActive(true);
		TweenPosition.Begin(this.userHolder, 0.5f, Vector3.zero);
		nameLabel.text = user.userNickname;
		gunValueLabel.text = user.nowGunValue.ToString();
		gunValueLabel.color = Color.white;

		// Needs userDate and isSelfMainUser set first: OnSetBattery reads the user's gun value and
		// plays the change effect only for the local player.
		this.OnSetBattery(user.batteryInfo);

		// Every rank frame gets the same frame sprite, picked by the user's PK score.
		foreach (UISprite tag in rankFrame)
		{
			tag.spriteName = GameCenter.GD.GetPKScoreTitleInfo(user.pkScore).titleFrameName;
		}

		pveStateHolder.SetActive(!GameCenter.IsPKGameScene());
		pkStateHolder.SetActive(GameCenter.IsPKGameScene());
		if(!GameCenter.NowSceneInfo.isPKScene)
		{
			this.coinLabel.text = user.coin.ToString();
			this.diamondLabel.text = user.diamond.ToString();
			this.vipTag.spriteName = "VIP" + user.vipLevel.ToString();
			this.levelControl.OnInit(GameCenter.GD.levelUpgradeInfoes, user.level, user.exp, GameCenter.MaxLevelDefine);
		}
		else
		{
			this.pkCoinLabel.text = user.coin.ToString();
			pkStateControl.user = user;
			// The seat's PK fish comes from the position list at shipIndex; the self fish is set
			// up then hidden, the ready fish uses the same data, and HP starts full (1.0) with
			// energy empty.
			pkStateControl.setSelFish(prefabSetting.UISlefFish, GameCenter.PKPositionWithFishIdList[shipIndex], (int)user.passivity_total);
			pkStateControl.setSelfFishActive(false);
			pkStateControl.setReadyFish(prefabSetting.UISlefFish, GameCenter.PKPositionWithFishIdList[shipIndex], (int)user.passivity_total);
			this.OnHpChange(1.0f);
			this.OnEnergyChange(0f);
		}

		//SetRange machine
		if((GameCenter.ShipNowUserIndex == 0 || GameCenter.ShipNowUserIndex == 2) && registIndex == 0)
		{
			// The local player's seat is registIndex 0 when their ship index is 0 or 2, and
			// registIndex 1 when it is 1 or 3. That seat gets the controls, own-ship sprite and
			// desk tags, with only the plain tag hidden after 3 s. The ratio label shows only
			// above 1, e.g. gun ratio 5 shows "x5".
			buttonHolder.SetActive(true);
			shipBgr.spriteName = "Usership1";
			deskTag.SetActive(true);
			pkDeskTag.SetActive(true);
			StartCoroutine(hideDeskTag());

			this.ratioHolder.SetActive(GameCenter.NowSceneInfo.gunRatio > 1);
			this.gunRatioLable.text = GameCenter.NowSceneInfo.gunRatio > 1 ? "x" + GameCenter.NowSceneInfo.gunRatio : string.Empty;
		}else if((GameCenter.ShipNowUserIndex == 1 || GameCenter.ShipNowUserIndex == 3) && registIndex == 1)
		{
			buttonHolder.SetActive(true);
			shipBgr.spriteName = "Usership1";
			deskTag.SetActive(true);
			pkDeskTag.SetActive(true);
			StartCoroutine(hideDeskTag());

			this.ratioHolder.SetActive(GameCenter.NowSceneInfo.gunRatio > 1);
			this.gunRatioLable.text = GameCenter.NowSceneInfo.gunRatio > 1 ? "x" + GameCenter.NowSceneInfo.gunRatio : string.Empty;
		}else{
			// Any other seat gets no controls and the other-ship sprite.
			buttonHolder.SetActive(false);
			shipBgr.spriteName = "Usership2";
			if(pkDeskTag != null)
			{
				pkDeskTag.SetActive(false);
			}
		}

		// Set on each join, replacing the earlier handler; clicking the ship background toggles
		// the user card.
		UIEventListener.Get(shipBgr.gameObject).onClick = this.ShowUserCard;
		shipBgr.MakePixelPerfect();
		gameReadyToPlay = true;
	}

	/// <summary>
	/// Returns the seat to waiting: hides the card, parks the user holder 280 units up (registIndex
	/// above 1) or down so OnUserJoin's tween can slide it back, closes both bingo displays and
	/// stops the lock check.
	/// </summary>
	public	void	OnUserLeft()
	{
		this.HideUserCard();
		this.waitJoin.SetActive(true);
		this.userHolder.SetActive(false);
		this.userHolder.transform.localPosition = new Vector3(0, registIndex > 1 ? 280 : -280, 0);
		this.rageEffect.SetActive(false);
		bingo.closeBingo();
		torpedoBingo.closeBingo();

		if(deskTag != null)
		{
			StopCoroutine("hideDeskTag");
			deskTag.SetActive(false);
		}

		if(gunRatioLable != null)
		{
			ratioHolder.SetActive(false);
			gunRatioLable.text = string.Empty;
		}

		diamondBulletEffect.SetActive(false);
		gameReadyToPlay = false;
	}

	/// <summary>
	/// Chooses the label by scene type, matching what OnUserJoin filled.
	/// </summary>
	public	void	OnCoinChange(int coin)
	{
		if(!GameCenter.NowSceneInfo.isPKScene)
		{
			this.coinLabel.text = coin.ToString();
		}else{
			this.pkCoinLabel.text = coin.ToString();
		}
	}

	public	void	OnDiamondChange(int diamond)
	{
		this.diamondLabel.text = diamond.ToString();
	}

	public	void	OnVipChange(int level)
	{
		this.vipTag.spriteName = "VIP" + level.ToString();
	}

	/// <summary>
	/// Null is ignored, so this cannot clear a lock; once the seat is ready, Update's next poll
	/// overwrites lockFish anyway.
	/// </summary>
	public	void	OnLockFish(FishControl fish)
	{
		if(fish != null)
		{
			lockFish = fish;
			this.lockBarControl.setLockFish(fish);	
		}
	}

	/// <summary>
	/// No effect when the scene forces rage on. Otherwise acts only on a change: red label plus
	/// rage effect, or white and off. nowRageState also makes createBullet pick the rage bullet.
	/// </summary>
	public	void	OnRageState(bool onRage)
	{
		if(GameCenter.NowSceneBatteryEffectInfo.isRageOn)	return;

		if(this.nowRageState != onRage)
		{
			if(onRage)
			{
				this.gunValueLabel.color = Color.red;
				this.rageEffect.SetActive(true);
			}else{
				this.gunValueLabel.color = Color.white;
				this.rageEffect.SetActive(false);
			}
			this.nowRageState = onRage;
		}
	}

	/// <summary>
	/// No effect when the scene forces diamond on; otherwise points both bullet slots at the
	/// current weapon's diamond bullet, or back to normal and rage, and sets the effect that
	/// OnSetBattery reads later.
	/// </summary>
	public	void	OnDiamondState(bool onDiamond)
	{
		if(GameCenter.NowSceneBatteryEffectInfo.isDiamondOn)	return;

		bullet = onDiamond ? nowWeaponInfo.diamondBullet : nowWeaponInfo.bullet;
		bulletRage = onDiamond ? nowWeaponInfo.diamondBullet : nowWeaponInfo.rageBullet;
		diamondBulletEffect.SetActive(onDiamond);
	}

	/// <summary>
	/// Maps the value to a weapon through the current battery, so OnSetBattery must have run;
	/// ChangeBattery swaps the model only if the weapon differs. With playEffect, the local player
	/// gets the scale pop and both particle effects, each only if not already playing.
	/// </summary>
	public	void	OnSetGunValue(int value, bool playEffect = true)
	{
		WeaponInfo wi = GameCenter.GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(value));
		ChangeBattery(wi);

		this.gunValueLabel.text = value.ToString();
		if(playEffect)
		{
			if(isSelfMainUser && !changeGunEffect.isPlaying)
			{
				iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one * 0.5f, "time",0.15f, "easetype",iTween.EaseType.linear));
				changeGunEffect.Play();
			}
			if(isSelfMainUser && !batteryUpgradeEff.isPlaying)
			{
				batteryUpgradeEff.Play();
			}
		}
	}

	public	void	OnFire(Vector3 pos, int gunValue, string bulletId, FishControl _lockFish = null)
	{
		// Stopping by name first restarts the recoil from its beginning on rapid fire.
		StopCoroutine("fireAnimation_0");
		StartCoroutine("fireAnimation_0");

		// Aims at the touch point, or at a given lock fish's collider centre in screen space.
		float angel;
		if(_lockFish == null)
		{
			angel = caculateBatteryDirection(pos);
		}else{
		    Vector3 wf = _lockFish.MainBoxCollider.bounds.center;
			Vector2 sp = Camera.main.WorldToScreenPoint (wf);
			angel = caculateBatteryDirection(sp);
        }

		muzzle.transform.localEulerAngles = new Vector3(0, 0, angel);
		createBullet(angel, _lockFish != null, _lockFish, bulletId);
		// Battery index 1 adds two bullets at plus and minus 15 degrees using ids 1 and 2 from
		// GetTripleBulletId; e.g. angle 10 fires at 10, 25 and -5, and the side angles are not
		// clamped.
		if(nowBatteryInfo.index == 1)	//triple
		{
			string[] bulletIdList = GameCenter.GetTripleBulletId(bulletId);
			createBullet(angel + 15f, _lockFish != null, _lockFish, bulletIdList[1], 1);
			createBullet(angel - 15f, _lockFish != null, _lockFish, bulletIdList[2], 2);
		}

		// Syncs the label and model to the fired gun value without the change effects.
		OnSetGunValue(gunValue, false);
		
		if(isSelfMainUser)
		{
			SoundManager.getInstance().PlayFireSound(nowWeaponInfo.fireSound);
		}
	}

	/// <summary>
	/// Proceeds only when a prefab exists for the torpedo type; the screen point becomes a world
	/// point with z set to 0 for the effect.
	/// </summary>
	public	void	OnFireTorpedo(Vector3 pos, TorpedoType torpedoType, string torpedoSign)
	{
		if(GameCenter.GD.GetTorpedoPrefab(torpedoType) != null)
		{
            Vector3 v = Camera.main.ScreenToWorldPoint(pos);
			v = new Vector3(v.x, v.y, 0);
			GameCenter.ANI.PlayTorpedoEffect(registIndex, torpedoType, v);
			// A non-null torpedoSign means this seat reports the hit. It takes the first N alive
			// fish ids, where N is the smaller of the type's hit count and the list length, joined
			// by commas; e.g. hit count 3 with ids a,b,c,d sends "a,b,c". With no alive fish it
			// sends an empty string.
			if(torpedoSign != null)//send msg
			{
				string[] fishIdList = GameCenter.FM.GetAllAliveFish();
				int count = Mathf.Min(GameCenter.TorpedoHitCount[torpedoType], fishIdList.Length);
				if(count > 0)
				{
					System.Text.StringBuilder f = new System.Text.StringBuilder();
					for(int n = 0; n < count; n++)
					{
						f.Append(fishIdList[n]);
						if(n != count - 1)
						{
							f.Append(",");
						}
					}

					GameCenter.POST.MsgOut(NetMessageType.TorpedoHit, new object[] { torpedoSign, f.ToString() });
				}
				else
				{
					GameCenter.POST.MsgOut(NetMessageType.TorpedoHit, new object[]{torpedoSign, string.Empty});
				}
			}
		}
		else
		{
			Debug.Log("Terpedo Particle Is Not Exist");
		}

	}

	/// <summary>
	/// Aims only while no fish is locked, so a lock keeps the muzzle on its target.
	/// </summary>
	public	void	OnRotate(Vector3 pos)
	{
		if(lockFish == null)
		{
			muzzle.transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(pos));
		}
	}

	public	void	OnChat(string desc)
	{
		chatHolder.SetActive(true);
		chatLabel.text = desc;

		iTween.ScaleFrom(chatHolder, iTween.Hash("scale",Vector3.one * 0.1f, "time",0.3f, "easetype",iTween.EaseType.easeOutBack));
		// Restarting by name resets the 6-second hide timer on each new message.
		this.StopCoroutine("hideChat");
		this.StartCoroutine("hideChat");
	}

	private	IEnumerator hideChat()
	{
		yield return new WaitForSeconds(6.0f);
		chatHolder.SetActive(false);
	}

	/// <summary>
	/// Replaces the gun model unconditionally with the weapon for the user's current gun value.
	/// Unlike ChangeBattery, it keeps diamond bullets while the diamond effect is active, and its
	/// pop starts from one third scale.
	/// </summary>
	public	void	OnSetBattery(BatteryInfo battery)
	{
		nowBatteryInfo = battery;

		WeaponInfo info = GameCenter.GD.GetWeaponInfo(battery.GetWeaponInfoId(userDate.nowGunValue));
		nowWeaponInfo = info;

		Transform parent = gunAnimator.transform.parent;
		// Destroy takes effect at frame end; gunAnimator is reassigned at once so later calls use
		// the new instance under the same parent, with zero rotation, unit scale and the weapon's
		// start position.
		Destroy(gunAnimator.gameObject);
		gunAnimator = ((GameObject)GameObject.Instantiate(info.prefab)).GetComponent<Animator>();
		gunAnimator.transform.parent = parent;
		gunAnimator.transform.localEulerAngles = Vector3.zero;
		gunAnimator.transform.localScale = Vector3.one;
		gunAnimator.transform.localPosition = info.startPos;

		bullet = diamondBulletEffect.activeSelf ? info.diamondBullet : info.bullet;
		bulletRage = diamondBulletEffect.activeSelf ? info.diamondBullet : info.rageBullet;

		if(isSelfMainUser && !changeGunEffect.isPlaying)
		{
			iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one / 3f, "time",0.15f, "easetype",iTween.EaseType.linear));
			changeGunEffect.Play();
		}
	}

	/// <summary>
	/// Acts only when the weapon reference differs, so repeat calls with the same weapon keep the
	/// model and its running animation; it then sets the weapon's normal and rage bullets.
	/// </summary>
	public	void	ChangeBattery(WeaponInfo info)
	{
		if(nowWeaponInfo != info)
		{
			nowWeaponInfo = info;
			Transform parent =gunAnimator.transform.parent;
			Destroy(gunAnimator.gameObject);
			gunAnimator = ((GameObject)GameObject.Instantiate(info.prefab)).GetComponent<Animator>();
			gunAnimator.transform.parent = parent;
			gunAnimator.transform.localEulerAngles = Vector3.zero;
			gunAnimator.transform.localScale = Vector3.one;
			gunAnimator.transform.localPosition = info.startPos;
			bullet = info.bullet;
			bulletRage = info.rageBullet;

			if(isSelfMainUser && !changeGunEffect.isPlaying)
			{
				iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one * 0.5f, "time",0.15f, "easetype",iTween.EaseType.linear));
				changeGunEffect.Play();
			}
		}
	}

	public	void	UpdatePvpSelfInfo(int pvpBullet, int pvpScore)
	{
		if(!pvpHolder.activeSelf)	pvpHolder.SetActive(true);
		// A negative bullet count displays as 0.
		this.pvpBulletLabel.text = pvpBullet >= 0 ? pvpBullet.ToString() : "0";
		this.pvpScoreLabel.text = pvpScore.ToString();		
	}

	/// <summary>
	/// Starts from the local user's gun value. With no callback that value is applied unchanged;
	/// otherwise the callback may replace it, and a false return aborts before anything changes.
	/// </summary>
	private	void	changeGunValue(bool isPlus)
	{
		int targetValue = GameCenter.NowUser.nowGunValue;
		if(_ChangeGunValue == null || (_ChangeGunValue != null && _ChangeGunValue(isPlus, out targetValue)))
        { }
        else
        {
            return;
        }

			WeaponInfo	info = GameCenter.GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(targetValue));
			
			ChangeBattery(info);
			this.gunValueLabel.text = targetValue.ToString();

			if(isSelfMainUser && !changeGunEffect.isPlaying)
			{
				iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one * 0.5f, "time",0.15f, "easetype",iTween.EaseType.linear));
				changeGunEffect.Play();
			}
	}

	/// <summary>
	/// Public entry points passing the direction to changeGunValue.
	/// </summary>
	public	void	AddGunValue()
	{
        changeGunValue(true);
	}

	public	void	MinusGunValue()
	{
        changeGunValue(false);
	}

	/// <summary>
	/// Takes a bullet from the pool keyed by the rage or normal prefab. Its direction is Vector3.up
	/// rotated by the angle about z; far-side seats (registIndex above 1) start from down and turn
	/// the sprite 180 degrees more. E.g. angle 30 on a near seat gives about (-0.5, 0.87, 0).
	/// </summary>
	private	void	createBullet(float angel, bool isLock, FishControl _lockFish, string bulletId, int bulletIndex = 0)
	{
		Transform bullet = GameCenter.GetFromtoPool(SystemPoolType.BulletPool,nowRageState ? this.bulletRage : this.bullet);
		Quaternion q = new Quaternion();
		Vector3 v = Vector3.up;
		bullet.localEulerAngles = new Vector3(0, 0, angel);
		if(registIndex > 1)
		{
			v = -v;
			bullet.localEulerAngles = new Vector3(0, 0, angel + 180);
		}
		q.eulerAngles = new Vector3(0, 0, angel);
		v = q * v;

		bullet.position = this.caculateBulletStartPos(bulletIndex);
		// Speed and net size come from the user's current weapon; the bullet also gets the fish
		// lookup, hit callback, screen test and pool functions.
		bullet.GetComponent<BulletControl>().init(v.normalized, 
			userDate.nowWeapon.speed, 
			isLock,
			_lockFish,		
			bulletId,
			userDate.nowWeapon.netSize,
			nowBatteryInfo.index,
			GameCenter.FM.GetFishInNet,
			bulletHitFish,
			GameCenter.IsInScreen,
			GameCenter.GetFromtoPool,
			GameCenter.PutIntoPool);
	}

	/// <summary>
	/// Hit callback given to each bullet; forwards the ids and whether this seat is the local
	/// player.
	/// </summary>
	private	void	bulletHitFish(string fishId, string bulletId)
	{
		GameCenter.onUserBulletHit(fishId, bulletId, isSelfMainUser);
	}

	/// <summary>
	/// Index 0 starts at the weapon's firePos height on the muzzle. Indices 1 and 2 are the
	/// triple's side bullets, 80 units left or right and 20 lower. The UI-space point is projected
	/// to screen by the UI camera, then back into the world by the main camera 20 units in front of
	/// it.
	/// </summary>
	private	Vector3	caculateBulletStartPos(int bulletIndex)
	{
        Vector3 emPosInView;
        if (bulletIndex == 0) //normal
        {
            emPosInView = muzzle.transform.TransformPoint(new Vector3(0, nowWeaponInfo.firePos, 0));
        }
        else if (bulletIndex == 1)  //left
        {
            emPosInView = muzzle.transform.TransformPoint(new Vector3(-80, nowWeaponInfo.firePos - 20, 0));
        }
        else  //right
        {
            emPosInView = muzzle.transform.TransformPoint(new Vector3(80, nowWeaponInfo.firePos - 20, 0));
        }

        Vector3 v = UICamera.mainCamera.WorldToScreenPoint(emPosInView);
        return Camera.main.ScreenToWorldPoint(v + Vector3.forward * 20f);
	}
	
	/// <summary>
	/// Measures from the muzzle in UI-camera screen space: atan of dx/dy in degrees, negated
	/// because positive z rotation turns left. E.g. dx 100, dy 100 gives 45, returned as -45. A dy
	/// of 0 gives an infinite ratio, which Atan turns into ±90.
	/// </summary>
	private	float	caculateBatteryDirection(Vector3 touchPos)
	{
        Vector3 muzzlePos = UICamera.mainCamera.WorldToScreenPoint(muzzle.transform.position);
        float a = (touchPos.x - muzzlePos.x) / (touchPos.y - muzzlePos.y);
        float n = Mathf.Atan(a);
        float angel = n * 180 / (float)System.Math.PI;
		angel = -angel;

		// Atan only covers ±90, so a point behind the muzzle's facing gets 180 added or
		// subtracted. Which side counts as behind depends on whether the local player is at ship
		// index 0-1 or 2-3 and where this seat's shipIndex lies. E.g. a near seat with dx -100, dy
		// -100 gives -45, then 135, which is clamped to 90.
		if(GameCenter.ShipNowUserIndex <= 1)
		{
			if(shipIndex <= 1)
			{
				if(touchPos.y < muzzlePos.y)
				{
					if(touchPos.x < muzzlePos.x)
					{	
						angel += 180;
					}else{
						angel -= 180;
					}
				}
			}else if(shipIndex > 1)
			{
				if(touchPos.y > muzzlePos.y)
				{
					if(touchPos.x < muzzlePos.x)
					{	
						angel -= 180;
					}else{
						angel += 180;
					}
				}
			}
		}else
		{
			if(shipIndex > 1)
			{
				if(touchPos.y < muzzlePos.y)
				{
					if(touchPos.x < muzzlePos.x)
					{	
						angel += 180;
					}else{
						angel -= 180;
					}
				}
			}else if(shipIndex <= 1)
			{
				if(touchPos.y > muzzlePos.y)
				{
					if(touchPos.x < muzzlePos.x)
					{	
						angel -= 180;
					}else{
						angel += 180;
					}
				}
			}
		}

		if(angel >= maxAngle)
		{
			angel = maxAngle;
		}
		else if(angel <= -maxAngle)
		{
			angel = -maxAngle;
		}

		return angel;
	}

	/// <summary>
	/// The flash tweens to alpha 1 over 0.1 s and gunFireAnimation fades it back to 0.
	/// Animator.Update(0) applies the restarted fire state at once, so the wait loop reads fresh
	/// timing.
	/// </summary>
	private	void	resetFireAnimationToBegin(int index)
	{
		if(this.gunFireTa != null)
		{
			this.gunFireTa.value = 0.0f;
			TweenAlpha.Begin(gunFireTa.gameObject, 0.1f, 1.0f, 0.0f);
			StartCoroutine(this.gunFireAnimation(gunFireTa));
		}
		if(this.gunAnimator != null)
		{
			this.gunAnimator.Play(Animator.StringToHash("Base Layer.fapao"), 0, 0.0f);
			this.gunAnimator.Update(0.0f);
		}
	}

	private	IEnumerator	gunFireAnimation(TweenAlpha ta)
	{
		yield return new WaitForSeconds(0.1f);
		TweenAlpha.Begin(ta.gameObject, 0.1f, 0.0f, 0.0f);
	}

	private	IEnumerator	fireAnimation_0()
	{
		int index = 0;

		this.resetFireAnimationToBegin(index);
		// Waits until the fire state's normalized time reaches 1, then returns the gun to its wait
		// state.
		while(this.gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
		{
			yield return null;
		}
		this.gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
	}
	/// <summary>
	/// Same sequence as fireAnimation_0.
	/// </summary>
	private	IEnumerator	fireAnimation_1()
	{
		int index = 1;

		this.resetFireAnimationToBegin(index);
		while(this.gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
		{
			yield return null;
		}
		this.gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
	}
	private	IEnumerator	fireAnimation_2()
	{
		int index = 2;

		this.resetFireAnimationToBegin(index);
		while(this.gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
		{
			yield return null;
		}
		this.gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
	}

	private	IEnumerator	fireAnimation_3()
	{
		int index = 3;

		this.resetFireAnimationToBegin(index);
		while(this.gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
		{
			yield return null;
		}
		this.gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
	}

	/// <summary>
	/// Hides only the plain desk tag after 3 s; pkDeskTag stays, and checkNotifySign resumes once
	/// deskTag is hidden.
	/// </summary>
	private	IEnumerator hideDeskTag()
	{
		yield return new WaitForSeconds(3.0f);
		deskTag.SetActive(false);
	}

	public	void	ShowBingo(int coin, string torpedoId = null)
	{
		bingo.showBingo(coin, torpedoId, false);
	}

	public	void	ShowTorpedoBingo(int coin, int coinAddon)
	{
		torpedoBingo.showBingo(coin, coinAddon);
	}

	/// <summary>
	/// The level bar and card refresh for every seat; the level-up effect with reward items shows
	/// only for the local player.
	/// </summary>
	public	void	OnUserLevelUp(int level, long exp, IdWithCount[] iwc)
	{
		levelControl.OnLevelUp(level, exp);
		userCard.SetUserInfo(userDate);

		if(isSelfMainUser)
		{
			levelEffect.ShowEffect(level, iwc);
		}
	}

	public	void	OnUserLevelProgress(long newExp)
	{
		levelControl.OnProgress(newExp);
    }

	/// <summary>
	/// Hides the PK attribute panel, then toggles the card by its holder's visibility, refreshing
	/// the data only when opening.
	/// </summary>
	public	void	ShowUserCard(GameObject go)
	{
		pkStateControl.HideAttribute();
		if (!userCard.holder.activeSelf)
		{
			this.userCard.SetUserInfo(userDate);
			this.userCard.ShowCard();
		}
		else
		{
			HideUserCard();
		}
	}

	public	void	HideUserCard()
	{
		userCard.HideCard();
	}

	/// <summary>
	/// Hides the holder at once; Update shows it again only when GameCenter's flag changes.
	/// </summary>
	public	void	OnUserGetHelpCoin()
	{
		GameCenter.onUserGetHelpCoin();
		relifeHolder.SetActive(false);
	}

	/// <summary>
	/// p is an HP fraction, with OnUserJoin passing 1.0 for full. At or below 0.2 while not dead it
	/// shows the low-HP effect; above 0.2 rearms the sound. E.g. 0.15 warns, a later 0.1 repeats
	/// the effect silently, and 0.3 rearms.
	/// </summary>
	public	void	OnHpChange(float p)
	{
		pkStateControl.SetHPProgress(p);
		if(p <= 0.2f && pkDead.activeSelf == false)
		{
			this.isLessHP = true;
			this.LessHpEffect();	
		}else if(p > 0.2f)
		{
			this.isLessHP = false;
			isLessHpWaringSound = false;
		}
	}

	public	void	OnEnergyChange(float e)
	{
		this.pkStateControl.SetEnergy(e);
		// Plays only when the whole part changes to a non-zero value; e.g. 1.4 to 1.9 plays
		// nothing, 1.9 to 2.1 plays it, and dropping to 0.5 plays nothing.
		if((int)e != 0 && (int)e != (int)lastEnergy)
		{
			pkStateControl.OnEnergyChangeEffect();
		}
		lastEnergy = e;
	}

	/// <summary>
	/// Sets pkDead, which OnHpChange checks, so no further low-HP effects start; the local player
	/// loses the overlay, may see the wait panel and hears the losing result.
	/// </summary>
	public	void	OnUserDead(bool showWaitPk = true)
	{
		pkDead.SetActive(true);
		pkStateControl.setSelfFishDead();
		diamondBulletEffect.SetActive(false);

		if(isSelfMainUser)
		{
			this.lessHpEffect.SetActive(false);

            if(showWaitPk == true)
                waitPKEnd.SetActive(true);
			
			if(isSelfMainUser)
			{
				SoundManager.getInstance().PlayPKGameResult(false);
			}
		}
	}

	public	void	OnUserHpEffect(bool plus)
	{
		if(plus)
		{
			this.plusHPEffect.Play();

			if(isSelfMainUser)
			{
				SoundManager.getInstance().PlayPKHealSoundEffect();
			}
		}else{
			this.minusHPEffect.Play();

			if(isSelfMainUser)
			{
				SoundManager.getInstance().PlayPKBeHitSoundEffect();
			}
		}
	}

	public	void	OnHpChangeEffectText(int hp, bool plus, string skillDesc = null)
	{
		this.pkHPChangeLabel.gameObject.SetActive(true);
		this.pkHPChangeLabel.alpha = 1;
		// Optional prefix, sign from plus, then the absolute value; e.g. hp -30 with plus false
		// shows "-30". The label fades out over 0.55 s.
		this.pkHPChangeLabel.text = (skillDesc != null ? skillDesc : string.Empty) + (plus ? "+" : "-") + Mathf.Abs(hp);
		if(plus)
		{
			this.pkHPChangeLabel.gradientTop = Color.green;
			this.pkHPChangeLabel.gradientBottom = Color.green;
		}else{
			this.pkHPChangeLabel.gradientTop = new Color(255 / 255.0f, 0 / 255.0f, 0 / 255.0f);
			this.pkHPChangeLabel.gradientBottom = new Color(251 / 255.0f, 0 / 255.0f, 255 / 255.0f);
		}
		TweenAlpha.Begin(pkHPChangeLabel.gameObject, 0.55f, 0f, 0f);
	}

	public	void	LessHpEffect()
	{
		if(this.isSelfMainUser)
		{
			this.lessHpEffect.SetActive(true);

			if(isLessHP && !isLessHpWaringSound)
			{
				SoundManager.getInstance().PlayWarningSound();
				isLessHpWaringSound = true;
			}
		}
	}

	public	void	onPKSkillStartBuffer(PKSkillInfo skill, float time)
	{
		this.buffControl.onPKSkillStartBuffer(skill, time);
	}

	public	void	onPKSkillEndBuffer(PKSkillInfo skill)
	{
		this.buffControl.onPKSkillEndBuffer(skill);
	}

	public	void	onPKSkillHpChange(UserData ud, string skillName, int hp)
	{
		// Another user's hit is prefixed with that user's quoted nickname, this seat's own with
		// the bracketed skill name; the sign follows hp > 0, so 0 shows as a loss.
		string skillDesc = userDate.userId != ud.userId ? "受到'"+ud.userNickname+"'" : "[" + skillName + "]";
		this.OnHpChangeEffectText(hp, hp > 0, skillDesc);
	}

	public	void	UserOnPKCastSkill(PKSkillInfo skill)
	{
		pkStateControl.SetUseSkillIcon(skill.iconName);
	}

	/// <summary>
	/// Local player only, and only for positive amounts; shows the running total with a pop from
	/// 125%.
	/// </summary>
	public	void	onDiamondGunReturnUpdate(int coin)
	{
		if(isSelfMainUser && coin > 0)
		{
			if(!this.diamondGunCoinHolder.activeSelf)
				this.diamondGunCoinHolder.SetActive(true);
			diamondGunCoinLabel.text = coin.ToString();
			diamondGunCoinLabel.transform.localScale = Vector3.one;
			iTween.ScaleFrom(diamondGunCoinLabel.gameObject, iTween.Hash("scale", Vector3.one * 1.25f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		}
	}

	public	void	onDiamondGunReturnReceive(int coin)
	{
		// Zeroing the running label lets HideDiamondGunGetCoinEffect collapse the holder unless a
		// new return arrives meanwhile. registIndex 0 uses the left effect, any other seat the
		// right.
		diamondGunCoinLabel.text = "0";
		if(isReceiveDiamondGunCoin)	return;

		if(isSelfMainUser)
		{
			if(registIndex == 0)
			{
				diamondGunGetCoinEffectL.SetActive(true);
				this.diamondGunGetCoinEffectR.SetActive(false);
			}else{
				diamondGunGetCoinEffectR.SetActive(true);
				this.diamondGunGetCoinEffectL.SetActive(false);
			}

			isReceiveDiamondGunCoin = true;

			if(this.receiveDiamondGunCoinHolder != null)
			{
				receiveDiamondGunCoinLabel.text = coin.ToString();
			}
			this.StartCoroutine("HideDiamondGunGetCoinEffect");
		}
	}

	/// <summary>
	/// After 1 s the received amount pops in, and after 2.5 s more the effects turn off. The
	/// running holder shrinks away over 0.3 s only if its label still reads "0". After 2.7 s more
	/// the received panel clears, and only then can another receive start.
	/// </summary>
	private	IEnumerator HideDiamondGunGetCoinEffect()
	{
		yield return new WaitForSeconds(1f);
		if(this.receiveDiamondGunCoinHolder != null)
		{
			receiveDiamondGunCoinHolder.SetActive(true);
			receiveDiamondGunCoinHolder.transform.localScale = Vector3.one;
			iTween.ScaleFrom(receiveDiamondGunCoinHolder, iTween.Hash("scale", Vector3.one * 0.1f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		}
		yield return new WaitForSeconds(2.5f);
		diamondGunGetCoinEffectL.SetActive(false);
		diamondGunGetCoinEffectR.SetActive(false);
		if(diamondGunCoinLabel.text == "0")
		{
			this.diamondGunCoinHolder.transform.localScale = Vector3.one; 
			iTween.ScaleTo(this.diamondGunCoinHolder, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
			yield return new WaitForSeconds(0.3f);
			this.diamondGunCoinHolder.SetActive(false);
		}
		if(this.receiveDiamondGunCoinHolder != null)
		{
			yield return new WaitForSeconds(2.7f);
			this.receiveDiamondGunCoinHolder.SetActive(false);
			this.receiveDiamondGunCoinLabel.text = string.Empty;
		}
		isReceiveDiamondGunCoin = false;
	}
}

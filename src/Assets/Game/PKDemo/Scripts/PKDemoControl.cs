/*
 * Runs a three-stage fish-shooting demo and is the hub that the fire, battery and skill components
 * call back into. Awake loads the database and settings and gives each component its callbacks. A
 * tap on the tips panel starts stage 1, and a once-per-second timer moves on to stages 2 and 3,
 * each stage spawning fish on repeating schedules. Bullet hits arrive through msgHandle, where the
 * fish's info id decides which player's life changes and how many coins the shooter gains. Lock-on
 * state lives in LockFishList plus the nowLockFishIdList snapshot that fish query, and AllFishList
 * maps each spawned fish's generated id to its controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zalretec;

public class PKDemoControl : MonoBehaviour
{
	public PKStateInfo[] state1;
	public PKStateInfo[] state2;
	public PKStateInfo[] state3;
	public GameObject cardBackCollider;

	public PKDemoIndex ngType;
	private bool isPlayer = false;
	private bool canFire = true;
	
	public GameDatabase GD;
	public GameSetting GS;
	public PathControl PATH;
	public string oneFishType = "F001";
	public string oneFishPath = "P000";
	public int oneFishCount = 15;
	public bool toCreatFish = false;

	public UserData user;
	public PKBatteryControl[] batterys;
	public PKFireControl fireC;
	public PKBatteryControl batteryC;
	public PKSkillManager skill;
	public AnimationManager ani;
	/// <summary>
	/// Maps a user id to the id of the fish that user has locked; being keyed by user id, it holds
	/// at most one lock per user.
	/// </summary>
	public Dictionary<string, string> LockFishList = new Dictionary<string, string>();
	public Dictionary<string, FishControl> AllFishList = new Dictionary<string, FishControl>();
	/// <summary>
	/// Snapshot of LockFishList's values, rebuilt by lockFish and read by onFishOnCheckLock;
	/// RegistFishManager starts it empty.
	/// </summary>
	public string[] nowLockFishIdList;

	public GameObject tipsHolder;
	public UILabel tipsLabel1;
	public UILabel tipsLabel2;
	public UILabel playerLabel0;
	public UILabel playerLabel1;
	public UILabel playerLabel2;
	public UILabel playerLabel3;

	public int fishDeadRate = 3;
	public int gunPower = 1;

	/// <summary>
	/// Each player's life is reset to this value when the game starts and shown as "life/max".
	/// </summary>
	public int playerMaxLife = 100000;
	private int player0Life = 100000;
	private int player1Life = 100000;
	private int player2Life = 100000;
	private int player3Life = 100000;

	public int stageTime1 = 60;
	public int stageTime2 = 60;
	public int stageTime3 = 30;
	private int time;

	public int fishNum1 = 5 ;
	public int fishNum2 = 5;
	public int fishNum3 = 4;

	public float rTime1 = 9;
	public float rTime2 = 5;
	public float rTime3 = 5;
	public float bTime = 10;
	public float sTime = 10;

	public bool FishManagerRegisted = true;
	public bool BatteryAllRegisted = false;
	private bool startGameFlag = false;
	public SceneInfo NowSceneInfo;

	private int[] gunValueList;
	public FireStatus NowFireStatus;
	private PKFishManagerOnLockFishRemoved _newLockFish;

	public SkillSettingInfo SkillLockSetting;
	public SkillSettingInfo SkillAutoSetting;
	public SkillSettingInfo SkillRageSetting;
	public int NowUserBulletFireCount = 0;
	public bool SceneStartWithFormaiton;
	
	public float screenScaleX;
	public float screenScaleY;
	private int nowBulletId;
	
	private void Awake()
	{
		GD = Resources.Load("Database/GameDatabase") as GameDatabase;
		GS = Resources.Load("Database/GameSetting") as GameSetting;
		// GD and GS must be loaded first, because RegistFireControl reads GS.BatteryFireRate and
		// the callbacks use both.
		RegistFireControl(fireC);
		RegistBattery(batteryC);
		RegistUISkillManager(skill);
		RegistFishManager(onUserLockFish);

		// Ratios of the real screen size to the design size in GameSetting; a 1920-wide screen
		// against a 960 design width gives 2.
		screenScaleX = (float) Screen.width / GS.ScreenWidth;
		screenScaleY = (float) Screen.height / GS.ScreenHeight;
		// Bullet ids start at a random point in [0, BulletIdMaxNumber), since the int overload of
		// Random.Range excludes the upper bound.
		nowBulletId = UnityEngine.Random.Range(0, GS.BulletIdMaxNumber);
	}

	void Start ()
	{
		AllFishList = new System.Collections.Generic.Dictionary<string, FishControl>();
		UIEventListener.Get(cardBackCollider).onClick = HideAllUserCard;
		// Tapping the tips panel starts the game; readyStart's flag makes later taps do nothing.
		UIEventListener.Get(tipsHolder).onClick = readyStart;
		setUserInfo();
		// The user takes battery slot 0 half a second after start.
		Invoke("playerInShip", 0.5f);
	}

	public void readyStart(GameObject go)
	{
		if (!startGameFlag)
		{
			startGameFlag = true;
			startGame();
		}
	}

	private void startGame()
	{
		player0Life = playerMaxLife;
		player1Life = playerMaxLife;
		player2Life = playerMaxLife;
		player3Life = playerMaxLife;
		playerLabel0.text = player0Life + "/" + playerMaxLife;
		playerLabel1.text = player1Life + "/" + playerMaxLife;
		playerLabel2.text = player2Life + "/" + playerMaxLife;
		playerLabel3.text = player3Life + "/" + playerMaxLife;
		setStage(1);
	}

	/// <summary>
	/// Sets the guide step, shows the stage title and countdown, and starts that stage's repeating
	/// timer and spawners. timer cancels them by name before moving on, so the method names here
	/// and in timer must match.
	/// </summary>
	private void setStage(int index)
	{
		switch (index)
		{
			case 1:
				ngType = PKDemoIndex.NewGuide1;
				tipsLabel1.text = "STAGE 1";
				tipsLabel2.text = "" + stageTime1;
				time = stageTime1;
				// A zero first delay makes timer tick at once, so with stageTime1 = 60 the label
				// shows 59 right after start and reaches 0 about 59 seconds later.
				InvokeRepeating("timer", 0, 1);
				InvokeRepeating("refreshStateFish", 0, rTime1);
				break;
			case 2:
				ngType = PKDemoIndex.NewGuide2;
				tipsLabel1.text = "STAGE 2";
				tipsLabel2.text = "" + stageTime2;
				time = stageTime2;
				InvokeRepeating("timer", 0, 1);
				InvokeRepeating("refreshStateFish", 0, rTime2);
				InvokeRepeating("refreshS1", 0, sTime);
				InvokeRepeating("refreshB1", 0, bTime);
				break;
			case 3:
				ngType = PKDemoIndex.NewGuide3;
				tipsLabel1.text = "STAGE 3";
				tipsLabel2.text = "" + stageTime3;
				time = stageTime3;
				InvokeRepeating("timer", 0, 1);
				InvokeRepeating("refreshStateFish", 0, rTime3);
				InvokeRepeating("refreshS2", 0, sTime);
				InvokeRepeating("refreshB2", 0, bTime);
				break;
		}
	}

	/// <summary>
	/// Counts down once per second. At zero it stops this stage's repeating calls and starts the
	/// next stage; after stage 3 it blocks further shots by clearing canFire.
	/// </summary>
	private void timer()
	{
		time--;
		tipsLabel2.text = "" + time;
		if (time==0)
		{
			CancelInvoke("timer");
			if(ngType == PKDemoIndex.NewGuide1)
			{
				CancelInvoke("refreshStateFish");
				setStage(2);
			}
			else if (ngType == PKDemoIndex.NewGuide2)
			{
				CancelInvoke("refreshStateFish");
				CancelInvoke("refreshS1");
				CancelInvoke("refreshB1");
				setStage(3);
			}
			else if (ngType == PKDemoIndex.NewGuide3)
			{
				CancelInvoke("refreshStateFish");
				CancelInvoke("refreshS2");
				CancelInvoke("refreshB2");
				// onUserFire checks canFire, so no new bullets go out after the last stage ends.
				canFire = false;
			}
		}
	}

	private void chickStage()
	{
		
	}

	private void setUserInfo()
	{
		user = new UserData();
		user.userId = "10000";
		user.puid = "88888";
		user.gameid = "aaa";
		user.userNickname = "abcde";
		user.coin = 2000;
		user.diamond = 10;
		user.vipLevel = 0;
		user.totalCharge = 0;
		user.userAvatorId = 0;
		
		user.maxGunValue = 1;
		user.nowGunValue = 1;
		user.rage = false;
		user.LotteryFishHitCount = 0;
		user.LotteryFishHitLimit = 5;
		user.LotteryFishHitPrize = 0;
		
		user.batteryIndex = 0;
		user.level = 1;
		user.exp = 0;
		user.batteryInfo = GD.GetBatteryInfo(0);
		user.nowWeapon = GD.GetWeaponInfo(user.batteryInfo, 1);
	}

	/// <summary>
	/// Spawns every entry of the current stage's table; any guide step other than 1 to 3 falls back
	/// to state1.
	/// </summary>
	public void refreshStateFish()
	{
		PKStateInfo[] stateFish = state1;
		switch (ngType)
		{
			case PKDemoIndex.NewGuide1:
				stateFish = state1;
				break;
			case PKDemoIndex.NewGuide2:
				stateFish = state2;
				break;
			case PKDemoIndex.NewGuide3:
				stateFish = state3;
				break;
		}
		
		for (int i = 0; i < stateFish.Length; i++)
		{
			creatFish(stateFish[i].fishID, stateFish[i].pathID, stateFish[i].count);
		}
	}

	public void refreshFish()
	{
		creatFish(oneFishType, oneFishPath, oneFishCount);
	}

	public void refreshS1()
	{
		creatFish("F006", "S001", 2);
	}

	public void refreshB1()
	{
		creatFish("F005", "B001", 1);
	}

	public void refreshS2()
	{
		creatFish("F006", "S001", 1);
	}

	public void refreshB2()
	{
		creatFish("F005", "B001", 1);
	}


	/// <summary>
	/// For BulletHit, list[0] must be the hit fish's id; the other message types are accepted and
	/// ignored.
	/// </summary>
	public void msgHandle(NetMessageType type, params object[] list)
	{
		switch (type)
		{
			case NetMessageType.BulletHit:
				string fishId = list[0].ToString();
				doFishDead(fishId);
				break;
			case NetMessageType.LockFish:
				break;
			case NetMessageType.RageFire:
				break;
			case NetMessageType.Shoot:
				break;
		}
	}

	/// <summary>
	/// Ids not in AllFishList, such as fish already removed, are ignored.
	/// </summary>
	private void doFishDead(string fishId)
	{
		FishControl fish = getFish(fishId);
		if (fish == null)
		{
			return;
		}
		string str = fish.fishInfo.id;
		// With fishDeadRate 3 and gunPower 1: ceil(sqrt(1)) = 1, so lifeChange = 3.
		var lifeChange = fishDeadRate * Mathf.CeilToInt(Mathf.Sqrt(gunPower));
		// The fish's info id picks the effect: F001 raises player 0's life, F002 to F004 lower
		// players 1 to 3, and F005 lowers all three.
		if (str == "F001")
		{
			// The square root is halved before rounding up. gunPower 1 gives ceil(0.5) = 1 and a
			// gain of 3; gunPower 4 gives ceil(1) = 1 and also a gain of 3.
			player0Life += Mathf.CeilToInt(Mathf.Sqrt(gunPower)/2)*fishDeadRate;
			playerLabel0.text = player0Life + "/" + playerMaxLife;
		}
		else if (str == "F002")
		{
			player1Life -= lifeChange;
			playerLabel1.text = player1Life + "/" + playerMaxLife;
		}
		else if (str == "F003")
		{
			player2Life -= lifeChange;
			playerLabel2.text = player2Life + "/" + playerMaxLife;
		}
		else if (str == "F004")
		{
			player3Life -= lifeChange;
			playerLabel3.text = player3Life + "/" + playerMaxLife;
		}
		else if (str == "F005")
		{
			player1Life -= lifeChange;
			playerLabel1.text = player1Life + "/" + playerMaxLife;
			player2Life -= lifeChange;
			playerLabel2.text = player2Life + "/" + playerMaxLife;
			player3Life -= lifeChange;
			playerLabel3.text = player3Life + "/" + playerMaxLife;
		}
		if (fish != null)
		{
			fish.OnDead();
			// The reward is fish value times the current gun value, added to the coins; value 10
			// at gun value 2 adds 20.
			changeUserCoin(fish.fishInfo.value * user.nowGunValue + user.coin );
			ani.ShowCoin(0, fish.transform.position, fish.fishInfo.value * user.nowGunValue, fish.fishType);
			// Only large fish get the extra death particle.
			if (fish.fishInfo.size == FishSizeType.Large)
			{
				ani.PlayFishDeadParticle(fish.transform.position, fish.fishType);
			}
		}
	}

	void Update ()
	{
		// Setting toCreatFish spawns one batch of the configured fish on the next frame, and
		// clearing the flag keeps it to a single batch.
		if (toCreatFish)
		{
			toCreatFish = false;
			creatFish(oneFishType, oneFishPath, oneFishCount);
		}
	}

	/// <summary>
	/// Instantiates count fish of one type. The loop index is passed to GetPath so each fish in the
	/// batch can get its own place on the path, and each fish gets a fresh Guid as its key in
	/// AllFishList.
	/// </summary>
	private void creatFish(string fishType, string pathType, int count = 1)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject go = Instantiate(GD.GetFishPrefab(fishType));
			FishControl fc = go.GetComponent<FishControl>();
			
			float pathPercent = 0;
			var path = PATH.GetPath(pathType, out pathPercent, i);
			
			string id = System.Guid.NewGuid().ToString();
			FishInfo info = GD.GetFishInfo(fishType);
			float speed = info.speed;
			
			// The fish receives callbacks for removal, leaving the screen, screen tests and lock
			// checks, which ties its lifecycle back to this controller.
			fc.OnInit(id, path, pathPercent, speed, info, 0, onFishRemove, onFishOffScreen, IsInScreen, onFishOnCheckLock);
			AllFishList.Add(id, fc);
		}
	}

	/// <summary>
	/// Destroys the fish object and drops its entry; an unknown key does nothing.
	/// </summary>
	private void onFishRemove(string key)
	{
		if (AllFishList.ContainsKey(key))
		{
			FishControl removeFish = AllFishList[key];
			if (removeFish.gameObject != null)
			{
				DestroyImmediate(removeFish.gameObject);
				AllFishList.Remove(key);
			}
		}
	}

	/// <summary>
	/// Drops every user's lock on a fish that has left the screen.
	/// </summary>
	private void onFishOffScreen(string fishId)
	{
		// Keys are collected first because removing from a Dictionary while enumerating it throws.
		var removeKey = new List<string>();
		foreach (var item in LockFishList)
		{
			var key = item.Key;
			var value = item.Value;
			if (value == fishId)
			{
				removeKey.Add(key);
			}
		}
		
		if (removeKey.Count > 0)
		{
			foreach (var key in removeKey)
			{
				LockFishList.Remove(key);
			}
		}
	}

	/// <summary>
	/// True when any user's lock points at this fish id.
	/// </summary>
	private bool onFishOnCheckLock(string key)
	{
		return nowLockFishIdList.GetArrayIndex(key) >= 0;
	}

	private void playerInShip()
	{
		// Guard so the user joins only once.
		if (!isPlayer)
		{
			isPlayer = true;
			batteryC.OnUserJoin(user, 0);
		}
	}
	
	/// <summary>
	/// Tapping the backdrop closes every battery's user card, hides the backdrop and passes the tap
	/// to fire control, so the tap also fires or retargets.
	/// </summary>
	public void HideAllUserCard(GameObject go)
	{
		for (int i = 0; i < batterys.Length; i++)
		{
			batterys[i].HideUserCard();
		}
		cardBackCollider.SetActive(false);
		fireC.OnClick();
	}

	/// <summary>
	/// Maps guide steps to skills: step 2 starts Lock, step 5 starts Rage and step 6 starts Auto.
	/// </summary>
	public void Onclick()
	{
		if (ngType == PKDemoIndex.NewGuide2)
		{
			UserOnUseSkill(SkillType.Lock, true);
		}
		else if (ngType == PKDemoIndex.NewGuide5)
		{
			UserOnUseSkill(SkillType.Rage, true);
		}
		else if (ngType == PKDemoIndex.NewGuide6)
		{
			UserOnUseSkill(SkillType.Auto, true);
		}

	}

	#region Battery

	public void RegistBattery(PKBatteryControl battery)
	{
		battery.OnInit(onUserChangeGunValue, onBatteryCheckLockFish, this);
		if (battery != null)
		{
			BatteryAllRegisted = true;
		}
	}

	/// <summary>
	/// Moves the gun value one place up or down in the list GD returns, within the user's and
	/// scene's limits. With list {1, 2, 3, 5} and current value 3, index is 2, so minus1 = 2 and
	/// plus1 = 5. A plus request then succeeds only if 5 is within both the user's and the scene's
	/// maxGunValue.
	/// </summary>
	private bool onUserChangeGunValue(bool isPlus, out int newGunValue)
	{
		newGunValue = user.nowGunValue;
		if (gunValueList == null)
		{
			// The list is fetched once and cached.
			gunValueList = GD.GetWeaponGunValueList();
		}

		int index = gunValueList.GetArrayIndex(user.nowGunValue);
		// -1 marks no neighbour at that end of the list; the method then returns false with
		// newGunValue unchanged.
		int minus1 = (index > 0) ? gunValueList[index - 1] : -1;
		int plus1 = (index < gunValueList.Length - 1) ? gunValueList[index + 1] : -1;
		int fixedGV = isPlus ? plus1 : minus1;

		bool flag = false;
		if (fixedGV == -1)
		{
			return flag;
		}
		
		if (isPlus)
		{
			if (fixedGV <= user.maxGunValue)
			{
				if (fixedGV <= NowSceneInfo.maxGunValue)
				{
					flag = true;
					newGunValue = fixedGV;
					user.nowGunValue = fixedGV;
				}
			}
		}
		else
		{
			// Lowering checks only the scene minimum.
			if (fixedGV >= NowSceneInfo.minGunValue)
			{
				flag = true;
				newGunValue = fixedGV;
				user.nowGunValue = fixedGV;
			}
		}
		
		return flag;
	}

	/// <summary>
	/// Gives the battery its lock target. It returns false unless lock mode is on, and may pick and
	/// lock a new fish through GetUserLockFish.
	/// </summary>
	private bool onBatteryCheckLockFish(int registedIndex, out FishControl fish)
	{
		if (!FishManagerRegisted && !BatteryAllRegisted)
		{
			fish = null;
			return false;
		}

		string userId = user.userId;

		if (!NowFireStatus.isLockFish)
		{
			fish = null;
			return false;
		}
		else
		{
			fish = GetUserLockFish(userId);
			return (fish == null) ? false : true;
		}
	}

	#endregion

	#region FishManager

	/// <summary>
	/// Bounds are inclusive, so a point exactly on an edge counts as on screen.
	/// </summary>
	public bool IsInScreen(Vector3 pos)
	{
		if (pos.x > GS.screenEdge.maxRight || pos.x < GS.screenEdge.maxLeft || pos.y < GS.screenEdge.maxBack || pos.y > GS.screenEdge.maxForward)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Stores the callback that is told about each new lock target, and clears the lock snapshot.
	/// </summary>
	public void RegistFishManager(PKFishManagerOnLockFishRemoved removelockfish)
	{
		_newLockFish = removelockfish;
		nowLockFishIdList = new string[0];
	}
	
	/// <summary>
	/// Returns the user's locked fish, which is null if that fish is no longer in AllFishList. With
	/// no entry, it picks the best candidate, reports it (or null) to the lock callback and records
	/// it.
	/// </summary>
	public FishControl GetUserLockFish(string userId)
	{
		FishControl fish = null;
		if (LockFishList.ContainsKey(userId))
		{
			fish = getFish(LockFishList[userId]);
		}
		else
		{
			fish = getNextLockFish();
			_newLockFish(fish != null ? fish.id : null);
			lockFish(fish != null ? fish.id : null);
		}

		return fish;
	}

	/// <summary>
	/// Sets, replaces or clears the user's lock; a null or unknown fish id removes any existing
	/// entry. The snapshot is then rebuilt so fish lock checks see the change.
	/// </summary>
	public FishControl lockFish(string fishId)
	{
		FishControl fish = (fishId == null) ? null : getFish(fishId);
		
		if (LockFishList.ContainsKey(user.userId))
		{
			if (fish != null)
			{
				LockFishList[user.userId] = fishId;
			}
			else
			{
				LockFishList.Remove(user.userId);
			}
		}
		else
		{
			if (fish != null)
			{
				LockFishList.Add(user.userId, fishId);
			}
		}

		nowLockFishIdList = getLockFishList();
		
		return fish;
	}

	public string[] getLockFishList()
	{
		string[] result = new string[LockFishList.Count];

		int index = 0;
		foreach (var item in LockFishList.Values)
		{
			result[index] = item;
			index++;
		}
		return result;
	}

	public FishControl getFish(string key)
	{
		FishControl fish = null;
		if (AllFishList.ContainsKey(key))
		{
			fish = AllFishList[key];
		}

		return fish;
	}

	/// <summary>
	/// Picks the fish with the highest lockWeight among those that are lockable, on screen and
	/// alive. The weight must be above 0, and on ties the first fish met in enumeration wins.
	/// </summary>
	public FishControl getNextLockFish()
	{
		FishControl fish = null;
		int weight = 0;
		foreach (var item in AllFishList)
		{
			var tmpFish = item.Value;
			if (tmpFish.canLock && tmpFish.isInScreen() && !tmpFish.isDeadFish && tmpFish.lockWeight > weight)
			{
				fish = tmpFish;
				weight = tmpFish.lockWeight;
			}
		}
		
		return fish;
	}

	/// <summary>
	/// Unlike GetUserLockFish, this acts only when a candidate exists and otherwise leaves the
	/// current lock in place.
	/// </summary>
	public void GetNextLockFish()
	{
		FishControl nextLock = getNextLockFish();
		if (nextLock != null)
		{
			lockFish(nextLock.id);
			_newLockFish(nextLock.id);
		}
	}

	/// <summary>
	/// Returns fish inside the axis-aligned square of half-width netSize around centerPos, edges
	/// included, with the directly hit fish first. With centre (0,0) and netSize 1, a fish at (1,
	/// -0.5) is included and one at (1.2, 0) is not.
	/// </summary>
	public FishControl[] GetFishInNet(Vector3 centerPos, float netSize, FishControl hittedFish = null)
	{
		var finalResult = new List<FishControl>();
		if (hittedFish != null)
		{
			finalResult.Add(hittedFish);
		}

		foreach (var item in AllFishList)
		{
			var testFish = item.Value;
			// Skip the hit fish so it is not listed twice.
			if (hittedFish != null && hittedFish.id == testFish.id)
			{	
				continue;
			}

			var testPos = testFish.transform.position;
			if (testPos.x >= centerPos.x - netSize && testPos.x <= centerPos.x + netSize)
			{
				if (testPos.y >= centerPos.y - netSize && testPos.y <= centerPos.y + netSize)
				{
					finalResult.Add(testFish);
				}
			}
		}

		return finalResult.ToArray();
	}

	#endregion

	#region Fire

	/// <summary>
	/// Wires fire control's callbacks and resets fire state: plain bullets, no skills on,
	/// 300-second auto and rage durations, and a zero shot count.
	/// </summary>
	public void RegistFireControl(PKFireControl fireControl)
	{
		fireControl.OnInit(onUserLockFish, onUserFire, onUserFireTorpedo, onUserRotate, this);
		if (NowFireStatus == null)
		{
			NowFireStatus = new FireStatus();
		}

		NowFireStatus.rageDuration = 300;
		NowFireStatus.autoDuration = 300;
		NowFireStatus.lockDuration = -1;
		NowFireStatus.fireRate = GS.BatteryFireRate;
		NowFireStatus.isAutoFire = false;
		NowFireStatus.isLockFish = false;
		NowFireStatus.isRageFire = false;
		NowFireStatus.nextShoot = FireAmmoType.Bullet;
		NowUserBulletFireCount = 0;
	}
	
	private void onUserFire(Vector3 pos)
	{
		
		// Shots also stop once the counter reaches 21; RemoveBulletFromBulletList lowers it again.
		if (canFire && NowUserBulletFireCount < 21)
		{
			string bulletId = GetBulletId();
			
			FishControl fish = NowFireStatus.isLockFish ? GetUserLockFish(user.userId) : null;
			int gunValue = user.nowGunValue;
			batteryC.OnFire(pos, user.nowGunValue, bulletId, fish);
			// Deducts the gun value from the coins and passes the new balance to the battery.
			changeUserCoin(user.coin -= gunValue);
			NowUserBulletFireCount++;
		}
	}

	/// <summary>
	/// A null id becomes the string "NULL", which never matches a Guid key. lockFish therefore
	/// clears the user's lock, and lockFishId holds "NULL" as a no-lock marker.
	/// </summary>
	private void onUserLockFish(string fishId)
	{
		fishId = fishId != null ? fishId : "NULL";
		
		lockFish(fishId);
		NowFireStatus.lockFishId = fishId;
	}

	private void onUserFireTorpedo(Vector3 pos)
	{
		Debug.Log("onUserFireTorpedo");
	}
	
	public void onUserRotate(Vector3 pos)
	{
		batteryC.OnRotate(pos);
	}

	public bool IsUserUnderFireMaxCount()
	{
		return NowUserBulletFireCount < GS.UserMaxBulletCount;
	}

	/// <summary>
	/// Needs coins of at least gun value × (2 in rage, else 1) × scene ratio × battery ratio; gun
	/// value 2 in rage with ratios 1 and 3 needs 12 coins.
	/// </summary>
	public bool IsUserBulletEnough()
	{
		bool flag = false;
		int doubleAble = (NowFireStatus.isRageFire) ? 2 : 1;
		int sceneGun = NowSceneInfo.gunRatio;
		int batteryGun = user.batteryInfo.gunRatio;
		if (user.coin >= user.nowGunValue * doubleAble * sceneGun * batteryGun)
		{
			flag = true;
		}
		return flag;
	}

	/// <summary>
	/// Sets the balance outright rather than adding a delta, then tells the battery.
	/// </summary>
	public void changeUserCoin(int value)
	{
		user.coin = value;
		batteryC.OnCoinChange(value);
	}

	/// <summary>
	/// Each skill's settings are read from GameSetting on first request and cached in its field.
	/// </summary>
	public SkillSettingInfo GetSkillInfo(SkillType type)
	{
		SkillSettingInfo result = null;
		switch (type)
		{
			case SkillType.Lock:
				if (SkillLockSetting == null)
				{
					SkillLockSetting = GS.GetSkillInfo(type);
				}
				result = SkillLockSetting;
				break;
			case SkillType.Auto:
				if (SkillAutoSetting == null)
				{
					SkillAutoSetting = GS.GetSkillInfo(type);
				}
				result = SkillAutoSetting;
				break;
			case SkillType.Rage:
				if (SkillRageSetting == null)
				{
					SkillRageSetting = GS.GetSkillInfo(type);
				}

				result = SkillRageSetting;
				break;
		}

		return result;
	}

	/// <summary>
	/// Returns the current id, then advances it and wraps to 0. With BulletIdMaxNumber 1000 and
	/// current 999, it returns "999" and the next id is "0".
	/// </summary>
	public string GetBulletId()
	{
		int temp = nowBulletId;
		nowBulletId++;
		if (nowBulletId >= GS.BulletIdMaxNumber)
		{
			nowBulletId = 0;
		}

		return temp.ToString();
	}

	/// <summary>
	/// Turning lock on picks the best candidate; turning it off clears the lock through
	/// onUserLockFish.
	/// </summary>
	public bool UserOnUseSkillLock(bool skillLock)
	{
		user.lockFish = skillLock;
		NowFireStatus.isLockFish = skillLock;
		if (skillLock)
		{
			GetNextLockFish();
		}
		else
		{
			onUserLockFish(null);
		}
		skill.SetLock(skillLock ? SkillStatus.OnEntered : SkillStatus.Default, true);

		return true;
	}

	/// <summary>
	/// Auto fire makes fire control shoot every frame toward the last position; the timer started
	/// here calls back with false after autoDuration.
	/// </summary>
	public void UserOnUseSkillAuto(bool skillAuto)
	{
		NowFireStatus.isAutoFire = skillAuto;
		skill.SetAuto(skillAuto ? SkillStatus.OnEntered : SkillStatus.Default, true);
		if (skillAuto)
		{
			skill.SetAuto(SkillStatus.OnCooldown, true);
			skill.skillAuto.OnSetCount(0);
			fireC.StartAutoFire();
		}
	}

	/// <summary>
	/// Routes a skill on or off to its handler, then notifies msgHandle, which ignores these types.
	/// </summary>
	public void UserOnUseSkill(SkillType type, bool isStart)
	{
		switch (type)
		{
			case SkillType.Lock:
				UserOnUseSkillLock(isStart);
				msgHandle(NetMessageType.LockFish);
				break;
			case SkillType.Auto:
				UserOnUseSkillAuto(isStart);
				msgHandle(NetMessageType.Shoot);
				break;
			case SkillType.Rage:
				UserOnRage(user.userId, isStart);
				msgHandle(NetMessageType.RageFire);
				break;
		}
	}

	/// <summary>
	/// Acts only when the rage state changes, so repeated calls with the same value do nothing;
	/// entering rage starts a timer that ends it after rageDuration.
	/// </summary>
	public void UserOnRage(string userId, bool onRage)
	{
		if (onRage != user.rage)
		{
			batteryC.OnRageState(onRage);
			user.rage = onRage;
			NowFireStatus.isRageFire = onRage;
			skill.SetRage(onRage ? SkillStatus.OnEntered : SkillStatus.Default, true);
			if (onRage)
			{
				skill.SetRage(SkillStatus.OnCooldown, true);
				skill.skillRage.OnSetCount(0);
				fireC.StartRageFire();
			}
		}
	}

	/// <summary>
	/// The count never drops below zero.
	/// </summary>
	public void RemoveBulletFromBulletList()
	{
		NowUserBulletFireCount--;
		if (NowUserBulletFireCount < 0)
		{
			NowUserBulletFireCount = 0;
		}
	}

	#endregion

	#region Pool

	/// <summary>
	/// Returns transforms to the named PoolManager pool; types with no pool name are ignored.
	/// </summary>
	public void PutIntoPool(SystemPoolType type, Transform trans)
	{
		string poolName = getPoolName(type);
		if (poolName != null)
		{
			PathologicalGames.PoolManager.Pools[poolName].Despawn(trans);
		}
	}

	/// <summary>
	/// Returns null for types with no pool name.
	/// </summary>
	public Transform GetFromtoPool(SystemPoolType type, Transform trans)
	{
		string poolName = getPoolName(type);
		if (poolName != null)
		{
			return PathologicalGames.PoolManager.Pools[poolName].Spawn(trans);
		}

		return null;
	}
	
	private string getPoolName(SystemPoolType type)
	{
		string poolName = null;

		switch (type)
		{
			case SystemPoolType.FishPool:
				poolName = "FishPool";
				break;
			case SystemPoolType.BulletPool:
				poolName = "BulletPool";
				break;
			case SystemPoolType.ParticlePool:
				poolName = "ParticlePool";
				break;
			case SystemPoolType.AnimationPool:
				poolName = "AnimationPool";
				break;
			case SystemPoolType.UIPool:
				poolName = "UIPool";
				break;
		}

		return poolName;
	}

	#endregion

	#region UISkill

	public void RegistUISkillManager(PKSkillManager skillManager)
	{
		skillManager.OnInit(onUserUseSkillTorpedo, onUserUseSkill, onUserCancelSkill, this);
	}

	/// <summary>
	/// Toggles the next shot: an armed torpedo is disarmed, otherwise a torpedo is armed only if
	/// the user holds at least one of that type. Returns false only when none is available.
	/// </summary>
	private bool onUserUseSkillTorpedo(TorpedoType type)
	{
		if (NowFireStatus.nextShoot == FireAmmoType.Torpedo)
		{
			NowFireStatus.nextShoot = FireAmmoType.Bullet;
			return true;
		}
		else
		{
			if (user.GetOneTorpedoCount(type) > 0)
			{
				NowFireStatus.nextShoot = FireAmmoType.Torpedo;
				NowFireStatus.torpedoType = type;
				return true;
			}
		}
		return false;
	}

	private void onUserUseSkill(SkillType type)
	{
		UserOnUseSkill(type, true);
	}

	private void onUserCancelSkill(SkillType type)
	{
		UserOnUseSkill(type, false);
	}

	#endregion
	
	/// <summary>
	/// Passes a value in 1..maxGunValue to the battery; during guide step 4, values 2 and 3 also
	/// start coroutines by name.
	/// </summary>
	public void UserOnSetGunValue(int gunValue)
	{
		if (gunValue <= user.maxGunValue && gunValue > 0)
		{
			batteryC.OnSetGunValue(gunValue);
		}
		
		if (ngType == PKDemoIndex.NewGuide4)
		{
			if (gunValue == 2)
			{
				StartCoroutine("pointMove1");
			}
			else if (gunValue == 3)
			{
				StartCoroutine("pointMove2");
			}
			else if (gunValue == 5)
			{
				
			}
		}
	}
}

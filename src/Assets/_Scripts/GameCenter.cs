/*
 * Turns user actions from the fishing-game UI into server messages, often applying the local
 * effect at once through the UserOn* methods, and applies some server-pushed state. It keeps the
 * battery-skin shop list and NowUserOwnWeaponViewList in step: the shop is rebuilt only once both
 * IsGot flags are set, and pushed skin changes edit the owned array before UpdateWeaponViewMarket
 * and CheckNowUserWeaponView run. Scene components hand themselves in through the Regist* methods,
 * and SetupBatteryList and SetupShipUser map the four seats so that the local user's battery is
 * drawn at the bottom. Leaderboard, gift, request and friend lists are served from cache until
 * GS.MessageProtectTimeInSecond has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Zalretec;

public partial class GameCenter : MonoBehaviour
{

	/// <summary>
	/// Does nothing if GD does not know the skill id or the user is not seated; otherwise it
	/// expects that seat's PKStatusControl to exist, and InitUserPKStatus creates one only in PK
	/// scenes.
	/// </summary>
	public static void UserOnPKRemoveBuffer(string userId, string skillId)
	{
		PKSkillInfo targetInfo;
		if (GD.GetPKSkillInfo(skillId, out targetInfo))
		{
			int userIndex = getUserIndexFromUserId(userId);

			if (userIndex >= 0)
			{
				ShipPKStatusList[userIndex].removeBuffer(targetInfo);
			}
		}
	}
	/// <summary>
	/// Replaces the seat's flexible PK skills with the ids that resolve through GD.GetPKSkillInfo,
	/// so ["a","x","b"] with "x" unknown stores two skills, and an empty array clears them. Only
	/// the main user's UI is told.
	/// </summary>
	public static void UserOnPKUpdatePKSkill(string userId, string[] skillList)
	{
		int userIndex = getUserIndexFromUserId(userId);
		if (userIndex < 0)
		{
			return;
		}
		List<PKSkillInfo> skillInfoList = new List<PKSkillInfo>();
		if (skillList.Length > 0)
		{
			foreach (string skillId in skillList)
			{
				PKSkillInfo newSkillInfo;
				if (GD.GetPKSkillInfo(skillId, out newSkillInfo))
				{
					skillInfoList.Add(newSkillInfo);
				}
			}
		}
		ShipPKStatusList[userIndex].flexibleSkillList = skillInfoList.ToArray();

		if (IsUserMainUser(userId))
		{
			UIGAME.UserOnPKUpdatePKSkill(skillInfoList.ToArray());
		}
	}

	#region === == 炮台皮肤部分 == ===
	/// <summary>
	/// If both skin lists are present the battery manager window is redrawn; otherwise only the
	/// missing lists are requested, so a call made after one list has arrived sends a single
	/// request.
	/// </summary>
	public static void onUserRequstWeaponViewMarket()
	{
		#region
		//获取炮台皮肤商城的确认
		if (IsGotWeaponViewShopItemList && IsGotUserOwnWeaponViewList)
		{
			WINDOW.OnRefresh(WindowType.BatteryManager);
		}
		else
		{
			if (!IsGotWeaponViewShopItemList)
			{
				POST.MsgOut(NetMessageType.GetWeaponViewMarket);
			}
			if (!IsGotUserOwnWeaponViewList)
			{
				POST.MsgOut(NetMessageType.GetUserOwnWeaponViewList);
			}
		}
		#endregion
	}

	/// <summary>
	/// Returns an empty array until the shop list has arrived, and otherwise the items whose skin
	/// belongs to the given battery index, in shop order.
	/// </summary>
	public static WeaponViewShopItem[] GetWeaponViewShopMarket(int batteryIndex)
	{
		List<WeaponViewShopItem> marketItemList = new List<WeaponViewShopItem>();
		if (IsGotWeaponViewShopItemList && WeaponViewShopItemList.Length > 0)
		{
			foreach (WeaponViewShopItem item in WeaponViewShopItemList)
			{
				if (item.viewInfo.relatedToBatteryIndex == batteryIndex)
				{
					marketItemList.Add(item);
				}
			}
		}
		return marketItemList.ToArray();
	}

	/// <summary>
	/// If the user already owns a skin with this price id, the owned instance id is sent as an
	/// equip request instead of buying it a second time.
	/// </summary>
	public static void onUserBuyWeaponView(string priceId)
	{
		string skinPojoId = null;
		if (isHaveWeaponViewWithPriceId(priceId, out skinPojoId))
		{
			POST.MsgOut(NetMessageType.ChangeWeaponView, skinPojoId);
		}
		else
		{
			POST.MsgOut(NetMessageType.BuyWeaponView, priceId);
		}
	}

	/// <summary>
	/// An equip request is sent only for an owned skin that is not yet equipped. Every other case,
	/// including an id missing from the shop, redraws from the data already held.
	/// </summary>
	public static void onUserSetWeaponView(string viewId)
	{
		WeaponViewShopItem viewItem;
		if (isMarketHaveWeaponViewWithId(viewId, out viewItem))
		{
			if (viewItem.isActive && !viewItem.isEquiped)
			{
				POST.MsgOut(NetMessageType.ChangeWeaponView, viewItem.activeSkinPojoId);
			}
			else
			{
				//如果客户端的状态已经更新无法找到匹配的选项，也更新下确保显示是正确的
				UpdateWeaponViewMarket();
			}
		}
		else
		{
			UpdateWeaponViewMarket();
		}
	}

	/// <summary>
	/// Linear search on skin_id where the first match wins; on a miss the out value is a default
	/// struct and the result is false.
	/// </summary>
	static bool isMarketHaveWeaponViewWithId(string viewId, out WeaponViewShopItem targetShopItem)
	{
		targetShopItem = new WeaponViewShopItem();
		bool isExist = false;
		if (IsGotWeaponViewShopItemList && WeaponViewShopItemList.Length > 0)
		{
			foreach (WeaponViewShopItem view in WeaponViewShopItemList)
			{
				if (view.skin_id == viewId)
				{
					targetShopItem = view;
					isExist = true;
					break;
				}
			}
		}
		return isExist;
	}

	/// <summary>
	/// Matches on price_id, and the first owned entry found supplies the instance id; pojoid stays
	/// null on a miss. NowUserOwnWeaponViewList is expected to be non-null here.
	/// </summary>
	static bool isHaveWeaponViewWithPriceId(string priceId, out string pojoid)
	{
		pojoid = null;
		bool isOwn = false;
		foreach (WeaponViewOwnItem view in NowUserOwnWeaponViewList)
		{
			if (view.price_id == priceId)
			{
				isOwn = true;
				pojoid = view.skin_pojo_id;
				break;
			}
		}
		return isOwn;
	}

	/// <summary>
	/// 更新炮台皮肤商城显示，在用户信息和商店信息都读到之后即可
	/// </summary>
	public static void UpdateWeaponViewMarket()
	{
		// The rebuild needs both the shop list and the owned list, so whichever of the two arrives
		// first waits for the other.
		if (!IsGotUserOwnWeaponViewList || !IsGotWeaponViewShopItemList)
		{
			return;
		}
		if (NowUserOwnWeaponViewList != null)
		{
			for (int i = 0; i < WeaponViewShopItemList.Length; i++)
			{
				WeaponViewShopItem item = WeaponViewShopItemList[i];
				// int.Parse throws a FormatException if iosNowVersion is not a plain integer
				// string.
				item.InitAfterCreat(
							 int.Parse(NowBranchSetting.iosNowVersion),
							 GD.GetWeaponViewInfo,
							 GD.defaultUIItem.OverVersionWeaponViewIcon,
							 DD.GetText("S_WeaponViewOverVersion")
							);
				// Every owned skin is compared with every shop item, so the work grows as shop
				// count times owned count.
				foreach (WeaponViewOwnItem ownedItem in NowUserOwnWeaponViewList)
				{
					//注意是调用结构体成员函数，无法对结构体直接赋值
					item.CheckOwnView(ownedItem);
				}
				// item is a copy of the array element, so it has to be written back or the
				// ownership flags set above are lost.
				WeaponViewShopItemList[i] = item;
			}
		}
		// The window is redrawn even when the owned list is null and no item was updated.
		WINDOW.OnRefresh(WindowType.BatteryManager);
	}

	/// <summary>
	/// 用户获取状态发生变化的炮台皮肤
	/// </summary>
	/// <param name="statusList">发生变化的列表</param>
	public static void UpdateUserOwnWeaponViewList(WeaponViewOwnItemWithStatus[] statusList)
	{
		//防止首次加载前收到炮台皮肤的variantStatus推送，导致不继续获取炮台皮肤信息
		if (!IsGotUserOwnWeaponViewList)
		{
			// The pushed changes are not applied in this case; the full list is requested instead.
			POST.MsgOut(NetMessageType.GetUserOwnWeaponViewList);
			return;
		}

		// Status arrives as an int and is compared with the enum values; any other status is
		// skipped.
		foreach (WeaponViewOwnItemWithStatus changedItem in statusList)
		{
			WeaponViewOwnItem changedView = changedItem.skin_info;
			switch (changedItem.status)
			{
				//-= --= --= --- -= --= --= --- -= --= --= --- -= --= --= -
				//NowUserOwnWeaponViewList的变更操作放在Gamecenter中来进行
				//方便直接调用UpdateWeaponViewMarket来更新UI数据
				//-= --= --= --- -= --= --= --- -= --= --= --- -= --= --= -
				case (int)OwnWeaponViewStatus.Add:
					addOneOwnWeaponView(changedView);
					break;
				case (int)OwnWeaponViewStatus.Remove:
					removeOneOwnWeaponView(changedView);
					break;
				case (int)OwnWeaponViewStatus.Modify:
					modifyOneOwnWeaponView(changedView);
					break;
			}
		}
		// Runs after all changes are applied: the shop flags are rebuilt first, then the equipped
		// skin is put on the batteries.
		UpdateWeaponViewMarket();
		CheckNowUserWeaponView();
	}

	/// <summary>
	/// Removes only the first entry whose skin_pojo_id matches and does nothing if none does; the
	/// array is rebuilt through a list because arrays cannot shrink.
	/// </summary>
	static void removeOneOwnWeaponView(WeaponViewOwnItem view)
	{
		int targetIndex = -1;
		for (int i = 0; i < NowUserOwnWeaponViewList.Length; i++)
		{
			if (NowUserOwnWeaponViewList[i].skin_pojo_id == view.skin_pojo_id)
			{
				targetIndex = i;
				break;
			}
		}
		if (targetIndex >= 0)
		{
			List<WeaponViewOwnItem> viewList = NowUserOwnWeaponViewList.GetListFromArray();
			viewList.RemoveAt(targetIndex);
			NowUserOwnWeaponViewList = viewList.ToArray();
		}
	}
	/// <summary>
	/// Appends without checking for duplicates, so the same Add push received twice leaves two
	/// entries.
	/// </summary>
	static void addOneOwnWeaponView(WeaponViewOwnItem view)
	{
		List<WeaponViewOwnItem> viewList = NowUserOwnWeaponViewList.GetListFromArray();
		viewList.Add(view);
		NowUserOwnWeaponViewList = viewList.ToArray();
	}
	/// <summary>
	/// Overwrites the first entry with the same skin_pojo_id in place and ignores updates for
	/// unknown instances.
	/// </summary>
	static void modifyOneOwnWeaponView(WeaponViewOwnItem view)
	{
		int targetIndex = -1;
		for (int i = 0; i < NowUserOwnWeaponViewList.Length; i++)
		{
			if (NowUserOwnWeaponViewList[i].skin_pojo_id == view.skin_pojo_id)
			{
				targetIndex = i;
				break;
			}
		}
		if (targetIndex >= 0)
		{
			NowUserOwnWeaponViewList[targetIndex] = view;
		}
	}

	//两个步骤刷新用户以及服务器上的炮台皮肤数据
	public static void CheckNowUserWeaponView()
	{
		//由用户自己拥有的炮台皮肤决定
		foreach (WeaponViewOwnItem ownView in NowUserOwnWeaponViewList)
		{
			// Each equipped entry is applied in turn, so if several are flagged the last one
			// decides NowUser's skin, while each one updates its own battery's info.
			if (ownView.is_equiped)
			{
				WeaponViewInfo viewInfo = GD.GetWeaponViewInfo(ownView.skin_id);
				NowUser.SetWeapnView(ownView.skin_id);
				// The skin names a battery index, which GD.GetBatteryInfoIndex turns into the slot
				// in batteryInfoes.
				GD.batteryInfoes[GD.GetBatteryInfoIndex(viewInfo.relatedToBatteryIndex)].SetWeaponView(viewInfo);
			}
		}
		//刷新使用之后需要更新服务器上数据
		NowUser.SetBattery(NowUser.batteryIndex);
		UserOnChangeBattery(NowUser.batteryIndex);
	}

	public static void UserOnChangeWeaponView(string userId, string viewId)
	{
		// Ignored unless a game round is running. The seat's battery is set again after the skin
		// so that batteryInfo carries the skin before that seat's BatteryControl is redrawn.
		if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame))
		{
			int userIndex = getUserIndexFromUserId(userId);
			if (userIndex >= 0)
			{
				ShipUserList[userIndex].SetWeapnView(viewId);
				ShipUserList[userIndex].SetBattery(ShipUserList[userIndex].batteryIndex);
				BatteryAll[userIndex].OnSetBattery(ShipUserList[userIndex].batteryInfo);
			}
		}
	}
	#endregion


	/// <summary>
	/// Clears scene registrations so the next scene's components must register again;
	/// BatteryAllRegisted stays false until all four batteries come back.
	/// </summary>
	public static void ResetRegistSetting()
	{
		BatteryA = null;
		BatteryB = null;
		BatteryC = null;
		BatteryD = null;
		BatteryAllRegisted = false;

		FishManagerRegisted = false;

		intoShipReady = false;
		gameSceneReady = false;
		IsUserCanGetHelpCoin = false;
	}

	/// <summary>
	/// Clearing these flags makes the next account fetch its own skins, promos and social lists
	/// instead of reusing the previous account's.
	/// </summary>
	public static void ResetLoginStatus()
	{
		userLogined = false;
		//第三方登录的token不足会重新登录，重置状态很重要
		userItemInited = false;
		IsGotPromoEvents = false;
		IsGotWeaponViewShopItemList = false;
		IsGotUserOwnWeaponViewList = false;
		EventBoxInfo = null;

		UnityEngine.Debug.Log("[TESTING] Check Different User Friends List! Remove this log when test passed");
		//切换账号防止显示以及上一个用户的好友列表
		UserGotFriendsListOnce = false;
		UserGotRequestListOnce = false;
		UserGotGiveListAtLeastOnce = false;
	}

	public static void RegistBattery(int i, BatteryControl battery)
	{
		// Seats 0 to 3 map to batteries A to D. Any other index is not stored, but that battery
		// still gets its callbacks through OnInit.
		switch (i)
		{
			case 0:
				BatteryA = battery;
				break;
			case 1:
				BatteryB = battery;
				break;
			case 2:
				BatteryC = battery;
				break;
			case 3:
				BatteryD = battery;
				break;
			default:
				break;
		}
		
		battery.OnInit(onUserChangeGunValue, onBatteryCheckLockFish);
		// Becomes true only when the fourth distinct seat has registered, in any order.
		if (BatteryA != null && BatteryB != null && BatteryC != null && BatteryD != null)
		{
			BatteryAllRegisted = true;
		}
	}

	/// <summary>
	/// Wires the fire callbacks, then resets the local fire state: skill durations come from the
	/// skill settings, every mode is off, the next shot is a bullet and the bullet count restarts
	/// at zero.
	/// </summary>
	public static void RegistFireControl(FireControl fireControl)
	{
		FC = fireControl;
		fireControl.OnInit(onUserLockFish, onUserFire, onUserFireTorpedo, onUserRotate);
		if (NowFireStatus == null)
		{
			NowFireStatus = new FireStatus();
		}
		NowFireStatus.rageDuration = GetSkillInfo(SkillType.Rage).duration;
		NowFireStatus.autoDuration = GetSkillInfo(SkillType.Auto).duration;
		NowFireStatus.lockDuration = GetSkillInfo(SkillType.Lock).duration;
		NowFireStatus.diamondDuration = GetSkillInfo(SkillType.Diamond).duration;
		NowFireStatus.fireRate = GS.BatteryFireRate;
		NowFireStatus.isAutoFire = false;
		NowFireStatus.isLockFish = false;
		NowFireStatus.isRageFire = false;
		NowFireStatus.isDiamondFire = false;
		NowFireStatus.nextShoot = FireAmmoType.Bullet;
		NowUserBulletFireCount = 0;
	}

	public static void RegistFishManager(FishManager fishManager)
	{
		// Unlike the UI managers, the fish manager also sets a registration flag that
		// ResetRegistSetting clears.
		FM = fishManager;
		FishManagerRegisted = true;
		fishManager.OnInit(onUserLockFish);
	}

	public static void RegistUISkillManager(UISkillManager skillManager)
	{
		SKILL = skillManager;
		skillManager.OnInit(onUserUseSkillTorpedo, onUserUseSkill, onUserCancelSkill);
	}

	public static void RegistUIWindow(WindowControl window)
	{
		WINDOW = window;
		WINDOW.OnInit(onUserUpgradeBattery);
	}

	/// <summary>
	/// 在进入船的场景流程里用来设置炮台顺序，一定要自己的炮台在下方
	/// </summary>
	/// <param name="hostIndex"></param>
	public static void SetupBatteryList(int hostIndex)
	{
		// Seats 2 and 3 swap the halves so the local user's pair is drawn below. With hostIndex 3,
		// BatteryAll[3] is BatteryB and BatteryIndexList[3] is 1, and SceneReverse tells the fire
		// code to mirror positions.
		if (hostIndex > 1)
		{
			BatteryAll = new BatteryControl[] { BatteryC, BatteryD, BatteryA, BatteryB };
			BatteryIndexList = new int[] { 2, 3, 0, 1 };
			SceneReverse = true;
		}
		else
		{
			BatteryAll = new BatteryControl[] { BatteryA, BatteryB, BatteryC, BatteryD };
			BatteryIndexList = new int[] { 0, 1, 2, 3 };
			SceneReverse = false;
		}
	}

	/// <summary>
	/// 重设船上用户的列表，在User JOIN类型场景开始时使用
	/// </summary>
	public static void InitShipUserList()
	{
		// Fixed at four seats; any earlier users and PK states are dropped.
		ShipUserList = new UserData[4];
		ShipPKStatusList = new PKStatusControl[4];
	}

	/// <summary>
	/// 场景加载完成之后用户列表已经初始化过，可以把船上用户放到正确位置
	/// </summary>
	public static void SetupShipUser()
	{
		// Must run after the scene loads because it needs BatteryAll and the registered batteries.
		SetupBatteryList(ShipNowUserIndex);
		for (int i = 0; i < 4; i++)
		{
			if (ShipUserList[i] != null && ShipUserList[i].userId != null)
			{
				// Gun value clamp: start from the larger of the scene minimum and the user's
				// unlocked maximum, then cap at the scene maximum. With a 10 to 100 scene, user
				// max 50 gives 50, 500 gives 100 and 5 gives 10.
				int userMinGunValue = Mathf.Max(NowSceneInfo.minGunValue, ShipUserList[i].maxGunValue);
				ShipUserList[i].nowGunValue = Mathf.Min(userMinGunValue, NowSceneInfo.maxGunValue);
				BatteryAll[i].OnUserJoin(ShipUserList[i], i);
				InitUserPKStatus(i);
			}
		}
	}

	/// <summary>
	/// 在场景加载完成之前弹出的怪，缓存到这里
	/// </summary>
	public static void ReleaseStoreFish()
	{
		// Fish that spawned before the scene was ready are created now in arrival order, and the
		// store is then replaced with an empty list even if it was null.
		if (SceneFishStore != null && SceneFishStore.Count > 0)
		{
			foreach (Hashtable fishInfo in SceneFishStore)
			{
				FM.CreatFish(fishInfo["fishId"] as string, fishInfo["pathId"] as string, (fishInfo["idList"] as string[]), (fishInfo["signList"] as string[]));
			}
		}
		SceneFishStore = new List<Hashtable>();
	}

	/// <summary>
	/// 玩家玩家进入，刷新船上数据
	/// </summary>
	/// <param name="roomIndex">目标room的index</param>
	/// <param name="user">用户相关信息</param>
	/// <param name="isRobot">是否是机器人</param>
	public static void ShipUserJoin(int roomIndex, UserData user, bool isRobot = false)
	{
		if (!isRobot)
		{
			// A real player taking a seat switches off the robot that may hold it.
			onDeactiveRobot(roomIndex);
		}
		ShipUserList[roomIndex] = user;
		int userMinGunValue = Mathf.Max(NowSceneInfo.minGunValue, user.maxGunValue);
		user.nowGunValue = Mathf.Min(userMinGunValue, NowSceneInfo.maxGunValue);
		user.nowWeapon = GD.GetWeaponInfo();
		if (roomIndex == ShipNowUserIndex)
		{
			if (NowFireStatus == null)
			{
				NowFireStatus = new FireStatus();
			}
			//登入的时候不要设置isRageFire，可能切场景之前断线，开始的时候服务器会发一次
			NowFireStatus.fireRate = user.nowWeapon.fireRate + (NowFireStatus.isDiamondFire ? DiamondPlusRate : 0);

			NowFireStatus.isPKUserDead = false;
			NowFireStatus.nowUserPKIndex = -1;
			NowFireStatus.isDiamondFire = false;

			//如果GunValue变化，每次都要取消功能和TORPEDO
			NowUser.onDiamond = false;
			NowUser.rage = false;
		}

		//让UI读取场景数据在setup阶段
		if (gameSceneReady)
		{
			BatteryAll[roomIndex].OnUserJoin(user, roomIndex);
			InitUserPKStatus(roomIndex);
		}
	}

	public static void ShipUserLeft(string userId)
	{
		// Does nothing for a user who is not seated; otherwise frees the seat, clears its battery
		// UI and tells the fish manager.
		int userIndex = getUserIndexFromUserId(userId);
		if (userIndex >= 0)
		{
			ShipUserList[userIndex] = null;
			//移除用户界面
			BatteryAll[userIndex].OnUserLeft();
			FM.OnUserLeft(userId);
		}
	}

	public static void InitUserPKStatus(int roomIndex)
	{
		// PK state exists only in PK scenes; it runs timers through TIMER and reports buffer start
		// and end to that seat's battery.
		if (NowSceneInfo.isPKScene)
		{
			ShipPKStatusList[roomIndex] = new PKStatusControl(
				TIMER.StartCoroutineJob,
				BatteryAll[roomIndex].onPKSkillStartBuffer,
				BatteryAll[roomIndex].onPKSkillEndBuffer
				);
		}
	}
	
	/// <summary>
	/// Both single-field overloads fill the other field from NowUser, so the server always receives
	/// name and avatar together.
	/// </summary>
	public static void onUserUpdateUserInfo(string newName)
	{
		onUserUpdateUserInfo(newName, NowUser.userAvatorId);
	}
	public static void onUserUpdateUserInfo(int avatarIndex)
	{
		onUserUpdateUserInfo(NowUser.userNickname, avatarIndex);
	}
	public static void onUserUpdateUserInfo(string newName, int avatarIndex)
	{
		POST.MsgOut(NetMessageType.UserInfoUpdate, newName, avatarIndex);
	}

	public static void onUserRollDailyDial()
	{
		POST.MsgOut(NetMessageType.DailyDialRoll);
	}

	/// <summary>
	/// Builds the selectable values from gunValueList, starting at the scene minimum and up to the
	/// cap. With values [10,20,50,100,200], scene 20 to 100 and user max 200, the cap is 100 and
	/// the list is [20,50,100].
	/// </summary>
	public static void onUserChangeGunValue(bool isPlus)
	{
		//判断是否是固定gunValue的模式
		if (NowSceneInfo.fixedGunValue)
		{
			return;
		}

		List<int> sceneGunValue = new List<int>();
		int minGunValue = NowSceneInfo.minGunValue;
		//最低gunValue等于用户解锁的gunValue/最低gunValue/场景限制的gunValue三者最低值
		int lowsetGunValue = Mathf.Min(NowUser.maxGunValue, NowSceneInfo.maxGunValue);
		if (gunValueList == null)
		{
			gunValueList = GD.GetWeaponGunValueList();
		}
		for (int i = 0; i < gunValueList.Length; i++)
		{
			// Values below the cap are collected; reaching a value equal to the cap adds it and
			// stops, and values above it are skipped.
			if (gunValueList[i] >= minGunValue && gunValueList[i] < lowsetGunValue)
			{
				sceneGunValue.Add(gunValueList[i]);
			}
			else if (gunValueList[i] == lowsetGunValue)
			{
				sceneGunValue.Add(gunValueList[i]);
				break;
			}

		}
		int[] sceneGunValueArray = sceneGunValue.ToArray();
		int nowGunValueIndex = sceneGunValueArray.GetArrayIndex(NowUser.nowGunValue);
		// Stepping down from the first entry wraps to the last, so going down from 20 in
		// [20,50,100] gives 100.
		int lowerValue = nowGunValueIndex > 0
				? sceneGunValueArray[nowGunValueIndex - 1]
				: sceneGunValueArray[sceneGunValueArray.Length - 1];
		// Stepping up from the last entry gives maxFrozeGunValue or the user's maximum, whichever
		// is smaller.
		int higherValue = nowGunValueIndex < sceneGunValueArray.Length - 1
				? sceneGunValueArray[nowGunValueIndex + 1]
				: NowUser.maxGunValue > NowBranchSetting.systemSetting.maxFrozeGunValue
					? NowBranchSetting.systemSetting.maxFrozeGunValue
					: NowUser.maxGunValue;
		int newGunValue = isPlus ? higherValue : lowerValue;
		// A downward step that would land below maxFrozeGunValue leaves the gun value unchanged.
		if (!isPlus && newGunValue < NowBranchSetting.systemSetting.maxFrozeGunValue)
		{
			return;
		}
		NowUser.nowGunValue = newGunValue;
		UserOnSetGunValue(newGunValue);
	}
	/// <summary>
	/// Steps through the full gunValueList, with -1 when there is no neighbour. It returns true
	/// only when NowUser.nowGunValue was actually changed, and unlike the public overload it does
	/// not call UserOnSetGunValue.
	/// </summary>
	static bool onUserChangeGunValue(bool isPlus, out int newGunValue)
	{
		newGunValue = NowUser.nowGunValue;
		//判断是否是固定gunValue的模式
		if (NowSceneInfo.fixedGunValue)
		{
			return false;
		}

		if (gunValueList == null)
		{
			gunValueList = GD.GetWeaponGunValueList();
		}
		int nowGunValueIndex = gunValueList.GetArrayIndex(NowUser.nowGunValue);
		int lowerValue = nowGunValueIndex > 0
				? gunValueList[nowGunValueIndex - 1]
				: -1;
		int higherValue = nowGunValueIndex < gunValueList.Length - 1
			? gunValueList[nowGunValueIndex + 1]
				: -1;
		int targetNewGunValue = isPlus ? higherValue : lowerValue;
		if (!isPlus && targetNewGunValue < NowBranchSetting.systemSetting.maxFrozeGunValue)
		{
			return false;
		}
		bool isNewValueInScene = false;
		if (targetNewGunValue == -1)
		{
			return isNewValueInScene;
		}
		if (isPlus)
		{
			//这里可能是开启了用户至倍值晋升
			if (targetNewGunValue > NowUser.maxGunValue)
			{
				if (!NowBranchSetting.systemSetting.gunValueBindToUserLevel)
				{
					if (targetNewGunValue <= NowSceneInfo.maxGunValue)
					{
						WINDOW.OnOnpenWindow(WindowType.UpgradeWindow);
					}
					else
					{
						//五人场指定的场景上限
						WINDOW.OnOnpenWindow(WindowType.UpgradeWindow);
					}
				}
			}
			//这里可能是提示切换到另一个场景
			else if (targetNewGunValue > NowSceneInfo.maxGunValue)
			{
				// The value is unlocked but above this room's limit, so outside PK scenes the user
				// is offered a move to another room and the value stays as it is.
				if (!NowSceneInfo.isPKScene)
				{
					ALERT.CreatAlertBox(DD.GetText("S_GunVauleOverSceneLimit"), onUserGoNextRoomComfirm, DD.GetText("T_NormalAlert"), "确定", "取消");
				}
			}
			else
			{
				isNewValueInScene = true;
				newGunValue = targetNewGunValue;
				NowUser.nowGunValue = targetNewGunValue;
			}
		}
		//低壳子
		else
		{
			// Downward steps succeed only while they stay at or above the scene minimum.
			if (targetNewGunValue >= NowSceneInfo.minGunValue)
			{
				isNewValueInScene = true;
				newGunValue = targetNewGunValue;
				NowUser.nowGunValue = targetNewGunValue;
			}
		}
		return isNewValueInScene;
	}

	public static void onUserFire()
	{
		//鼠标坐标能计算出炮台的角度
		Vector3 mousePos = Input.mousePosition;
		onUserFire(mousePos);
	}
	/// <summary>
	/// Screen coordinates are scaled to logical ones. For seats 2 and 3 the point is mirrored, so
	/// with a width of 1280 an x of 1000 is sent as 280, matching the reversed layout from
	/// SetupBatteryList.
	/// </summary>
	private static void onUserFire(Vector3 pos)
	{
		string fireStr;
		Vector3 adPos = Vector3.zero;
		adPos.x = pos.x / screenScaleX;
		adPos.y = pos.y / screenScaleY;
		if (ShipNowUserIndex > 1)
		{
			fireStr = (GS.ScreenWidth - adPos.x).ToString() + "," + (GS.ScreenHeight - adPos.y).ToString();
		}
		else
		{
			fireStr = adPos.x.ToString() + "," + adPos.y.ToString();
		}
		string bulletId = GetBulletId();
		POST.MsgOut(NetMessageType.Shoot, NowUser.nowGunValue, fireStr, bulletId);

		// The shot is shown locally right away with the same bullet id that was sent to the
		// server.
		UserOnFire(NowUser.userId, pos, NowUser.nowGunValue, bulletId);

		NowUserBulletFireCount++;

		//就算没激活，切到后台或者延迟也可能服务器根据BULLET数量触发了PRIZE模式，此时客户端步骤可能没来得及获取冷却时间，直接进行了计时
		//这里防止数值完成的时候多发子弹造成客户端误认为提前完成了奖励shuchu，服务器发冷却的时候重设一次就可以
		if (NowBriberyPrizeState == OnlinePrizeStatus.Cooldown)
		{
			// Progress counts shots only while the bribery prize is cooling down.
			NowBriberyNowProgress++;
			//防止数字前端提前跳到上一个次数
			if (NowBriberyNowProgress == NowBriberyTarget)
			{
				NowBriberyNowProgress = NowBriberyTarget;
			}
		}
	}

	private static void onUserLockFish(string fishId)
	{
		//因为最终服务器不接受null的值作为发送的mp，即使不发送也会服务器报错，直接改为“NULL”
		fishId = fishId != null ? fishId : "NULL";
		POST.MsgOut(NetMessageType.LockFish, fishId);
		UserOnLockFish(NowUser.userId, fishId);
		// The stored value is the string that was sent, so a cleared lock is kept as "NULL" rather
		// than null.
		NowFireStatus.lockFishId = fishId;
	}

	private static void onUserFireTorpedo(Vector3 pos)
	{
		// Each torpedo gets a fresh GUID so the server and other clients can refer to it.
		string torpedoId = System.Guid.NewGuid().ToString();
		string fireStr;
		Vector3 adPos = Vector3.zero;
		adPos.x = pos.x / screenScaleX;
		adPos.y = pos.y / screenScaleY;
		if (ShipNowUserIndex > 1)
		{
			fireStr = (GS.ScreenWidth - adPos.x).ToString() + "," + (GS.ScreenHeight - adPos.y).ToString();
		}
		else
		{
			fireStr = adPos.x.ToString() + "," + adPos.y.ToString();
		}
		POST.MsgOut(NetMessageType.ShootTorpedo, torpedoId, NowFireStatus.torpedoType, fireStr);
		UserOnFireTorpedo(NowUser.userId, pos, NowFireStatus.torpedoType, torpedoId);
		//发射完成后取消使用道具
		NowFireStatus.nextShoot = FireAmmoType.Bullet;
		SKILL.SetTorpedo(SkillStatus.Enabled);
	}

	public static void onUserRotate(Vector3 pos)
	{
		BatteryAll[ShipNowUserIndex].OnRotate(pos);
	}

	/// <summary>
	/// The return value tells the skill UI whether the choice was accepted. None always switches
	/// back to bullets, choosing the already armed type is accepted without a count check, and any
	/// other type is armed only when the user holds at least one.
	/// </summary>
	private static bool onUserUseSkillTorpedo(TorpedoType type)
	{
		if (type == TorpedoType.None)
		{
			NowFireStatus.nextShoot = FireAmmoType.Bullet;
			return true;
		}
		else if (NowFireStatus.nextShoot == FireAmmoType.Torpedo && NowFireStatus.torpedoType == type)
		{
			return true;
		}

		if (NowUser.GetOneTorpedoCount(type) > 0)
		{
			NowFireStatus.nextShoot = FireAmmoType.Torpedo;
			NowFireStatus.torpedoType = type;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// 相比别的技能，追踪需要考虑不使用技能时（比如把鱼撞死）不应该给服务器发正常取消鱼
	/// </summary>
	/// <param name="triggerOn"></param>
	public static void onUserUseSkillLock(bool triggerOn)
	{
		if (triggerOn)
		{
			onUserUseSkill(SkillType.Lock);
		}
		else
		{
			onUserCancelSkill(SkillType.Lock);
		}
	}
	/// <summary>
	/// 相比别的技能，狂暴需要考虑不使用技能时（比如把鱼撞死）不应该给服务器发正常取消狂暴
	/// </summary>
	/// <param name="triggerOn"></param>
	public static void onUserUseSkillDiamond(bool triggerOn)
	{
		if (triggerOn)
		{
			onUserUseSkill(SkillType.Diamond);
		}
		else
		{
			onUserCancelSkill(SkillType.Diamond);
		}
	}
	private static void onUserUseSkill(SkillType type)
	{

		//在匹配状态下所有技能无效
		if (IsState(SystemStatus.Game) && IsPKGameScene() && !IsPKStart)
		{
			return;
		}
		// Unknown types fall back to the Lock index and throttle key.
		int skillIndex = 1;
		string timeCheckerName = "SKILLLOCK";
		SkillSettingInfo targetInfo = GetSkillInfo(type);
		// Skills without settings are treated as needing the server.
		bool needToServer = targetInfo != null ? targetInfo.needSendToServer : true;
		switch (type)
		{
			case SkillType.Lock:
				skillIndex = 1;
				timeCheckerName = "SKILLLOCK";
				break;
			case SkillType.Auto:
				skillIndex = 2;
				timeCheckerName = "SKILLAUTO";
				break;
			case SkillType.Rage:
				skillIndex = 3;
				timeCheckerName = "SKILLRAGE";
				break;
			case SkillType.Diamond:
				skillIndex = 4;
				timeCheckerName = "SKILLDIAMOND";
				break;
			default:
				skillIndex = 1;
				break;
		}

		//sendToServer = true 追踪，狂暴领取奖券以及所有炸金花的技能需要发送给服务器
		//pve追踪和狂暴需要发，炸金花技能沿用服务器处理（可以冻结用户以及管理员控制）
		//pk竞猜也沿用没发送的处理
		if (needToServer)
		{
			// The per-key throttle drops repeated requests, and a dropped request changes nothing
			// locally either, because server-bound skills start only when the server answers.
			if (isOutMessageProtectTime(timeCheckerName))
			{
				POST.MsgOut(NetMessageType.SkillUse, skillIndex);
			}
		}
		else
		{
			UserOnUseSkill(type, true);
		}
	}

	/// <summary>
	/// The server is told only for skills that both need the server and act as a switch. When such
	/// a cancel is throttled, nothing happens at all, not even locally; other skills are cancelled
	/// locally at once.
	/// </summary>
	private static void onUserCancelSkill(SkillType type)
	{
		//判断是否发送取消给服务器，追踪和狂暴需要取消
		//炸金花追踪和狂暴状态可以在全场直接生效，取消的时候本机先停用，等服务器推送之后所有机器同时控制状态解除
		SkillSettingInfo targetInfo = GetSkillInfo(type);
		if (targetInfo.needSendToServer && targetInfo.useAsSwitch)
		{
			int skillIndex = 1;
			string timeCheckerName = "SKILLLOCK";
			switch (type)
			{
				case SkillType.Lock:
					skillIndex = 1;
					timeCheckerName = "SKILLLOCKCANCEL";
					break;
				case SkillType.Auto:
					skillIndex = 2;
					timeCheckerName = "SKILLAUTOCANCEL";
					break;
				case SkillType.Rage:
					skillIndex = 3;
					timeCheckerName = "SKILLRAGECANCEL";
					break;
				case SkillType.Diamond:
					skillIndex = 4;
					timeCheckerName = "SKILLDIAMONDCANCEL";
					break;
				default:
					skillIndex = 1;
					break;
			}
			if (isOutMessageProtectTime(timeCheckerName))
			{
				POST.MsgOut(NetMessageType.SkillCancel, skillIndex);
				UserOnUseSkill(type, false);
			}
		}
		else
		{
			UserOnUseSkill(type, false);
		}
	}

	public static void onUserUpgradeBattery()
	{
		int nextGunValue = GD.GetNextWeaponUpgradeGunValue(NowUser.maxGunValue);
		// If the next upgrade would pass this room's limit during a game, the user must first
		// confirm through an alert with PK or normal text; that path skips the throttle check.
		if (IsState(SystemStatus.Game) && nextGunValue > NowSceneInfo.maxGunValue)
		{
			if (NowSceneInfo.isPKScene)
			{
				ALERT.CreatAlertBox(DD.GetText("S_PKGunVauleOverSceneLimit"), onUserUpgradeBatteryConfirm, DD.GetText("T_NormalAlert"), "确定", "取消");
			}
			else
			{
				ALERT.CreatAlertBox(DD.GetText("S_GunVauleOverSceneLimit"), onUserUpgradeBatteryConfirm, DD.GetText("T_NormalAlert"), "确定", "取消");
			}
			return;
		}
		if (isOutMessageProtectTime("BATTERYUPGRADE"))
		{
			onUserUpgradeBatteryConfirm();
		}
	}

	private static void onUserUpgradeBatteryConfirm()
	{
		// The next value is worked out again at confirm time, so it reflects the user's maximum
		// when the button is pressed.
		POST.MsgOut(NetMessageType.BatteryUpgrade, GD.GetNextWeaponUpgradeGunValue(NowUser.maxGunValue));
	}

	//不满足用户至倍状态下、已经到达该场景至倍上限之后提示可以换房间
	private static void onUserGoNextRoomComfirm()
	{
		if (IsState(SystemStatus.Game))
		{
			// Moves to PVEPro when the user's unlocked value reaches that scene's minimum, and
			// otherwise to PVEMiddle.
			SceneDetailType goToSceneType = SceneDetailType.PVEMiddle;
			if (NowUser.maxGunValue >= GD.GetSceneInfo(SceneDetailType.PVEPro).minGunValue)
			{
				goToSceneType = SceneDetailType.PVEPro;
			}
			GotoGameScene(goToSceneType);
		}
	}

	public static void onUserOpenLottery(int index)
	{
		POST.MsgOut(NetMessageType.Lottery, index);
	}

	public static void onUserNotifyAction(UserTaskAction action)
	{
		switch (action)
		{
			//添加炮弹
			case UserTaskAction.OpenBag:
				// taskSign index 1 is reported as sign 2. It is sent once, only while the user
				// holds a torpedo, and the local flag blocks later repeats.
				if (NowUser.taskSign[1] == 0 && NowUser.HasTorpedo())
				{
					NowUser.taskSign[1] = 1;
					POST.MsgOut(NetMessageType.TaskSign, 2);
					CheckUserNotifySign();
				}
				break;
			case UserTaskAction.OpenItemExchange:
				//添加代金券的功能服务器获取，切采用SignRecorder作为唯一确认
				if (NowUserNotifySign.notifyHasVoucher)
				{
					SetUserSignRecorder(UserSignRecorderType.IsFinishFirstVoucherIntro, true);
					CheckUserNotifySign();
				}
				break;
		}
	}

	public static void onUserChat(string content)
	{
		POST.MsgOut(NetMessageType.Chat, content);
	}

	public static void onUserGetOnlinePrize()
	{
		POST.MsgOut(NetMessageType.GetOnlinePrize, NowOnlinePrizeId);
	}

	public static void onUserGetBriberyPrize()
	{
		POST.MsgOut(NetMessageType.GetBriberyPrize);
	}

	public static void onUserGetTopDayList(TopBoardDayType type)
	{
		TopBoardLocalStorage storage = getTopBoardByType(type);
		// The cache is refetched only once it is older than the protect time; with a 30 second
		// protect time and data 10 seconds old, the stored data is replayed with renewTime false.
		if (storage.isAtLeastGotOnce)
		{
			//没有超过保护时间不再次获取
			if (System.DateTime.Now.Subtract(storage.whenUserGotData).TotalSeconds > GS.MessageProtectTimeInSecond)
			{
				POST.MsgOut(NetMessageType.TopBoardDay, storage.index);
			}
			else
			{
				UserOnGetTopDayList(type, storage.allData, storage.selfData, renewTime: false);
			}
		}
		else
		{
			POST.MsgOut(NetMessageType.TopBoardDay, storage.index);
		}
	}

	public static void onUserCancelSignUpPvp()
	{
		POST.MsgOut(NetMessageType.SignUpCancel, NowPvpInfo.index);
	}

	public static void onUserReadMail(string mailId)
	{
		POST.MsgOut(NetMessageType.MailRead, mailId);
	}

	public static void onUserGetMailItem(string mailId)
	{
		POST.MsgOut(NetMessageType.MailGet, mailId);
	}

	public static void onUserDeleteMail(string mailId)
	{
		POST.MsgOut(NetMessageType.MailDelete, mailId);
	}
	public static void onUserSendMail(string recPuid, string content)
	{
		// The mail subject is the sender's nickname followed by a localized suffix.
		POST.MsgOut(NetMessageType.MailSend, recPuid, NowUser.userNickname + DD.GetText("S_MessageIn"), content);
	}
	public static void onUserSaleItem(string itemId, int itemCount = 1)
	{
		// The pending item is kept in shared state because the confirm callback takes no
		// arguments, so a second sale before confirming replaces the first.
		NowDealItemWithCount.id = itemId;
		NowDealItemWithCount.count = itemCount;
		ALERT.CreatAlertBox(DD.GetText("S_SaleComfirm"), onUserSaleItemConfirm, DD.GetText("T_NormalAlert"), "确定", "取消");
	}
	private static void onUserSaleItemConfirm()
	{
		POST.MsgOut(NetMessageType.ItemSale, NowDealItemWithCount.id, NowDealItemWithCount.count);
	}

	public static void onUserGiveItem(string itemId, string puid, int itemCount = 1)
	{
		NowDealItemWithCount.id = itemId;
		NowDealItemWithCount.count = itemCount;
		// Fee is sale value times count times the give fee rate, rounded; a sale value of 100, a
		// count of 3 and a rate of 0.05 give 15, and a rounded 0 shows the free text.
		float giveFee = GD.GetItemInfo(itemId).saleValue * itemCount * NowSystemSetting.giveTorpedoFee;
		int giveFeeShow = Mathf.RoundToInt(giveFee);
		string showFeeText = DD.GetText("R_GiftComfirm", giveFeeShow.ToString());
		if (giveFeeShow == 0)
		{
			showFeeText = DD.GetText("S_GiftComfirmFree");
		}
		//判断金币是否足够，优先显示金币不足的弹窗
		if (NowUser.coin >= giveFeeShow)
		{
			NowDealPuid = puid;
			ALERT.CreatAlertBox(showFeeText, () =>
			{
				POST.MsgOut(NetMessageType.ItemGive, itemId, puid, itemCount);
			},
			DD.GetText("T_NormalAlert"), "确定", "取消");
		}
		else
		{
			ALERT.CreatWarningBox(DD.GetText("R_GiftLessCoin", giveFeeShow.ToString()), null, DD.GetText("T_Warning"), "确定");
		}
	}

	public static void onUserGetGiveRecorder()
	{
		// Same cache rule as the leaderboard: within the protect time the stored gift list is
		// replayed without refreshing its timestamp.
		if (UserGotGiveListAtLeastOnce)
		{
			if (System.DateTime.Now.Subtract(WhenUserGotGiveList).TotalSeconds > GS.MessageProtectTimeInSecond)
			{
				POST.MsgOut(NetMessageType.UserGiveList);
			}
			else
			{
				UserOnGetGiveRecorder(UserGiveListStorage, renewTime: false);
			}
		}
		else
		{
			POST.MsgOut(NetMessageType.UserGiveList);
		}
	}
	public static void onUserGetRequestList(bool hasNewRequest = false)
	{
		// A new request bypasses the cache and always fetches.
		if (hasNewRequest)
		{
			POST.MsgOut(NetMessageType.UserRequestList, 1, 99);
		}
		else if (UserGotRequestListOnce)
		{
			if (System.DateTime.Now.Subtract(WhenUserGotRequestList).TotalSeconds > GS.MessageProtectTimeInSecond)
			{
				POST.MsgOut(NetMessageType.UserRequestList, 1, 99);
			}
			else
			{
				UserOnGetRequestList(UserRequestListStorage, renewTime: false);
			}
		}
		else
		{
			POST.MsgOut(NetMessageType.UserRequestList, 1, 99);
		}
	}

	public static void onUserGetFriendList(bool hasNewFriend = false)
	{
		// A new friend bypasses the cache; otherwise the stored list is used until it passes the
		// protect time.
		if (hasNewFriend)
		{
			POST.MsgOut(NetMessageType.UserFriendsList, 1, 110);
		}
		else if (UserGotFriendsListOnce)
		{
			if (System.DateTime.Now.Subtract(WhenUserGotFriendsList).TotalSeconds > GS.MessageProtectTimeInSecond)
			{
				POST.MsgOut(NetMessageType.UserFriendsList, 1, 110);
			}
			else
			{
				UserOnGetFriendsList(UserFriendsListStorage, renewTime: false);
			}
		}
		else
		{
			POST.MsgOut(NetMessageType.UserFriendsList, 1, 110);
		}
	}

	public static void onUserFilteFriendList(string filteText, bool needShowList = true)
	{
		// The filter is stored first so that the cached or fetched list shown next is filtered
		// with it.
		NowFriendFilterText = filteText;
		if (needShowList)
		{
			onUserGetFriendList(false);
		}
	}

	public static void onUserAddFriend(string puid)
	{
		POST.MsgOut(NetMessageType.UserAddFriend, puid);
	}
}

/*
 * A ScriptableObject asset that holds the game's configuration tables as serialized lists and
 * arrays, and answers lookups on them by linear scan. Lookups differ in which entry wins and what
 * a miss gives back: some stop at the first match, some keep scanning so the last match wins, and
 * a miss yields a new instance, element 0, null or a negative sentinel. Several tables (PVP,
 * lottery, weapon upgrade, VIP, level experience) are rebuilt at runtime from JSON or
 * comma-separated strings by the Set methods, which replace the whole list. Init should run once
 * batteryInfoes and weaponViewInfoes are filled, so each battery carries its base view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameDatabase : ScriptableObject {

	public SceneBackgroundSetting		backgroundSetting;
	public GameObject					nowLogo;
	public GameObject					nowLobbyInterface;

	public List<PathInfo>				pathInfoes;							//存放所有路线信息
	public List<FishInfo>				fishInfoes;							//存放所有鱼信息
	public List<SceneInfo>				sceneInfoes;						//存放所有场景信息
	public List<WeaponInfo>				weaponInfoes;						//存放所有武器信息
	public List<TorpedoInfo>			torpedoInfos;						//存放所有鱼雷信息
	public List<FishShowInfo>			fishShowInfos;						//存放所有鱼死亡展示信息
	public List<IdWithDesc>				dropItemAvatar;
	public List<IdWithDesc>				userItemIcon;
	public List<LotteryInfo>			lotteryInfoes;
	public List<ItemInfo>				itemInfoes;
	public List<VIPInfo>				vipInfoes;
	public List<WeaponUpgradeInfo>		weaponUpgradeInfoes;
	public List<PvpSignUpInfo>			pvpSignUpInfoes;
	public List<PvpGameInfo>			pvpGameInfoes;
	public List<Sprite>					fishItemSignIconList;				//鱼的道具标识
	public List<TopRewardInfo>			topBoardRewardInfoes;				//排行榜奖励配置
	public List<BatteryInfo>			batteryInfoes;						//武器信息
	public List<FishDeadInfo>			fishDeadInfoes;						//鱼死亡信息
	public List<LevelUpgradeInfo> 		levelUpgradeInfoes;					//等级信息
	public List<MartItemInfo>			martItemInfoes;
	public string[]						martItemList;
	public GameObject[]					dailyDialInterface;
	public WeaponViewInfo[]				weaponViewInfoes;
	public PKScoreTitleInfo[]			pkScoreTitleInfoes;
	public string[]						pkEnergyIconList;
	public DefaultUIItem				defaultUIItem;
	public PKSkillInfo[]				pkSkillInfoes;
	public List<Sprite>					fishItemPKSkillSignIconList;		//鱼PK技能道具标识
	public List<PoolFishShowInfo>		poolFishShowInfoes;
	public List<RobotContorlSettingInfo> 	robotContorlSettingInfoes;
	public List<SkillSettingInfo>		pveSkillInfoes;

	public void Init(){
		// Attaches to every battery entry the weapon view marked as its base view; see
		// SetBaseWeaponInfo.
		SetBaseWeaponInfo ();
	}

	#region PathDataBase
	//根据PathID，获取PathInfo
	public PathInfo GetPathInfo(string id)
	{
		// The loop never breaks, so if ids repeat the last match wins; an unknown id returns this
		// freshly built PathInfo, never null.
		PathInfo pInfo = new PathInfo();
		
		foreach(PathInfo info in pathInfoes){
			if(info.id == id){
				pInfo = info;
			}
		}
		
		return pInfo;
	}
	//获取所有路线id
	public string[] GetPathInfoIdList()
	{
		// Ids come out in list order, one per entry, with duplicates kept; an empty list gives an
		// empty array.
		string[] list = new string[pathInfoes.Count];
		
		int index = 0;
		foreach(PathInfo info in pathInfoes){
			list[index] = info.id;
			index++;
		}
		
		return list;
	}
	#endregion
	
	#region FishDataBase
	//根据鱼类型ID，获取FishInfo
	public FishInfo GetFishInfo(string id)
	{
		// Same rule as GetPathInfo: the last entry with the id wins, and a miss returns a new
		// FishInfo.
		FishInfo fInfo = new FishInfo();
		
		foreach(FishInfo info in fishInfoes){
			if(info.id == id){
				fInfo = info;
			}
		}
		
		return fInfo;
	}
	//获取所有鱼id
	public string[] GetFishInfoIdList()
	{
		string[] list = new string[fishInfoes.Count];
		
		int index = 0;
		foreach(FishInfo info in fishInfoes){
			list[index] = info.id;
			index++;
		}
		
		return list;
	}
	//根据传入的fishID, 获取鱼的prefab
	public GameObject GetFishPrefab(string id)
	{
		FishInfo info = GetFishInfo (id);

		// A miss is detected only through the fallback from GetFishInfo having a null id; a found
		// fish returns its prefab even if that prefab is null.
		if (info.id != null) {
			return info.prefab;
		}
		
		return null;
	}
	#endregion
	
	#region SceneDataBase
	//根据sceneID, 获取SceneInfo
	public SceneInfo GetSceneInfo(string id)
	{
		// Last match by id wins; an unknown id returns a new SceneInfo whose fields are defaults.
		SceneInfo sInfo = new SceneInfo ();
		foreach(SceneInfo info in sceneInfoes)
		{
			if(info.id == id)
			{
				sInfo = info;
			}
		}

		return sInfo;
	}

	public SceneInfo GetSceneInfo(SceneDetailType type)
	{
		// Matches on scene type, last match wins; SetPvpInfo uses this overload to fetch the scene
		// it edits.
		SceneInfo sInfo = new SceneInfo ();
		foreach(SceneInfo info in sceneInfoes)
		{
			if(info.type == type)
			{
				sInfo = info;
			}
		}
		
		return sInfo;
	}

	//获取scene id list
	public string[] GetSceneInfoIdList()
	{
		string[] list = new string[sceneInfoes.Count];
		
		int index = 0;
		foreach(SceneInfo info in sceneInfoes){
			list[index] = info.id;
			index++;
		}
		
		return list;
	}
	#endregion

	#region WeaponDataBase

	//根据武器ID获取BatteryInfo
	public BatteryInfo GetBatteryInfo(string id)
	{
		// The first match stops the loop; an unknown id falls back to the first battery, and the
		// [0] read throws before the loop if the list is empty.
		BatteryInfo batteryInfo = batteryInfoes [0];
		foreach(BatteryInfo info in batteryInfoes){
			if(info.id == id){
				batteryInfo = info;
				break;
			}
		}
		return batteryInfo;
	}

	public BatteryInfo GetBatteryInfo(int index)
	{
		// Same as the id overload but compares the battery's index field, not its list position.
		BatteryInfo batteryInfo = batteryInfoes [0];
		foreach(BatteryInfo info in batteryInfoes){
			if(info.index == index){
				batteryInfo = info;
				break;
			}
		}
		return batteryInfo;
	}

	public int GetBatteryInfoIndex(int index)
	{
		// Returns the list position of the first battery whose index field equals the argument, or
		// -1, so callers can write a changed entry back in place.
		int localIndex = -1;

		for (int i = 0; i < batteryInfoes.Count; i++) {
			if(batteryInfoes[i].index == index){
				localIndex = i;
				break;
			}
		}

		return localIndex;
	}

	//获取炮台值为0时的武器信息
	public WeaponInfo GetWeaponInfo()
	{
		// Assumes the weapon used at gun value 0 is stored at position 0.
		return weaponInfoes[0];
	}

	//根据武器ID, 获取WeaponInfo
	public WeaponInfo GetWeaponInfo(string id)
	{
		// First match by id; an unknown id falls back to the first weapon.
		WeaponInfo wpInfo = weaponInfoes [0];
		foreach(WeaponInfo info in weaponInfoes)
		{
			if(info.id == id)
			{
				wpInfo = info;
				break;
			}
		}
		
		return wpInfo;
	}

	//根据武器ID，与检测值，获取WeaponInfo
	public WeaponInfo GetWeaponInfo(string batteryId, int gunValue)
	{
		// Resolves in steps: battery id to BatteryInfo (first battery on a miss), then the battery
		// maps gunValue to a weapon id, then that id to a WeaponInfo.
		BatteryInfo batteryInfo = GetBatteryInfo (batteryId);
		return GetWeaponInfo (batteryInfo, gunValue);
	}
	
	public WeaponInfo GetWeaponInfo(BatteryInfo batteryInfo, int gunValue)
	{
		// An id that matches no weapon falls back to weaponInfoes[0] inside the id overload.
		return GetWeaponInfo (batteryInfo.GetWeaponInfoId (gunValue));
	}

	//根据鱼雷ID, 获取TorpedoInfo
	public TorpedoInfo GetTorpedoInfo(TorpedoType type)
	{
		// Returns the first torpedo of the type, or null when none matches.
		foreach(TorpedoInfo info in torpedoInfos)
		{
			if(info.type == type)
			{
				return info;
			}
		}
		return null;
	}

	//根据鱼雷ID, 获取TorpedoInfo中的炮弹prefab
	public Transform GetTorpedoPrefab(TorpedoType type)
	{
		foreach(TorpedoInfo info in torpedoInfos)
		{
			if(info.type == type)
			{
				return info.prefab;
			}
		}

		return null;
	}
	#endregion

	//根据鱼死亡亡信息，获取到coinCount, coinSize and scoreSize
	public int GetCoinCount(string fishID)
	{
		// Each of the three fish-show getters returns a field of the first entry with the id, or a
		// negative sentinel (-1 or -1.0f) when none matches, so callers must treat negatives as
		// not found.
		foreach (FishShowInfo info in fishShowInfos) {
			if(fishID == info.id) {
				return info.coinCount;
			}			
		}

		return -1;
	}

	public float GetCoinSize(string fishID)
	{
		foreach (FishShowInfo info in fishShowInfos) {
			if(fishID == info.id) {
				return info.coinSize;
			}			
		}
		
		return -1.0f;
	}

	public float GetScoreSize(string fishID)
	{
		foreach (FishShowInfo info in fishShowInfos) {
			if(fishID == info.id) {
				return info.scoreSize;
			}			
		}
		
		return -1.0f;
	}

	public WeaponUpgradeInfo GetNextWeaponUpgradeGunInfo(int nowGunValue)
	{
		// Finds the upgrade step that starts from the current gun value (needGunValue); the last
		// match wins, and with no match the first step is returned rather than null.
		WeaponUpgradeInfo info = weaponUpgradeInfoes [0];

		foreach (WeaponUpgradeInfo wInfo in weaponUpgradeInfoes) {
			if(wInfo.needGunValue == nowGunValue){
				info = wInfo;
			}
		}
		return info;
	}

	

	public int GetNextWeaponUpgradeGunValue(int nowGunValue)
	{
		// -1 means no upgrade step starts at nowGunValue; if steps repeat, the last one's result
		// is used.
		int resultGunValue = -1;
		
		foreach (WeaponUpgradeInfo info in weaponUpgradeInfoes) {
			if(info.needGunValue == nowGunValue){
				resultGunValue = info.resultGunValue;
			}
		}
		return resultGunValue;
	}

	public int GetNowWeaponUpgradeRewardCoin(int nowGunValue)
	{
		// Unlike its neighbours this matches resultGunValue, giving the coin prize of the step
		// that produced the current gun value; -1 if no step did.
		int rewardCoin = -1;

		foreach (WeaponUpgradeInfo info in weaponUpgradeInfoes) {
			if(info.resultGunValue == nowGunValue){
				rewardCoin = info.coinPrize;
			}
		}

		return rewardCoin;
	}

	public int GetNextWeaponUpgradeCost(int nowGunValue)
	{
		// Diamond cost of the step starting at nowGunValue, last match wins, -1 when no step
		// starts there.
		int diamond = -1;
		
		foreach (WeaponUpgradeInfo info in weaponUpgradeInfoes) {
			if(info.needGunValue == nowGunValue){
				diamond = info.needDiamond;
			}
		}

		return diamond;
	}

	public WeaponUpgradeInfo[] GetWeaponUpgradeInfoList(int nowGunValue, out int targetIndex)
	{
		// Builds a five-entry window of upgrade steps and reports through targetIndex where the
		// current step sits in it; every branch reads five positions, so the list needs at least
		// five entries.
		List<WeaponUpgradeInfo> infoes = new List<WeaponUpgradeInfo> ();
		// Position of nowGunValue among the needGunValue values, compared as strings built in list
		// order by getWeaponUpgardeNeedList.
		int index = Zalretec.Base.GetArrayIndex (getWeaponUpgardeNeedList (), nowGunValue.ToString ());
		if (index < 0) {
			// A value that is not a step start shows the last five steps and leaves targetIndex
			// negative.
			infoes.Add (weaponUpgradeInfoes [weaponUpgradeInfoes.Count - 5]);
			infoes.Add (weaponUpgradeInfoes [weaponUpgradeInfoes.Count - 4]);
			infoes.Add (weaponUpgradeInfoes [weaponUpgradeInfoes.Count - 3]);
			infoes.Add (weaponUpgradeInfoes [weaponUpgradeInfoes.Count - 2]);
			infoes.Add (weaponUpgradeInfoes [weaponUpgradeInfoes.Count - 1]);
			targetIndex = index;
		}else if(index <= 2)
		{
			// Near the start the window is pinned to steps 0 to 4, so the current step sits at its
			// own index, 0 to 2.
			infoes.Add(weaponUpgradeInfoes[0]);
			infoes.Add(weaponUpgradeInfoes[1]);
			infoes.Add(weaponUpgradeInfoes[2]);
			infoes.Add(weaponUpgradeInfoes[3]);
			infoes.Add(weaponUpgradeInfoes[4]);
			targetIndex = index;
		}else if(index >= weaponUpgradeInfoes.Count - 3)
		{
			// Near the end the window is pinned to the last five; with 10 steps and index 8 it
			// shows steps 5 to 9 and targetIndex is 5 - 10 + 8 = 3, the slot of step 8.
			infoes.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 5]);
			infoes.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 4]);
			infoes.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 3]);
			infoes.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 2]);
			infoes.Add(weaponUpgradeInfoes[weaponUpgradeInfoes.Count - 1]);
			targetIndex = 5 - weaponUpgradeInfoes.Count + index;
		}else {
			// Otherwise the window is centred: index 4 shows steps 2 to 6 and targetIndex is
			// always 2.
			infoes.Add(weaponUpgradeInfoes[index - 2]);
			infoes.Add(weaponUpgradeInfoes[index - 1]);
			infoes.Add(weaponUpgradeInfoes[index]);
			infoes.Add(weaponUpgradeInfoes[index + 1]);
			infoes.Add(weaponUpgradeInfoes[index + 2]);
			targetIndex = 2;
		}
		return infoes.ToArray ();
	}

	private string[] getWeaponUpgardeNeedList(){
		// Converts to strings so the entries can be compared with nowGunValue.ToString() in the
		// index search.
		List<string> list = new List<string> ();
		
		foreach (WeaponUpgradeInfo info in weaponUpgradeInfoes) {
			list.Add(info.needGunValue.ToString());
		}
		
		return list.ToArray ();
	}
	
	public int[] GetWeaponGunValueList()
	{
		// Step start values in list order, with the configured maximum gun value appended as the
		// last element.
		List<int> list = new List<int> ();
		
		foreach (WeaponUpgradeInfo info in weaponUpgradeInfoes) {
			list.Add(info.needGunValue);
		}
		
		// The GameSetting asset is loaded from Resources on every call.
		GameSetting gameSetting = Resources.Load ("Database/GameSetting") as GameSetting;
		list.Add (gameSetting.GameParams.maxGunValue);

		return list.ToArray ();
	}

	public string GetDropItemAvatar(string id)
	{
		// Returns the desc of the first entry with the id, or null.
		foreach (IdWithDesc info in dropItemAvatar) {
			if(info.id == id){
				return info.desc;
			}
		}
		return null;
	}
	
	public string GetItemIcon(string id)
	{
		// Icon of the first item with the id, or null; GetItemInfo below returns a new ItemInfo on
		// a miss instead.
		foreach (ItemInfo info in itemInfoes) {
			if(info.id == id){
				return info.icon;
			}
		}
		
		return null;
	}

	public ItemInfo GetItemInfo(string id)
	{
		foreach (ItemInfo info in itemInfoes) {
			if(info.id == id){
				return info;
			}
		}
		
		return new ItemInfo ();
	}

	public void CheckItemInfoList(int version)
	{
		// Items whose version is newer than the given one get the placeholder icon and index 1000.
		// Each entry is read, changed and stored back at the same position, which keeps the change
		// whether ItemInfo is a struct or a class.
		for (int i = 0; i < itemInfoes.Count; i++) {
			ItemInfo info = itemInfoes[i];
			if(info.version > version){
				info.icon = defaultUIItem.OverVersionItemIcon;
				info.index = 1000;
			}

			itemInfoes[i] = info;
		}
	}

	public void SetItemInfoBuyValue(string id, int value)
	{
		// The setters below share this pattern: find the position, edit a copy, store it back; an
		// unknown id is silently ignored.
		int index = getItemInfoIndex (id);
		if (index >= 0) {
			ItemInfo info = itemInfoes[index];
			info.buyValue = value;
			itemInfoes[index] = info;
		}
	}

	public void SetItemInfoDesc(string id, string desc)
	{
		int index = getItemInfoIndex (id);
		if (index >= 0) {
			ItemInfo info = itemInfoes[index];
			info.desc = desc;
			itemInfoes[index] = info;
		}		
	}

	public void SetItemInfoIsInBag(string id, bool isInBag)
	{
		int index = getItemInfoIndex (id);
		if (index >= 0) {
			ItemInfo info = itemInfoes[index];
			info.isShowInBag = isInBag;
			itemInfoes[index] = info;
		}		
	}

	public void SetItemInfoIconWithOverVersionIcon(string id)
	{
		int index = getItemInfoIndex (id);
		if (index >= 0) {
			ItemInfo info = itemInfoes[index];
			info.icon = defaultUIItem.OverVersionItemIcon;
			itemInfoes[index] = info;
		}		
	}

	private int getItemInfoIndex(string id)
	{
		// Loops to the end, so the position of the last item with the id is returned, or -1.
		int index = 0;
		int localIndex = -1;
		foreach (ItemInfo info in itemInfoes) {
			if(info.id == id){
				localIndex = index;
			}
			index ++;
		}
		
		return localIndex;	
	}

	public void SetSceneInfo(SceneInfo scene)
	{
		// Replaces the scene with the same type, or does nothing if none has that type; with
		// duplicate types the last one is replaced, matching what GetSceneInfo(type) returns.
		int index = getSceneInfoIndex (scene.type);
		if (index >= 0) {
			sceneInfoes[index] = scene;
		}
	}

	public void SetPvpInfo(string json){
		// Both PVP lists are rebuilt from scratch; earlier entries are dropped.
		PvpSignUpInfoList infoes = JsonUtility.FromJson<PvpSignUpInfoList>(json);
		pvpSignUpInfoes = new List<PvpSignUpInfo>();
		foreach (PvpSignUpInfo info in infoes.signUpInfoes) {
			pvpSignUpInfoes.Add(info);

			// Each sign-up entry pushes its required gun value into the matching scene. If no
			// scene has that type, the edited default SceneInfo is discarded because SetSceneInfo
			// finds no position.
			SceneInfo sInfo = GetSceneInfo(info.type);
			sInfo.minGunValue = info.requireGunValue;
			SetSceneInfo(sInfo);
		}

		pvpGameInfoes = new List<PvpGameInfo>();
		foreach (PvpGameInfo info in infoes.gameInfoes) {
			pvpGameInfoes.Add(info);
		}
	}

	public void SetLotteryInfo(string json){
		// Replaces the whole lottery table with the decoded entries.
		LotteryInfoList infoes = JsonUtility.FromJson<LotteryInfoList>(json);
		lotteryInfoes = new List<LotteryInfo> ();
		foreach (LotteryInfo info in infoes.lotteryInfoes) {
			lotteryInfoes.Add(info);
		}
	}

	public void SetBatteryUpgradeInfo(string json){
		// Replaces the upgrade table; GetWeaponUpgradeInfoList and the other upgrade lookups read
		// the new list afterwards.
		WeaponUpgradeInfoes infoes = JsonUtility.FromJson<WeaponUpgradeInfoes>(json);
		weaponUpgradeInfoes = new List<WeaponUpgradeInfo>();
		foreach (WeaponUpgradeInfo info in infoes.weaponUpgradeInfoList) {
			weaponUpgradeInfoes.Add(info);
		}
	}

	private int getSceneInfoIndex(SceneDetailType type)
	{
		int index = 0;
		int localIndex = -1;
		foreach (SceneInfo info in sceneInfoes) {
			if(info.type == type){
				localIndex = index;
			}
			index ++;
		}
		
		return localIndex;	
	}

	public LotteryInfo GetLotteryInfoByIndex(int index)
	{
		// Last entry with the index wins; a miss returns a new LotteryInfo.
		LotteryInfo lInfo = new LotteryInfo ();
		
		foreach(LotteryInfo info in lotteryInfoes){
			if(info.index == index){
				lInfo = info;
			}
		}
		
		return lInfo;
	}

	public LotteryInfo GetMaxLotteryInfoByUserPrize(int prize)
	{
		// Picks the last entry in list order whose poolSize is below prize, then steps to the next
		// index. With pool sizes 100, 500 and 1000 at indexes 1 to 3 and a prize of 600, index 2
		// is picked and index 3 is returned. A prize of 0 or less returns the starting instance
		// with poolSize 0.
		LotteryInfo lInfo = new LotteryInfo ();
		lInfo.poolSize = 0;
		
		if (prize > 0) {
			foreach(LotteryInfo info in lotteryInfoes){
				if(prize > info.poolSize){
					lInfo = info;
				}
			}
			// The step to the next index happens only below 6; if no entry is smaller than prize,
			// the starting instance's index is the one stepped from.
			if(lInfo.index < 6){
				lInfo = GetLotteryInfoByIndex(lInfo.index + 1);
			}
		}
		return lInfo;
	}

	public VIPInfo GetVipInfo(int index)
	{
		// The VIP and PVP sign-up lookups all keep the last match and return a new instance when
		// nothing matches.
		VIPInfo vInfo = new VIPInfo ();
		foreach(VIPInfo info in vipInfoes){
			if(index == info.index){
				vInfo = info;
			}
		}
		return vInfo;
	}

	public PvpSignUpInfo GetPvpSignUpInfo(int index)
	{
		PvpSignUpInfo pInfo = new PvpSignUpInfo ();
		foreach(PvpSignUpInfo info in pvpSignUpInfoes){
			if(index == info.index){
				pInfo = info;
			}
		}
		return pInfo;
	}

	public PvpSignUpInfo GetPvpSignUpInfo(string id)
	{
		PvpSignUpInfo pInfo = new PvpSignUpInfo ();
		foreach(PvpSignUpInfo info in pvpSignUpInfoes){
			if(id == info.id){
				pInfo = info;
			}
		}
		return pInfo;
	}

	public PvpSignUpInfo GetPvpSignUpInfo(SceneDetailType type)
	{
		PvpSignUpInfo pInfo = new PvpSignUpInfo ();
		foreach(PvpSignUpInfo info in pvpSignUpInfoes){
			if(type == info.type){
				pInfo = info;
			}
		}
		return pInfo;
	}

	public PvpGameInfo GetPvpGameInfo(string id){
		// Last match by id; a miss falls back to the first game entry, and an empty list throws on
		// the [0] read.
		PvpGameInfo info = pvpGameInfoes [0];
		foreach (PvpGameInfo mInfo in pvpGameInfoes) {
			if(id == mInfo.id){
				info = mInfo;
			}
		}
		return info;
	}

	//获取鱼道具标识
	public Sprite GetFishItemSign(int index)
	{
		// Stays null for any index that maps to no icon.
		Sprite result = null;

		// Indexes above 100 are PK drop indexes. The last PK skill whose externalDropIndex matches
		// supplies the position in the PK icon list.
		if (index > 100) {
			//PK鱼道具标识
			foreach (PKSkillInfo info in pkSkillInfoes) {
				if(info.externalDropIndex == index){
					int itemIndex = info.internalDropIndex;
					// Only the upper bound is checked before indexing the PK icon list.
					if(itemIndex < fishItemPKSkillSignIconList.Count)
						result = fishItemPKSkillSignIconList[itemIndex];
				}
			}
			
		} else {
			//PVE鱼道具标识 1钻石 2金币 3全屏炸弹 4锁定 7日抛抽奖券 8PVP门票
			switch (index) {
			// PVE values map to icon slots 0 to 5 in order; values with no case, such as 5 or 6,
			// return null.
			case 1:
				result = fishItemSignIconList[0];
				break;
			case 2:
				result = fishItemSignIconList[1];
				break;
			case 3:
				result = fishItemSignIconList[2];
				break;
			case 4:
				result = fishItemSignIconList[3];
				break;
			case 7:
				result = fishItemSignIconList[4];
				break;
			case 8:
				result = fishItemSignIconList[5];
				break;
			}
		}

		return result;
	}

	//获取鱼死亡比例信息
	public FishDeadInfo GetFishDeadInfo(string fishID)
	{
		// First match by fish id; a miss returns a new FishDeadInfo.
		FishDeadInfo info = new FishDeadInfo ();
		foreach (FishDeadInfo fInfo in fishDeadInfoes) {
			if(fInfo.fishId == fishID){
				info = fInfo;
				break;
			}
		}
		return info;
	}
	//获取排行榜奖励配置
	public TopRewardInfo GetTopBoardRewardInfo(TopBoardDayType type)
	{
		// PK match rewards sit in slot 1 and every other board type uses slot 0, so the list needs
		// two entries for PK.
		if (type == TopBoardDayType.PKMatch) {
			return topBoardRewardInfoes [1];
		} else {
			return topBoardRewardInfoes [0];
		}
	}

	public MartItemInfo GetMartItemInfo(string id){
		// Both overloads stop at the first match and fall back to the first mart item.
		MartItemInfo info = martItemInfoes[0];
		foreach (MartItemInfo mInfo in martItemInfoes) {
			if(mInfo.id == id){
				info = mInfo;
				break;
			}
		}
		return info;		
	}

	public MartItemInfo GetMartItemInfo(int index){
		MartItemInfo info = martItemInfoes [0];
		foreach (MartItemInfo mInfo in martItemInfoes) {
			if(mInfo.index == index){
				info = mInfo;
				break;
			}
		}
		return info;		
	}

	public string GetTorpedoItemId(TorpedoType type){
		// Types without a case keep TORPEDO_1; GetItemTorpedoType below performs the reverse
		// mapping.
		string itemId = "TORPEDO_1";
		switch (type) {
		case TorpedoType.Level0:
			itemId = "TORPEDO_1";
			break;
		case TorpedoType.Level1:
			itemId = "TORPEDO_2";
			break;
		case TorpedoType.Level2:
			itemId = "TORPEDO_3";
			break;
		case TorpedoType.Level3:
			itemId = "TORPEDO_4";
			break;
		case TorpedoType.Level4:
			itemId = "TORPEDO_5";
			break;
		case TorpedoType.Level5:
			itemId = "TORPEDO_6";
			break;
		}
		return itemId;
	}

	public TorpedoType GetItemTorpedoType(string itemId)
	{
		// Any unrecognised item id maps to Level0.
		TorpedoType type = TorpedoType.Level0;
		switch (itemId) {
		case "TORPEDO_1":
			type = TorpedoType.Level0;
			break;
		case "TORPEDO_2":
			type = TorpedoType.Level1;
			break;
		case "TORPEDO_3":
			type = TorpedoType.Level2;
			break;
		case "TORPEDO_4":
			type = TorpedoType.Level3;
			break;
		case "TORPEDO_5":
			type = TorpedoType.Level4;
			break;
		case "TORPEDO_6":
			type = TorpedoType.Level5;
			break;
		}
		return type;		
	}

	public long GetLevelMaxExp(int level){
		// First entry with the level wins; an unknown level gets the first entry's exp.
		long exp = levelUpgradeInfoes [0].exp;
		for (int i = 0; i < levelUpgradeInfoes.Count; i++) {
			if(levelUpgradeInfoes[i].index == level){
				exp = levelUpgradeInfoes[i].exp;
				break;
			}
		}
		return exp;
	}

	public void SetUserLevelInfo(string json){

		// Expects a JSON array of objects with index, exp and prize, where prize looks like
		// "1|100,2|5", giving two IdWithCount pairs (id "1" count 100, id "2" count 5).
		ArrayList jsonResult = (ArrayList)MiniJSON.jsonDecode(json);
		List<LevelUpgradeInfo> expInfos = new List<LevelUpgradeInfo>();
		// An empty array leaves the current level table unchanged.
		if (jsonResult.Count > 0) {
			foreach (object item in jsonResult) {
				Hashtable jsonItem = (Hashtable)item;
				int index = Convert.ToInt32(jsonItem["index"]);
				long exp = Convert.ToInt64(jsonItem["exp"]);
				string prize = (string)jsonItem["prize"];
				List<IdWithCount> itemList = new List<IdWithCount>();
				string[] itemArray;
				// A comma at position 0 does not count, so such a string is treated as a single
				// pair.
				if(prize.IndexOf(",") > 0){
					itemArray = prize.Split(',');
				}
				else{
					itemArray = new string[]{prize};
				}

				foreach (string item2 in itemArray) {
					// Each pair is split on '|'; a count that is not an integer makes int.Parse
					// throw.
					string[] aa = item2.Split('|');
					itemList.Add(new IdWithCount(aa[0], int.Parse(aa[1])));
				}

				LevelUpgradeInfo info = new LevelUpgradeInfo();
				info.index = index;
				info.exp = exp;
				info.prize = itemList.ToArray();
				expInfos.Add(info);
			}
			levelUpgradeInfoes = expInfos;			
		}
	}

	public void SetUserLevelExp(long[] expList){
		List<LevelUpgradeInfo> expInfos = new List<LevelUpgradeInfo> ();
		// Position 0 is skipped and positions become levels: [0, 100, 300] gives level 1 at 100
		// exp and level 2 at 300, each with the prize ("1", 1).
		if (expList.Length > 0) {
			for(int i = 1; i < expList.Length; i ++){
				LevelUpgradeInfo info = new LevelUpgradeInfo();
				info.exp = expList[i];
				info.prize = new IdWithCount[]{new IdWithCount("1", 1)};
				info.index = i;
				expInfos.Add(info);
			}
		}
		// Assigned even when the input is empty, which clears the table, unlike the JSON setter.
		levelUpgradeInfoes = expInfos;
	}

	public void SetUserLevelExp(string expListString){
		// Each comma-separated value must parse as a long or the call throws.
		string[] s = Zalretec.Base.GetListFromString (expListString, ',');
		if (s.Length > 0) {
			List<long> expInfos = new List<long>();
			
			foreach (string e in s) {
				expInfos.Add(long.Parse(e));
			}
			
			// The result goes to the instance held by GameCenter.GD, not necessarily this object.
			GameCenter.GD.SetUserLevelExp (expInfos.ToArray ());
		}
	}

	public void SetVipInfo(string json){
		// Replaces the VIP table with the decoded list.
		VIPInfoes infoes = JsonUtility.FromJson<VIPInfoes>(json);
		vipInfoes = new List<VIPInfo>();
		foreach (VIPInfo info in infoes.vipInfoList) {
			vipInfoes.Add(info);
		}
	}

	public GameObject GetDailyDialInterface(int index)
	{
		// Returns null when the array is empty or the index is past its end.
		if (dailyDialInterface.Length > 0) {
			if(index >= dailyDialInterface.Length){
				return null;
			}
			return dailyDialInterface[index];
		} else {
			return null;
		}
	}

	public WeaponViewInfo GetWeaponViewInfo(string id)
	{
		// Last match by id wins; a miss falls back to the first view.
		WeaponViewInfo info = weaponViewInfoes [0];
		foreach (WeaponViewInfo wInfo in weaponViewInfoes) {
			if(wInfo.id == id){
				info = wInfo;
			}
		}
		return info;
	}

	public WeaponViewInfo GetWeaponViewInfo(int index)
	{
		WeaponViewInfo info = weaponViewInfoes [0];
		foreach (WeaponViewInfo wInfo in weaponViewInfoes) {
			// Only views flagged as base views count. The last one tied to the battery index wins,
			// else the first view is used.
			if(wInfo.relatedToBatteryIndex == index && wInfo.isBaseView){
				info = wInfo;
			}
		}
		return info;
	}

	public void SetBaseWeaponInfo()
	{
		// Each battery gets its base view and is stored back at the same position.
		for (int i = 0; i < batteryInfoes.Count; i++) {
			BatteryInfo info = batteryInfoes[i];
			WeaponViewInfo wvInfo = GetWeaponViewInfo(info.index);
			info.SetWeaponView(wvInfo);
			batteryInfoes[i] = info;
		}
	}

	public void SetTripleGunBuyValue(int buyValue)
	{
		// Expects a battery entry whose index field is 1; that entry's buy value is overwritten.
		int index = GetBatteryInfoIndex (1);
		BatteryInfo info = batteryInfoes [index];
		info.buyValue = buyValue;
		batteryInfoes [index] = info;
	}

	public PKScoreTitleInfo GetPKScoreTitleInfo(int score)
	{
		// First entry whose inclusive range holds the score wins: with ranges 0-99 and 100-199, a
		// score of 100 selects the second. A score outside every range gets the first entry.
		PKScoreTitleInfo info = pkScoreTitleInfoes [0];
		foreach (PKScoreTitleInfo pInfo in pkScoreTitleInfoes) {
			if(score >= pInfo.scoreRangeMin && score <= pInfo.scoreRangeMax){
				info = pInfo;
				break;
			}
		}
		return info;
	}

	public bool GetPKSkillInfo(string skillId, out PKSkillInfo skillInfo){
		// skillInfo is set to the first skill even when false is returned; the last match wins.
		skillInfo = pkSkillInfoes [0];
		bool result = false;
		foreach (PKSkillInfo info in pkSkillInfoes) {
			if(info.id == skillId){
				result = true;
				skillInfo = info;
			}
		}
		return result;
	}

	public PKSkillInfo GetPKSkillInfo(string skillId){
		// Same as the out overload but with no found flag, so a miss is indistinguishable from the
		// first skill.
		PKSkillInfo skillInfo = pkSkillInfoes [0];
		foreach (PKSkillInfo info in pkSkillInfoes) {
			if(info.id == skillId){
				skillInfo = info;
			}
		}
		
		return skillInfo;		
	}

	public PoolFishShowInfo GetPoolFishShowInfo(string fishType){
		// Last match by id wins; a miss falls back to the first entry.
		PoolFishShowInfo info = poolFishShowInfoes [0];
		foreach (PoolFishShowInfo pInfo in poolFishShowInfoes) {
			if(pInfo.id == fishType){
				info = pInfo;
			}
		}
		return info;
	}

	public RobotContorlSettingInfo GetRobotSettings(SceneDetailType type)
	{
		// Last match by scene type wins; null when no entry has the type.
		RobotContorlSettingInfo info = null;

		foreach (RobotContorlSettingInfo rInfo in robotContorlSettingInfoes) {
			if(rInfo.sceneType == type){
				info = rInfo;
			}
		}
		
		return info;
	}
}

/*
 * Start registers the manager with GameCenter, and OnInit supplies the callback that reports a
 * newly chosen lock target. Fish come in through CreatFish, on path groups, or CreatFormationFish,
 * on queued ids. Each fish is stored by id and handed onFishRemove, onFishOffScreen and
 * onFishCheckLock. LockFishList and its array snapshot hold which fish each user locks, and
 * LockFish keeps the two in step. Kill methods only play the death; a fish leaves the dictionary
 * and the locks when onFishRemove runs for it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏场景的鱼管理：按服务器推送的鱼从对象池"FishPool"取出鱼，沿PathControl的路线游动，按id保存，
/// 回答锁定、渔网、屏幕内的查询，鱼死亡时播放死亡并移除。
/// </summary>
public class FishManager : MonoBehaviour {

	private Dictionary<string, FishControl> AllFishList = new Dictionary<string, FishControl>();		//所有鱼 key=fishId
	private Dictionary<string, string> LockFishList = new Dictionary<string, string>();			//锁定的鱼 key=userId value=fishId
	/// <summary>
	/// Array copy of LockFishList's values, rebuilt on every LockFish call; a fish locked by two
	/// users appears in it twice.
	/// </summary>
	private string[] nowLockFishIdList = new string[0];

	//锁定新鱼时通知GameCenter（发给服务器）
	private System.Action<string> _newLockFish;

	//鱼潮(PK阶段变化)时鱼的加速倍数
	public float speedUpRatio = 4f;

	void Start () {
		GameCenter.RegistFishManager(this);
	}

	/// <summary>
	/// Must be called before any locking method, because GetUserLockFish, GetNextLockFish and
	/// GetNewLockFish invoke the callback directly.
	/// </summary>
	public void OnInit(System.Action<string> onNewLockFish)
	{
		_newLockFish = onNewLockFish;
	}

	/// <summary>
	/// 创建一组鱼：同一路线组里第i条鱼用路线组的第i条路线和延迟
	/// </summary>
	/// <param name="fishType">鱼类型 (FishInfo.id)</param>
	/// <param name="pathId">路线组id</param>
	/// <param name="idList">服务器给的每条鱼的id</param>
	/// <param name="signList">每条鱼的道具标识</param>
	public void CreatFish(string fishType, string pathId, string[] idList, string[] signList)
	{
		FishInfo info = GameCenter.GD.GetFishInfo(fishType);
		for (int i = 0; i < idList.Length; i++)
		{
			float delay;
			SWS.PathManager path = GameCenter.PATH.GetPath(pathId, out delay, i);
			// Skips an index that the path group has no path for, and an id already present, which
			// Dictionary.Add would reject with an exception.
			if (path == null || AllFishList.ContainsKey(idList[i]))
			{
				continue;
			}
			Transform fishTrans = GameCenter.GetFromtoPool(SystemPoolType.FishPool, fishType);
			if (fishTrans == null)
			{
				Debug.LogWarning("[FishManager] Fish prefab not found : " + fishType);
				return;
			}
			FishControl fish = fishTrans.GetComponent<FishControl>();
			// Missing signs default to 0, so three ids with a signList of {"2"} give signs 2, 0
			// and 0.
			int itemSign = i < signList.Length ? int.Parse(signList[i]) : 0;
			fish.OnInit(idList[i], path, delay, info.speed, info, itemSign, onFishRemove, onFishOffScreen, GameCenter.IsInScreen, onFishCheckLock);
			AllFishList.Add(idList[i], fish);
		}
	}

	public FishControl GetFish(string fishId)
	{
		FishControl fish = null;
		if (fishId != null)
		{
			// A null id is not looked up, because Dictionary throws on a null key; "NULL" or any
			// unknown id simply finds nothing.
			AllFishList.TryGetValue(fishId, out fish);
		}
		return fish;
	}

	/// <summary>
	/// 所有活着并在屏幕内的鱼的id
	/// </summary>
	public string[] GetAllAliveFish()
	{
		List<string> result = new List<string>();
		foreach (FishControl fish in AllFishList.Values)
		{
			if (!fish.isDeadFish && fish.isInScreen())
			{
				result.Add(fish.id);
			}
		}
		return result.ToArray();
	}

	/// <summary>
	/// 渔网范围内的鱼，打中的鱼排在第一
	/// </summary>
	public FishControl[] GetFishInNet(Vector3 centerPos, float netSize, FishControl hittedFish)
	{
		List<FishControl> result = new List<FishControl>();
		if (hittedFish != null)
		{
			result.Add(hittedFish);
		}
		foreach (FishControl fish in AllFishList.Values)
		{
			// The hit fish is already first in the list, so it is skipped here to avoid a second
			// entry.
			if (fish.isDeadFish || (hittedFish != null && hittedFish.id == fish.id))
			{
				continue;
			}
			Vector3 pos = fish.transform.position;
			// The net is a square of half-width netSize in x and y, with z ignored. A centre of
			// (0, 0) and a netSize of 1 take a fish at (0.8, -0.9) but not one at (1.2, 0).
			if (pos.x >= centerPos.x - netSize && pos.x <= centerPos.x + netSize &&
				pos.y >= centerPos.y - netSize && pos.y <= centerPos.y + netSize)
			{
				result.Add(fish);
			}
		}
		return result.ToArray();
	}

	/// <summary>
	/// 机器人找目标：指定大小、活着并在屏幕内的一条鱼，exceptFishId除外（"NULL"为不除外）
	/// </summary>
	public FishControl GetTargetFish(FishSizeType size, string exceptFishId)
	{
		List<FishControl> result = new List<FishControl>();
		foreach (FishControl fish in AllFishList.Values)
		{
			if (fish.fishInfo.size == size && fish.id != exceptFishId && !fish.isDeadFish && fish.isInScreen())
			{
				result.Add(fish);
			}
		}
		return result.Count > 0 ? result[Random.Range(0, result.Count)] : null;
	}

	/// <summary>
	/// 机器人子弹打中鱼：按鱼的死亡比例判断是否打死，给出倍率、钻石和奖励
	/// </summary>
	public bool IsFishDead(string fishId, out int fishPower, out int isCrit, out IdWithCount[] isPrize)
	{
		// The out values are set first, so the false returns still hand back a power of 1, no
		// diamonds and no prize.
		fishPower = 1;
		isCrit = 0;
		isPrize = new IdWithCount[0];
		FishControl fish = GetFish(fishId);
		if (fish == null || fish.isDeadFish)
		{
			return false;
		}
		FishDeadInfo deadInfo = GameCenter.GD.GetFishDeadInfo(fish.fishType);
		// Random.value lies in [0, 1], so a deadRate of 0.2 lets about one hit in five kill;
		// isCrit then receives the diamond count, and isPrize stays empty.
		if (Random.value >= deadInfo.deadRate)
		{
			return false;
		}
		fishPower = deadInfo.GetCoinRatio();
		isCrit = deadInfo.diamondCount;
		return true;
	}

	#region Lock 锁定
	/// <summary>
	/// 用户锁定的鱼；主玩家没有锁定时锁定下一条
	/// </summary>
	public FishControl GetUserLockFish(string userId, bool isMainPlayer)
	{
		FishControl fish = null;
		if (LockFishList.ContainsKey(userId))
		{
			fish = GetFish(LockFishList[userId]);
		}
		else if (isMainPlayer)
		{
			List<FishControl> lockable = getLockableFish();
			if (lockable.Count > 0)
			{
				fish = lockable[0];
				// This only reports the choice; LockFishList changes when LockFish is later called
				// for this user.
				_newLockFish(fish.id);
			}
		}
		return fish;
	}

	/// <summary>
	/// 记录用户锁定的鱼，"NULL"或不存在的鱼为取消锁定
	/// </summary>
	public void LockFish(string userId, string fishId)
	{
		FishControl fish = GetFish(fishId);
		if (fish != null && !fish.isDeadFish)
		{
			// A missing, dead or null id removes the user's entry instead, so LockFish(userId,
			// null) unlocks.
			LockFishList[userId] = fishId;
		}
		else
		{
			LockFishList.Remove(userId);
		}
		nowLockFishIdList = new List<string>(LockFishList.Values).ToArray();
	}

	/// <summary>
	/// 开始锁定：锁定权重最高的鱼
	/// </summary>
	public void GetNextLockFish()
	{
		List<FishControl> lockable = getLockableFish();
		if (lockable.Count > 0)
		{
			_newLockFish(lockable[0].id);
		}
	}

	/// <summary>
	/// 换一条锁定：按锁定权重的顺序取当前锁定鱼的下一条
	/// </summary>
	public void GetNewLockFish()
	{
		List<FishControl> lockable = getLockableFish();
		if (lockable.Count > 0)
		{
			string nowLockFishId;
			LockFishList.TryGetValue(GameCenter.NowUser.userId, out nowLockFishId);
			// With no current lock the index is -1, and (-1 + 1) % n picks the first fish. With 4
			// candidates and the current lock at index 3, (3 + 1) % 4 wraps to 0.
			int index = lockable.FindIndex(f => f.id == nowLockFishId);
			_newLockFish(lockable[(index + 1) % lockable.Count].id);
		}
	}

	public void OnUserLeft(string userId)
	{
		LockFish(userId, null);
	}

	//可以锁定的鱼，锁定权重高的在前
	private List<FishControl> getLockableFish()
	{
		List<FishControl> result = new List<FishControl>();
		foreach (FishControl fish in AllFishList.Values)
		{
			if (fish.canLock && !fish.isDeadFish && fish.isInScreen())
			{
				result.Add(fish);
			}
		}
		// Sorts by descending lockWeight, so weights 5, 9 and 2 sort to 9, 5, 2. List.Sort is
		// unstable, so equal weights have no fixed order.
		result.Sort((a, b) => b.lockWeight - a.lockWeight);
		return result;
	}
	#endregion

	#region Dead 死亡
	public void KillFish(AnimationManager ani, int showIndex, string fishId, int coin, int diamond, IdWithCount[] items, bool isMainUser)
	{
		FishControl fish = GetFish(fishId);
		// Unknown fish, and fish already flagged dead, are ignored.
		if (fish == null || fish.isDeadFish)
		{
			return;
		}
		fish.OnDead();
		ani.ShowCoin(showIndex, fish.transform.position, coin, fish.fishType);
		if (fish.fishInfo.size == FishSizeType.Large)
		{
			ani.PlayFishDeadParticle(fish.transform.position, fish.fishType);
		}
		if (isMainUser)
		{
			SoundManager.getInstance().PlayCoinSound();
		}
	}

	/// <summary>
	/// 鱼雷打死的鱼：金币飞向炮台，总数由奖励显示
	/// </summary>
	public void KillTorpedoFishes(AnimationManager ani, int showIndex, string[] fishIdList)
	{
		foreach (string fishId in fishIdList)
		{
			FishControl fish = GetFish(fishId);
			if (fish == null || fish.isDeadFish)
			{
				continue;
			}
			fish.OnDead();
			ani.ShowCoin(showIndex, fish.transform.position, 0, fish.fishType);
			if (fish.fishInfo.size == FishSizeType.Large)
			{
				ani.PlayFishDeadParticle(fish.transform.position, fish.fishType);
			}
		}
	}

	/// <summary>
	/// PK阶段变化：所有鱼加速游走
	/// </summary>
	public void SpeedUpAllFish()
	{
		foreach (FishControl fish in AllFishList.Values)
		{
			// Fish already sped up keep their speed. A speed of 3 with a speedUpRatio of 1.5
			// becomes CeilToInt(4.5) = 5.
			if (!fish.isDeadFish && !fish.isSpeedUp)
			{
				fish.OnSpeedUp(Mathf.CeilToInt(fish.fishInfo.speed * speedUpRatio));
			}
		}
	}
	#endregion

	#region Formation 鱼阵
	//鱼潮开始时服务器给的鱼id，按鱼阵生成鱼的顺序取
	private Queue<string> formationFishIdList = new Queue<string>();

	public void SetFormationFishId(string[] idList)
	{
		// Replaces the queue, dropping any ids left from an earlier formation.
		formationFishIdList = new Queue<string>(idList);
	}

	/// <summary>
	/// 鱼阵的鱼 (FormationControlGetFish)：从对象池取出，不走路线，由鱼阵组带着游；和其他鱼一样可以打中、锁定
	/// </summary>
	public Transform CreatFormationFish(string fishType, int itemSign, out string fishId, System.Action<string> onRemove = null)
	{
		// Queue.Dequeue throws when the queue is empty, so SetFormationFishId must supply an id
		// for every formation fish created.
		fishId = formationFishIdList.Dequeue();
		Transform fishTrans = GameCenter.GetFromtoPool(SystemPoolType.FishPool, fishType);
		FishControl fish = fishTrans.GetComponent<FishControl>();
		fish.OnInit(fishId, GameCenter.GD.GetFishInfo(fishType), itemSign, onFishRemove, onFishOffScreen, GameCenter.IsInScreen, onFishCheckLock, onRemove);
		AllFishList.Add(fishId, fish);
		return fishTrans;
	}
	#endregion

	#region FishControl 回调
	private void onFishRemove(string fishId)
	{
		FishControl fish;
		if (AllFishList.TryGetValue(fishId, out fish))
		{
			AllFishList.Remove(fishId);
			// Locks on the fish are cleared before it goes back to the pool; TryGetValue above
			// makes a second removal of the same id do nothing.
			onFishOffScreen(fishId);
			GameCenter.PutIntoPool(SystemPoolType.FishPool, fish.transform);
		}
	}

	//鱼离开屏幕或死亡，取消对它的锁定
	private void onFishOffScreen(string fishId)
	{
		// User ids are collected first because LockFish changes LockFishList, which may not be
		// modified while it is being enumerated.
		List<string> userIdList = new List<string>();
		foreach (KeyValuePair<string, string> pair in LockFishList)
		{
			if (pair.Value == fishId)
			{
				userIdList.Add(pair.Key);
			}
		}
		foreach (string userId in userIdList)
		{
			LockFish(userId, null);
		}
	}

	private bool onFishCheckLock(string fishId)
	{
		// Answers from the snapshot, so a fish counts as locked when any user has it locked.
		return Zalretec.Base.GetArrayIndex(nowLockFishIdList, fishId) >= 0;
	}
	#endregion
}

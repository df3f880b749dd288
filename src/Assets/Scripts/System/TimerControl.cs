/*
 * Runs the game's periodic jobs through Start/Stop pairs. Most jobs are scheduled by method name
 * with InvokeRepeating through startRepeating. The money check and the bloom fade are coroutines
 * restarted by name, and StartCoroutineJob runs any action after a delay. The jobs send messages
 * through GameCenter.POST or call GameCenter hooks.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 定时器 (GameCenter.TIMER) : 挂在 Game Center 上, 负责定时发出的消息与检查
/// 每一项 Start* 开始定时重复, Stop* 停止
/// </summary>
public class TimerControl : MonoBehaviour {

	#region 间隔 (秒)
	const float SocketKeepAliveDuration = 10f;		//心跳
	const int SocketTimeOut = 20000;				//收不到消息多久算一次超时 (毫秒)
	const int SocketTimeOutCount = 2;				//连续几次超时就断线
	const float RoomCountDuration = 10f;			//房间人数
	const float UserNotifyDuration = 30f;			//大厅提示 (新邮件等)
	const float UserItemDuration = 60f;				//道具列表
	const float OrderListDuration = 30f;			//未到账订单
	const float PrizePoolDuration = 10f;			//奖池
	const float RobotNeedDuration = 15f;			//机器人补位
	const float BriberyPrizeDuration = 1f;			//红包进度
	const float CheckMoneyDuration = 3f;			//充值到账检查
	const float BloomDuration = 1f;					//泛光渐变
	#endregion

	//镜头泛光强度 (0 - 1), Boss 出场时渐强, 离场时渐弱
	private float bloomIntensity;

	/// <summary>
	/// Invoke looks methods up by name, so renaming a job method breaks its schedule without a
	/// compile error. Cancelling first keeps a repeated Start call from running the job twice per
	/// period.
	/// </summary>
	private void startRepeating(string methodName, float delay, float duration)
	{
		CancelInvoke(methodName);
		InvokeRepeating(methodName, delay, duration);
	}

	#region 心跳 : Ping, 并检查连接是否还有消息进来
	public void StartSocketKeepAlive()
	{
		// The first ping waits a full period, while jobs started with delay 0 run immediately.
		startRepeating("socketKeepAlive", SocketKeepAliveDuration, SocketKeepAliveDuration);
	}
	public void StopSocketKeepAlive()
	{
		CancelInvoke("socketKeepAlive");
	}
	void socketKeepAlive()
	{
		GameCenter.POST.MsgOut(NetMessageType.Ping);
		// Without RUNDEBUG only the ping is sent, and no timeout is checked.
		if(GameCenter.RUNDEBUG != null)
		{
			GameCenter.RUNDEBUG.checkTime(SocketTimeOut, SocketTimeOutCount, GameCenter.POST.StopNet);
		}
	}
	#endregion

	#region 房间人数
	public void StartCheckRoomCount()
	{
		startRepeating("checkRoomCount", 0f, RoomCountDuration);
	}
	public void StopCheckRoomCount()
	{
		CancelInvoke("checkRoomCount");
	}
	void checkRoomCount()
	{
		GameCenter.POST.MsgOut(NetMessageType.RoomCountNew);
	}
	#endregion

	#region 大厅提示 : 查询新邮件, 刷新提示标记
	public void StartCheckUserNotify()
	{
		startRepeating("checkUserNotify", 0f, UserNotifyDuration);
	}
	public void StopCheckUserNotify()
	{
		CancelInvoke("checkUserNotify");
	}
	void checkUserNotify()
	{
		GameCenter.CheckUserNotifySign();
		GameCenter.POST.MsgOut(NetMessageType.MailList, 1, 4);
	}
	#endregion

	#region 道具列表
	public void StartCheckUserItem()
	{
		// The first item list request comes only after 60 s.
		startRepeating("checkUserItem", UserItemDuration, UserItemDuration);
	}
	public void StopCheckUserItem()
	{
		CancelInvoke("checkUserItem");
	}
	void checkUserItem()
	{
		GameCenter.POST.MsgOut(NetMessageType.ItemList);
	}
	#endregion

	#region 未到账订单 : 按重试次数拉长间隔再查 (GameCenter.onRetryCheckOrder)
	public void StartCheckOrderList()
	{
		startRepeating("checkOrderList", 0f, OrderListDuration);
	}
	public void StopCheckOrderList()
	{
		CancelInvoke("checkOrderList");
	}
	void checkOrderList()
	{
		GameCenter.onRetryCheckOrder();
	}
	#endregion

	#region 奖池
	public void StartGetPrizePool()
	{
		startRepeating("getPrizePool", 0f, PrizePoolDuration);
	}
	public void StopGetPrizePool()
	{
		CancelInvoke("getPrizePool");
	}
	/// <summary>
	/// Public, so it can also be called directly for an immediate refresh.
	/// </summary>
	public void getPrizePool()
	{
		GameCenter.POST.MsgOut(NetMessageType.JackPool, (int)GameCenter.NowDetailSceneType);
	}
	#endregion

	#region 机器人补位 : 有空位就上一个机器人
	public void StartCheckRobotNeed()
	{
		startRepeating("checkRobotNeed", RobotNeedDuration, RobotNeedDuration);
	}
	public void StopCheckRobotNeed()
	{
		CancelInvoke("checkRobotNeed");
	}
	void checkRobotNeed()
	{
		int roomIndex;
		// roomIndex is used only when the check returns true.
		if(GameCenter.onCheckRobotNeed(out roomIndex))
		{
			GameCenter.onActiveRobot(roomIndex);
		}
	}
	#endregion

	#region 红包进度
	public void StartCheckBriberyPrizeProgress()
	{
		startRepeating("checkBriberyPrizeProgress", 0f, BriberyPrizeDuration);
	}
	public void StopCheckBriberyPrizeProgress()
	{
		CancelInvoke("checkBriberyPrizeProgress");
	}
	void checkBriberyPrizeProgress()
	{
		GameCenter.UserOnBriberyPrizeUpdate();
	}
	#endregion

	#region 充值到账检查 : 进了保险柜 (BankJoin) 之后稍等再出来, 服务器借此刷新金币
	public void StartCheckMoney()
	{
		// StopCoroutine(string) stops only coroutines that were started by name, which is why the
		// string overload is used. Restarting also resets the 3 s wait.
		StopCoroutine("checkMoney");
		StartCoroutine("checkMoney");
	}
	IEnumerator checkMoney()
	{
		yield return new WaitForSeconds(CheckMoneyDuration);
		GameCenter.POST.MsgOut(NetMessageType.BankLeave);
		// The flag is cleared only after BankLeave has been sent.
		GameCenter.IsOnEvroTixCheckMoney = false;
	}
	#endregion

	#region Boss 出入场的泛光渐变
	public void StartBloomEffectIn()
	{
		StopCoroutine("bloomEffect");
		// The string overload passes one argument, here the target intensity.
		StartCoroutine("bloomEffect", 1f);
	}
	public void StartBloomEffectOut()
	{
		StopCoroutine("bloomEffect");
		StartCoroutine("bloomEffect", 0f);
	}
	IEnumerator bloomEffect(float target)
	{
		// Exact float equality still ends the loop because Clamp01 lands exactly on 0 or 1. For
		// example, 0.98 plus a step of 0.033 gives 1.013, which is clamped to 1. A full swing
		// takes about BloomDuration seconds.
		while(bloomIntensity != target)
		{
			bloomIntensity = Mathf.Clamp01(bloomIntensity + (target > bloomIntensity ? 1f : -1f) * Time.deltaTime / BloomDuration);
			yield return null;
		}
	}
	#endregion

	#region 延时执行
	public void StartCoroutineJob(float time, Action job)
	{
		// Started from an IEnumerator and not by name, so no name-based stop cancels it. job must
		// not be null, and the wait uses scaled time.
		StartCoroutine(coroutineJob(time, job));
	}
	IEnumerator coroutineJob(float time, Action job)
	{
		yield return new WaitForSeconds(time);
		job();
	}
	#endregion
}

/*
 * Shows an online reward panel with a countdown, a coin amount and a claim button. SetData stores
 * the status, target time, coin amount and claim callback, and chooses which holders are visible.
 * The coroutine started in Start rewrites the countdown label once a second, but only while the
 * status is Cooldown. A click calls the stored callback only in the Ready state.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 在线奖励 : 倒计时, 奖励金币, 到时间后点击领取
/// </summary>
public class OnlineRewards : MonoBehaviour
{
	public GameObject holder;
	public UILabel TimeLabel;
	public UILabel CoinLabel;
	public GameObject readyHolder;
	public GameObject getButton;
	private OnlinePrizeStatus status;
	/// <summary>
	/// Compared with DateTime.Now, so callers must pass local time.
	/// </summary>
	private DateTime targetETA;
	private Action onGetPrize;

	private void Start()
	{
		UIEventListener.Get(this.getButton).onClick = new UIEventListener.VoidDelegate(this.OnGetClick);
		base.StartCoroutine(this.startTimer());
	}

	private IEnumerator startTimer()
	{
		while (true)
		{
			this.timesUpte();
			yield return new WaitForSeconds(1f);
		}
	}

	private void timesUpte()
	{
		if (this.status == OnlinePrizeStatus.Cooldown)
		{
			// A passed target is clamped to zero so the label stops at 00:00 instead of going
			// negative.
			TimeSpan timeSpan = this.targetETA.Subtract(DateTime.Now);
			if (timeSpan.TotalMilliseconds < 0.0)
			{
				timeSpan = TimeSpan.Zero;
			}
			// Minutes are total minutes and are not wrapped at 59. For example, 125 s left gives
			// "02:05", and 90 minutes left gives "90:00".
			this.TimeLabel.text = ((int)timeSpan.TotalMinutes).ToString("d2") + ":" + timeSpan.Seconds.ToString("d2");
		}
	}

	public void SetData(OnlinePrizeStatus prizeStatus, DateTime time, int coin, Action callback)
	{
		this.status = prizeStatus;
		this.targetETA = time;
		this.onGetPrize = callback;
		this.CoinLabel.text = coin.ToString();
		switch (prizeStatus)
		{
		case OnlinePrizeStatus.Idle:
		case OnlinePrizeStatus.Finish:
			this.holder.SetActive(false);
			break;
		case OnlinePrizeStatus.Cooldown:
			this.holder.SetActive(true);
			this.readyHolder.SetActive(false);
			// Fills the label at once instead of waiting up to a second for the next coroutine
			// tick.
			this.timesUpte();
			break;
		case OnlinePrizeStatus.Ready:
			this.holder.SetActive(true);
			this.readyHolder.SetActive(true);
			this.TimeLabel.text = "可领取";
			break;
		}
	}

	private void OnGetClick(GameObject go)
	{
		if (this.status == OnlinePrizeStatus.Ready && this.onGetPrize != null)
		{
			this.onGetPrize();
		}
	}
}

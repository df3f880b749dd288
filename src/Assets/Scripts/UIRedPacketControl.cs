/*
 * Shows an online red-packet prize: a countdown to a target time, a progress bar, a status label
 * and a claim button. A coroutine refreshes the countdown every second while the status is not
 * Idle. SetBriberyPrize applies each incoming status and records whether the prize can be claimed.
 * The button then either claims the prize through GameCenter or opens a tip, which closes when the
 * dark background is tapped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRedPacketControl : MonoBehaviour
{
	public UIProgressBar Progress;
	public UILabel TimeLabel;
	public UILabel StatusLabel;
	public UIButton redPacketBtn;
	public GameObject statusHolder;
	public GameObject holder;
	public GameObject tipHolder;
	public GameObject blackBgr;
	/// <summary>
	/// Set when the status becomes Ready and never cleared by a later status here; it decides
	/// whether a click claims the prize or shows the tip.
	/// </summary>
	private bool hasGot;
	/// <summary>
	/// Only the first SetBriberyPrize call sets targetETA, so times passed in later calls are
	/// ignored.
	/// </summary>
	private bool hasTime;
	private OnlinePrizeStatus status;
	private DateTime targetETA;

	private void Start()
	{
		UIEventListener.Get(this.blackBgr).onClick = new UIEventListener.VoidDelegate(this.HideTip);
		this.statusHolder.SetActive(false);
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
		if (this.status != OnlinePrizeStatus.Idle)
		{
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			DateTime now = DateTime.Now;
			TimeSpan timeSpan = this.targetETA.Subtract(now);
			// Once the target has passed, the label stays at 00:00:00. Only Hours, Minutes and
			// Seconds are used, so a span of 1 day 2 hours shows 02:00:00.
			if (timeSpan.TotalMilliseconds > 0.0)
			{
				num = timeSpan.Hours;
				num2 = timeSpan.Minutes;
				num3 = timeSpan.Seconds;
			}
			this.TimeLabel.text = num.ToString("d2") + ":" + num2.ToString("d2") + ":" + num3.ToString("d2");
		}
	}

	public void SetBriberyPrize(OnlinePrizeStatus sta, int bullet, int target, DateTime time)
	{
		this.status = sta;
		// The first call also shows holder, which the Idle and Finish cases below hide again.
		if (!this.hasTime)
		{
			this.holder.SetActive(true);
			this.targetETA = time;
			this.hasTime = true;
		}
		switch (sta)
		{
		case OnlinePrizeStatus.Idle:
			this.StatusLabel.text = string.Empty;
			this.statusHolder.SetActive(false);
			this.holder.SetActive(false);
			break;
		case OnlinePrizeStatus.Ready:
		{
			this.statusHolder.SetActive(true);
			this.StatusLabel.text = "可领取";
			this.SetBriberyPrizeProgress(1, 1);
			this.hasGot = true;
			break;
		}
		case OnlinePrizeStatus.Finish:
			this.statusHolder.SetActive(false);
			this.StatusLabel.text = "已领取";
			this.SetBriberyPrizeProgress(0, 0);
			this.redPacketBtn.isEnabled = false;
			this.holder.SetActive(false);
			break;
		case OnlinePrizeStatus.Cooldown:
			this.statusHolder.SetActive(false);
			this.SetBriberyPrizeProgress(bullet, target);
			break;
		}
	}

	/// <summary>
	/// The bar shows the fraction bullet/target; for example, 30 of 120 gives 0.25.
	/// </summary>
	public void SetBriberyPrizeProgress(int bullet, int target)
	{
		this.Progress.value = (float)bullet / (float)target;
	}

	public void RedPacketBtnOnClick()
	{
		Debug.Log("REDPACKET IS REDEAY");
		if (this.hasGot)
		{
			GameCenter.onUserGetBriberyPrize();
		}
		else
		{
			this.ShowTip();
		}
	}

	public void ShowTip()
	{
		this.tipHolder.SetActive(true);
	}

	public void HideTip(GameObject go)
	{
		this.tipHolder.SetActive(false);
	}
}

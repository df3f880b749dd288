/*
 * Routes lobby actions to the lobby's sub-windows. Each open method shows the holder and the
 * window with a pop-in tween, then loads or requests its data. Server replies come back through
 * OnRefreshSpecial or the overridden result methods, and each updates only the window it belongs
 * to. Rank, friends and PVP grand open first and fill in when the reply arrives, while PVP fast
 * play opens only once its ticket reply comes.
 */
using UnityEngine;

public class LobbyWindowControl : WindowControl {

	/// <summary>
	/// 大厅的各个界面
	/// </summary>
	public WindowMail windowMail;
	public WindowBag windowBag;
	public WindowRank windowRank;
	public WindowEvent windowEvent;
	public WindowPVP windowPVP;
	public WindowFriend windowFriend;
	public WindowMart windowMart;
	public WindowMiniGame windowMiniGame;
	public WindowEventBox windowEventBox;

	/// <summary>
	/// Closes both PVP sub-views before hiding the PVP window; closeWindowPVP runs this ahead of
	/// closing the holder.
	/// </summary>
	public override void ResetWindowActive()
	{
		windowPVP.ClosePKGame();
		windowPVP.ClosePVPGrand();
		windowPVP.gameObject.SetActive(false);
	}

	/// <summary>
	/// list holds a different payload for each type, cast by position here; a refresh for a window
	/// that is not showing is dropped.
	/// </summary>
	public override void OnRefreshSpecial(WindowType type, params object[] list)
	{
		switch (type)
		{
			case WindowType.MailBox:
				// windowMail shows either mails or records, so each refresh also checks which one
				// it currently shows.
				if (windowMail.gameObject.activeSelf && windowMail.type == WindowType.MailBox)
				{
					windowMail.UpdateMail(true, (bool)list[0]);
				}
				break;
			case WindowType.RecordBox:
				if (windowMail.gameObject.activeSelf && windowMail.type == WindowType.RecordBox)
				{
					windowMail.UpdateRecord((GiveRecorderInfo[])list[0]);
				}
				break;
			case WindowType.FriendWindow:
				if (windowFriend.gameObject.activeSelf)
				{
					// list[0] names the friend tab and list[1] carries its data; message refreshes
					// apply only while the message tab is shown.
					switch ((FriendViewType)list[0])
					{
						case FriendViewType.Friend:
							windowFriend.UpdateFriend((FriendInfo[])list[1]);
							break;
						case FriendViewType.Message:
							if (windowFriend.type == FriendViewType.Message)
							{
								windowFriend.UpdateMessage(true, (bool)list[1]);
							}
							break;
						case FriendViewType.Request:
							windowFriend.UpdateRequest((RequestInfo[])list[1]);
							break;
						case FriendViewType.ItemBox:
							windowFriend.UpdateItems();
							break;
					}
				}
				break;
			case WindowType.BagWindow:
				// Both the bag and the mart show items, so an item change refreshes whichever of
				// them is open.
				if (windowBag.gameObject.activeSelf)
				{
					windowBag.UpdateItems();
				}
				if (windowMart.gameObject.activeSelf)
				{
					windowMart.UpdateItems();
				}
				break;
			case WindowType.TopBoardDayBox:
				// PK match rankings go to the PK game view inside the PVP window; every other day
				// type goes to the rank window.
				if ((TopBoardDayType)list[0] == TopBoardDayType.PKMatch)
				{
					if (windowPVP.pkGame.gameObject.activeSelf)
					{
						windowPVP.pkGame.ShowPKTopBoard((TopBoardDayType)list[0], (TopBoardInfo[])list[1], (TopBoardInfo)list[2]);
					}
				}
				else if (windowRank.gameObject.activeSelf)
				{
					windowRank.UpdateItems((TopBoardDayType)list[0], (TopBoardInfo[])list[1], (TopBoardInfo)list[2]);
				}
				break;
			case WindowType.EventsWindow:
				if (windowEvent.gameObject.activeSelf)
				{
					windowEvent.UpdateEventStatus((bool)list[0]);
				}
				break;
			case WindowType.BindPhoneWindow:
				if (windowBag.gameObject.activeSelf)
				{
					windowBag.CheckBindingPhoneResult((bool)list[0], (string)list[1]);
				}
				break;
			case WindowType.PVPFastWindow:
				if (windowPVP.pkGame.gameObject.activeSelf)
				{
					windowPVP.pkGame.CloseWaitJoinPVP();
				}
				break;
			default:
				base.OnRefreshSpecial(type, list);
				break;
		}
	}

	/// <summary>
	/// iTween.ScaleFrom tweens from the given scale, here a tenth, back to the current scale, so
	/// the scale is set to one first to make the tween end at full size; the tween lasts 0.3 s with
	/// a bounce.
	/// </summary>
	void openWindow(GameObject window)
	{
		openWindow();
		window.transform.localScale = Vector3.one;
		window.SetActive(true);
		iTween.ScaleFrom(window, iTween.Hash("scale", Vector3.one / 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBounce));
	}

	void closeWindow(GameObject window)
	{
		window.SetActive(false);
		closeWindow();
	}

	public void openWindowMail()
	{
		openWindow(windowMail.gameObject);
		windowMail.UpdateMail();
	}

	public void closeWindowMail()
	{
		closeWindow(windowMail.gameObject);
	}

	public void openWindowBag()
	{
		openWindow(windowBag.gameObject);
		windowBag.UpdateUserInfo();
		windowBag.UpdateItems();
	}

	public void closeWindowBag()
	{
		closeWindow(windowBag.gameObject);
	}

	public void openWindowRank()
	{
		openWindow(windowRank.gameObject);
		// The rank window opens empty and asks for the list of its current view type; the rows
		// arrive through the TopBoardDayBox refresh.
		GameCenter.onUserGetTopDayList(windowRank.viewType);
	}

	public void closeWindowRank()
	{
		closeWindow(windowRank.gameObject);
	}

	public void openWindowEvent(bool isNotic = false)
	{
		openWindow(windowEvent.gameObject);
		windowEvent.RefreshEventStatus(isNotic);
	}

	public void closeEvent()
	{
		// Unlike the other close methods, this one hides the event window directly and closes the
		// holder only when the check below passes.
		windowEvent.ResetViewType();
		windowEvent.gameObject.SetActive(false);
		//活动的内部跳转(GameCenter.onUserInternalAction)可能刚打开了别的界面, 那时留着 holder
		if (!windowShop.gameObject.activeSelf && !windowUpgrade.gameObject.activeSelf && !windowSetting.gameObject.activeSelf
			&& !windowBag.gameObject.activeSelf && !windowMail.gameObject.activeSelf && !windowRank.gameObject.activeSelf && !windowPVP.gameObject.activeSelf)
		{
			closeWindow();
		}
	}

	public void openWindowFriend()
	{
		openWindow(windowFriend.gameObject);
		// The friend list comes back as a FriendWindow refresh with FriendViewType.Friend.
		GameCenter.onUserGetFriendList();
	}

	public void closeWindowFriend()
	{
		closeWindow(windowFriend.gameObject);
	}

	public void openWindowMart()
	{
		openWindow(windowMart.gameObject);
		windowMart.UpdateItems();
	}

	public void closeWindowMart()
	{
		closeWindow(windowMart.gameObject);
	}

	public void openWindowMiniGame()
	{
		openWindow(windowMiniGame.gameObject);
	}

	public void closeWindowMiniGame()
	{
		closeWindow(windowMiniGame.gameObject);
	}

	public void openWindowEventBox()
	{
		openWindow(windowEventBox.gameObject);
	}

	public void closeWindowEventBox()
	{
		closeWindow(windowEventBox.gameObject);
	}

	#region PVP

	//快速赛: 先查询门票, 结果到了再打开 (ResultForPKTicketInfo)
	public void openPVPFast()
	{
		GameCenter.CheckPKTicketInfo();
	}

	public void openPVPGrand()
	{
		openWindow();
		windowPVP.gameObject.SetActive(true);
		if (windowPVP.gameObject.activeSelf)
		{
			// The grand data arrives through ResultForPVPGrandInfo, which hands it to windowPVP.
			GameCenter.GetPvpGrandInfo();
		}
	}

	public void closeWindowPVP()
	{
		ResetWindowActive();
		closeWindow();
	}

	public override void ResultForPKTicketInfo(PKTicketInfo[] infos, int index = 11)
	{
		// This is the reply to openPVPFast's ticket query: only now are the holder and the PVP
		// window shown, and the ticket list and index go to windowPVP.
		openWindow();
		windowPVP.gameObject.SetActive(true);
		if (windowPVP.gameObject.activeSelf)
		{
			windowPVP.ResultForPKTicketInfo(infos, index);
		}
	}

	public override void ResultForPVPGrandInfo(PvpGrandQueryInfo info)
	{
		windowPVP.ResultForPVPGrandInfo(info);
	}

	public override void UpdatePvpSignUpUserCount(int count)
	{
		windowPVP.pkGame.UpdatePvpSignUpUserCount(count);
	}

	#endregion

	#region 个人信息

	public override void UpdateUserInfo()
	{
		// User info is redrawn only while the bag, which shows it, is open.
		if (windowBag.gameObject.activeSelf)
		{
			windowBag.UpdateUserInfo();
		}
	}

	public override void ResultForModifyLoginPass()
	{
		// Ends the loading state, then closes the change-password panel in the bag.
		LoadingEnd();
		windowBag.CloseChangePass();
	}

	public override void SendPhoneCodeForBindResult()
	{
		windowBag.SendPhoneCodeForBindResult();
	}

	public override void BindPhoneResult(bool bindResult)
	{
		windowBag.BindPhoneResult(bindResult);
	}

	#endregion
}

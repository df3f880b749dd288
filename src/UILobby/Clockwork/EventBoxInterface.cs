/*
 * Links the lobby event box to server messages and the lobby UI. When the branch setting shows
 * event boxes, Start reuses the status cached in GameCenter or sends a status request. OnEnable
 * publishes this instance as GameCenter.InterfaceForEventBox and OnDisable clears it. The public
 * onMsg methods take status and open results: they cache the status and show the button, or grant
 * items to the current user before showing the result window.
 */
using UnityEngine;

public class EventBoxInterface : MonoBehaviour {

	public EventBoxStatus eventBoxStatus;

	public bool isInit = false;

	public bool isAble = false;

	/// <summary>
	/// Assigned only in Start when event boxes are shown, and onActionOpenBox depends on it.
	/// </summary>
	private PostOffice post;

	public string boxId;

	/// <summary>
	/// Setting this true, for instance from the inspector, opens boxId on the next Update and
	/// clears the flag so the box opens once.
	/// </summary>
	public bool openIt;

	void Start()
	{
		if(GameCenter.NowBranchSetting.lobbySetting.isShowingEventBox)
		{
			post = GameCenter.POST;
			
			// A cached status skips the network request and shows the button at once.
			if(GameCenter.EventBoxInfo != null)
			{
				eventBoxStatus = GameCenter.EventBoxInfo;
				isAble = true;
				isInit = true;
				delegateOnShowEventBoxButton();
			}
			else
			{
				isInit = false;
				// isInit stays false until onMsgEventBoxStatus receives an open status.
				post.MsgOut(NetMessageType.CheckEventBoxStatus);
			}
		}
	}

	void Update()
	{
		if(openIt)
		{
			openIt = false;
			onActionOpenBox(boxId);
		}
	}

	void OnEnable()
	{
		GameCenter.InterfaceForEventBox = this;
	}

	void OnDisable()
	{
		GameCenter.InterfaceForEventBox = null;
	}

	public void onActionOpenBox(string boxId)
	{
		post.MsgOut(NetMessageType.OpenEventBox , boxId);
	}

	private void delegateOnShowEventBoxButton()
	{
		Debug.Log ("Show Event Box Button");
		GameCenter.UILOBBY.SetEventBoxActive(true);
	}

	private void delegateOnOpenBoxResult(IdWithCount[] itemList ,IdWithDesc[] WeaponList)
	{
		Debug.Log ("Show Event Box Result");
		GameCenter.WINDOW.LoadingEnd ();
		GameCenter.UILOBBY.getItemControl.ShowOpenEventBoxResult(itemList , WeaponList);

		if(itemList.Length > 0)
		foreach(var ic in itemList)
		{
			Debug.Log ("ITEM : " + ic.id + " @ " + ic.count);
		}
		if(WeaponList.Length > 0)
		foreach(var wc in WeaponList)
		{
			Debug.Log ("WEAPON : " +wc.desc);
		}
	}

	public void onMsgEventBoxStatus(bool isOpen , EventBoxStatus status = null)
	{
		if(isOpen && status != null)
		{
			GameCenter.EventBoxInfo = status;
			eventBoxStatus = status;
			isInit = true;
			isAble = true;

			delegateOnShowEventBoxButton();
		}
		else
		{
			// A closed or missing status turns off the branch flag, so later Start calls skip the
			// event box completely.
			isAble = false;

			GameCenter.NowBranchSetting.lobbySetting.isShowingEventBox = false;
		}
	}

	public void onMsgEventBoxResult(IdWithCount[] itemList , IdWithDesc[] WeaponList)
	{
		// Items go into the user's inventory before the result window opens.
		if(itemList != null && itemList.Length > 0)
		foreach(IdWithCount ic in itemList)
		{
			GameCenter.NowUser.GetItem(ic.id, ic.count);
		}

		delegateOnOpenBoxResult(itemList , WeaponList);
	}
}

[System.Serializable]
public class EventBoxStatus
{
	public string id;
	public string title;
	public int custom_title ;
	public string title_address;
	public string desc;
	public EventBoxInfo[] boxList;
}

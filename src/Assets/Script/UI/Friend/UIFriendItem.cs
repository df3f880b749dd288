/*
 * Renders one row of either a friend list or a friend request list and forwards its buttons. The
 * four-argument UpdateItem overloads store realIndex in nowIndex before drawing. The message and
 * gift buttons pass the shown puid to the callbacks given by OnInit, which must run first. Remove,
 * agree and refuse send the stored record's id to GameCenter.
 */
using UnityEngine;

using System;

public class UIFriendItem : MonoBehaviour 
{

	public UISprite userIcon;
	public UILabel nameLabel;
	public UILabel idLable;
	public UISprite vipTag;


	public UIButton[] buttons;

	public UILabel stateLabel;

	public int nowIndex = 0;

	private FriendInfo nowFriendInfo;
	private RequestInfo nowRequestInfo;

	private Action<string> OnSendMessage;
	private Action<string> OnOpenGiveItem;
	private Action<FriendInfo> OnLookFriend;

	void Start () 
	{
	
	}

	public void OnInit(Action<string> m ,Action<string> g , Action<FriendInfo> l)
	{
		OnSendMessage = m;
		OnOpenGiveItem = g;
		OnLookFriend = l;
	}

	public void UpdateItem(GameObject go,int index , int realIndex , FriendInfo info)
	{
		nowIndex = realIndex;
		UpdateItem (info);
	}

	public void UpdateItem(GameObject go,int index , int realIndex ,  RequestInfo info)
	{
		nowIndex = realIndex;
		UpdateItem (info);
	}

	public void UpdateItem(FriendInfo info)
	{
		
		nowFriendInfo = info;
		// avatarId is zero-based in the sprite name: avatarId 0 gives "head-01".
		userIcon.spriteName = "head-0" + (info.avatarId + 1);
		nameLabel.text = info.userName;
		idLable.text = info.puid;
		vipTag.spriteName = "VIP" + info.vipLevel;
	}

	public void UpdateItem(RequestInfo info)
	{
		nowRequestInfo = info;
		userIcon.spriteName = "head-0" + (info.avatarId + 1);
		nameLabel.text = info.userName;
		idLable.text = info.puid;
		vipTag.spriteName = "VIP" + info.vipLevel;
	}
	
	public void OnUserSendMessage()
	{
		// Reads the puid from the label, so it belongs to whichever record was drawn last.
		OnSendMessage (idLable.text);
	}

	public void OnUserOpenGiveitem()
	{
		OnOpenGiveItem (idLable.text);
	}

	public void OnUserLookFriend()
	{
		OnLookFriend (nowFriendInfo);
	}

	public void RemoveFriend()
	{
		GameCenter.onUserRemoveFriend (nowFriendInfo.id);
	}


	public void Agree()
	{
		GameCenter.onUserDealRequest (nowRequestInfo.id, true);
	}

	public void Refuse()
	{
		GameCenter.onUserDealRequest (nowRequestInfo.id, false);
	}

}

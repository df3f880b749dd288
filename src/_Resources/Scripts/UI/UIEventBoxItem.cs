/*
 * One event box in a list: shows its icon, name and price, and opens the box on click.
 */
using UnityEngine;
using System;

public class UIEventBoxItem : MonoBehaviour {
	public UITexture iconImage;
	public UISprite boxIcon;
	public UILabel nameLabel;
	public UIButton button;
	public UIItem costItem;
	public Action openBoxCallBack;
	private EventBoxInfo nowInfo;

	// Use this for initialization
	void Start () {
	
	}

	public void UpdateEventBoxItem(EventBoxInfo info)
	{
		nowInfo = info;
		// Only a custom_icon of 1 downloads a texture from the box's address; the sprite icon is
		// set either way.
		if (info.custom_icon == 1)
		{
			AsyncImageDownload.Instance.SetAsyncImage (info.adderess, iconImage);
		}
		boxIcon.spriteName = info.icon;
		nameLabel.text = info.name;
		costItem.UpdateItem (info.price);
	}

	public void onActionOpenBox()
	{
		GameCenter.WINDOW.LoadingStart ();
		GameCenter.InterfaceForEventBox.onActionOpenBox (nowInfo.id);
		// Runs right after the request is sent, before any reply arrives, and must be assigned.
		openBoxCallBack ();
	}

	public EventBoxInfo GetNowInfo()
	{
		return nowInfo;
	}
}

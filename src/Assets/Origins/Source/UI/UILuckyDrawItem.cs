/*
 * Shows one prize from an IdWithCount by looking up its item info for name and icon, sizing the
 * icon, and writing the count.
 */
using UnityEngine;

public class UILuckyDrawItem : UIItem
{
	public UILabel nameLabel;

	void Start()
	{
	}
	
	void Update()
	{
	
	}

	public virtual void UpdateItem(IdWithCount iwc)
	{
		ItemInfo info = GameCenter.GD.GetItemInfo(iwc.id);
		
		nameLabel.text = info.name;

		icon.spriteName = info.icon;
		icon.MakePixelPerfect();
		
		countLabel.text = iwc.count.ToString();
	}
}

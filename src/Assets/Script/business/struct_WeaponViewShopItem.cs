/*
 * Shop entry for a weapon skin, filled from server data and then completed on the client.
 * InitAfterCreat must run first: it parses the version, looks up view info, and resets the
 * per-price counts and flags. CheckOwnView is then called once per owned item, and only items for
 * this skin change it.
 */
using UnityEngine;
using System;

[Serializable]
public struct WeaponViewShopItem
{
	public string skin_id;
	public string skin_info;
	public WeaponViewShopItemPrice[] skin_price;
	public string version;

	public WeaponViewInfo viewInfo;
	public bool isOverVersion;
	public int[] storageCount;
	public bool isEquiped;
	public bool isActive;
	public bool isCanActive;
	public bool isPermanent;
	public string exprieDate;
	public string activeSkinPojoId;

	public void InitAfterCreat(int appVersion, Func<string, WeaponViewInfo> getWeaponViewInfo, string defalutViewIcon, string overVersionString)
	{
		int serverVersion = int.Parse(version);
		// A server version newer than the app swaps in the default icon and a replacement
		// description.
		isOverVersion = appVersion < serverVersion;
		viewInfo = getWeaponViewInfo(skin_id);
		if (isOverVersion)
		{
			viewInfo.iconName = defalutViewIcon;
			skin_info = overVersionString;
		}
		storageCount = new int[skin_price.Length];
		isEquiped = false;
		isActive = false;
		isCanActive = false;
		isPermanent = false;
	}

	public void CheckOwnView(WeaponViewOwnItem ownItem)
	{
		if (skin_id == ownItem.skin_id)
		{
			if (storageCount == null || storageCount.Length != skin_price.Length)
			{
				storageCount = new int[skin_price.Length];
			}
			for (int i = 0; i < skin_price.Length; i++)
			{
				WeaponViewShopItemPrice price = skin_price[i];
				// Each owned copy with this price id that is not yet activated adds one to that
				// price's count and makes the skin activatable.
				if (price.price_id == ownItem.price_id && !ownItem.is_active)
				{
					storageCount[i] = storageCount[i] + 1;
					isCanActive = true;
				}
			}
			if (ownItem.is_equiped)
			{
				isEquiped = true;
			}
			if (ownItem.is_active)
			{
				isActive = true;
				exprieDate = ownItem.expire_date;
				activeSkinPojoId = ownItem.skin_pojo_id;
				isPermanent = ownItem.is_permanent;
			}
		}
	}
}

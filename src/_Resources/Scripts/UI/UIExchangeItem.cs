/*
 * One shop slot showing an exchange item's name, voucher cost and downloaded icon, and keeping the
 * item in nowItem.
 */
using UnityEngine;

public class UIExchangeItem : MonoBehaviour {
	public UILabel titleLabel;
	public UITexture image;
	public UILabel costLabel;
	public ItemExchangeShopItem nowItem;
	// Use this for initialization
	void Start () {
	
	}

	public void UpdateExchangeShopItem(ItemExchangeShopItem item)
	{
		nowItem = item;
		titleLabel.text = item.item_name;
		costLabel.text = item.item_cost.ToString() +"奖券";
		AsyncImageDownload.Instance.SetAsyncImage (item.icon_url, image);
	}
}

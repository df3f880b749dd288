/*
 * One shop entry. SetMartItemInfo fills the icon, description and cost text, then
 * CheckItemCanConfirm enables the button only when the user holds at least the cost count of the
 * cost item. Otherwise it shows the shortage label and a black icon.
 */
using UnityEngine;

public class UIMartItem : MonoBehaviour
{
	public MartItemInfo itemInfo;
	public UILabel titleLabel;
	public UILabel costLabel;
	public UILabel lessItemLabel;
	public UISprite icon;

	private UIButton button;

	void Awake()
	{
		button = GetComponent<UIButton>();
	}
	
	void Start()
	{
	}

	public void SetMartItemInfo(MartItemInfo info)
	{
		itemInfo = info;

		icon.spriteName = info.image;
		icon.MakePixelPerfect();

		titleLabel.text = info.desc;
		costLabel.text = GameCenter.GD.GetItemInfo(info.cost.id).name+"x"+info.cost.count.ToString();

		CheckItemCanConfirm();
	}

	public void CheckItemCanConfirm()
	{
		// For example, holding 5 against a cost of 5 enables the button, while holding 4 disables
		// it.
		button.isEnabled = GameCenter.NowUser.GetItemCount(itemInfo.cost.id) >= itemInfo.cost.count ? true : false;
		lessItemLabel.gameObject.SetActive(!button.isEnabled);
		icon.color = button.isEnabled ? Color.white : Color.black;
	}
}

/*
 * Shows the currently equipped torpedo, or an empty state, and sends an unequip request for it.
 */
using UnityEngine;

public class UIEquipTorpedo : MonoBehaviour {
	public UISprite icon;
	public UILabel nameLabel;
	public UILabel descLabel;
	public UILabel stateLabel;
	public UIButton buttonEquipOff;
	public IdWithDesc[] descs;
	private ItemInfo nowInfo;

	// Use this for initialization
	void Start () {
	
	}
	
	public void UpdateEquipTorpedo(string id)
	{
		ItemInfo info = GameCenter.GD.GetItemInfo (id);
		nowInfo = info;
		if (!string.IsNullOrEmpty(id))
		{
			icon.gameObject.SetActive (true);
			icon.spriteName = info.icon;
			nameLabel.text = info.name;
			stateLabel.text = "已装备";
			stateLabel.color = Color.green;
			// Takes the description from the descs entry with the matching id. If several entries
			// match, the last one wins, and if none match, the previous text stays.
			foreach(IdWithDesc idWith in descs)
			{
				if (idWith.id == id)
				{
					descLabel.text = idWith.desc;
				}
			}
			buttonEquipOff.isEnabled = true;
		}
		else
		{
			icon.gameObject.SetActive (false);
			stateLabel.text = "未装备鱼雷";
			stateLabel.color = Color.white;
			nameLabel.text = string.Empty;
			descLabel.text = string.Empty;
			buttonEquipOff.isEnabled = false;
		}
	}

	public void OnUserEquipOff()
	{
		// Sends the id from the last UpdateEquipTorpedo call, with false.
		GameCenter.onUserEquipTorepdo(nowInfo.id, false);
	}
}

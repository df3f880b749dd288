/*
 * Displays one charm gift's description, its icon (sprite name built from the gift id), and its
 * worth. It keeps the gift so the friend info panel can read back which gift was selected.
 */
using UnityEngine;

public class UIFriendGiftItem : MonoBehaviour 
{
	public UILabel titleLabel;
	public UISprite icon;
	public UILabel costLabel;
	public GameObject selectEff;

	private CharmGiftInfo nowInfo;

	void Start () 
	{
	
	}

	public void UpdateFriendGiftInfo(CharmGiftInfo info)
	{
		nowInfo = info;
		titleLabel.text = info.desc;
		icon.spriteName = "charmgift" + info.id;
		icon.MakePixelPerfect ();
		costLabel.text = info.worth.ToString ();
	}

	public CharmGiftInfo GetNowCharmGiftInfo()
	{
		return nowInfo;
	}


}

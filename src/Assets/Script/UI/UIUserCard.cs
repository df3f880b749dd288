/*
 * Fills and toggles a player info card from UserData.
 */
using UnityEngine;

public class UIUserCard : MonoBehaviour
{
    public GameObject holder;
    public UISprite icon;
    public UILabel nameLabel;
    public UILabel idLabel;
    public UILabel lvLabel;
    public UISprite vipTag;
    public GameObject backCollider;

	// Use this for initialization
	void Start () 
    {
	
	}

    public void SetUserInfo(UserData user)
    {
        nameLabel.text = user.userNickname;
        vipTag.spriteName = "VIP" + user.vipLevel.ToString();
        // Avatar IDs start at 0 and sprite names at 1, so ID 0 maps to "head-01".
        icon.spriteName = "head-0" + (user.userAvatorId + 1).ToString();
        idLabel.text = user.puid;
        lvLabel.text = user.level.ToString();
    }

    public void ShowCard()
    {
        holder.SetActive(true);
        // ShowCard also activates backCollider, which HideCard does not touch.
        backCollider.SetActive(true);
    }

    public void HideCard()
    {
        holder.SetActive(false);
    }
}

/*
 * Fills the panel with the name, the coins and, for a non-null item id, the item icon, then hides
 * it showTime seconds after showing.
 */
using UnityEngine;

/// <summary>
/// 海妖 (龙) 死亡特效 : 显示打死它的玩家, 得到的金币和道具, 几秒后关闭
/// </summary>
public class DargonDeadEffectControl : MonoBehaviour
{
	public GameObject holder;
	public UILabel nameLabel;
	public UILabel coinLabel;
	public GameObject itemHolder;
	public UISprite itemIcon;
	public float showTime = 5f;

	public void ShowEffect(string playerName, int coin, string itemId)
	{
		nameLabel.text = playerName;
		coinLabel.text = coin.ToString();
		itemHolder.SetActive(itemId != null);
		if(itemId != null)
		{
			itemIcon.spriteName = GameCenter.GD.GetItemInfo(itemId).icon;
		}
		holder.SetActive(true);
		// Cancelling first restarts the timer, so a second kill 3 s into a 5 s display hides the
		// panel at 8 s.
		CancelInvoke("hideEffect");
		Invoke("hideEffect", showTime);
	}

	private void hideEffect()
	{
		holder.SetActive(false);
	}
}

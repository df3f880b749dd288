/*
 * Shows one day of a seven-day sign-in promotion from a NewbeePromotionInfo: the day number, a
 * status icon, the prize text and which action button is visible.
 */
using UnityEngine;

public class UISignItem : MonoBehaviour
{
	public UILabel dayLabel;
	public UISprite isUsedIcon;
	public GameObject reward;
	public UILabel prizeLabel;
	public UIButton buttonGet;
	public UIButton buttonSupplySign;
	public GameObject buttonComplete;
	public NewbeePromotionInfo nowInfo;
	public string nowEventId;

	private void Start()
	{
	}

	public void UpdateSignItem(NewbeePromotionInfo info)
	{
		this.nowInfo = info;
		this.nowEventId = info.sevenEventId;
		// seq is zero-based, so seq 0 shows day 1.
		this.dayLabel.text = "第" + (info.seq + 1).ToString() + "天";
		// buttonType 0 hides the status icon; otherwise isUse chooses between two sprites.
		if (info.buttonType != 0)
		{
			this.isUsedIcon.gameObject.SetActive(true);
			this.isUsedIcon.spriteName = ((info.isUse != 1) ? "TaskSignprogress_05" : "TaskSignprogress_04");
			this.isUsedIcon.MakePixelPerfect();
		}
		else
		{
			this.isUsedIcon.gameObject.SetActive(false);
		}
		this.reward.SetActive(info.isUse == 1);
		this.prizeLabel.text = ((info.isUse != 1) ? string.Empty : info.loginPrize);
		// Buttons appear only when isUse is 1. buttonType 1 shows a disabled get button, 2 an
		// enabled one, 3 the supply-sign button and 4 the completed marker.
		if (info.isUse == 1)
		{
			this.buttonGet.gameObject.SetActive(info.buttonType == 1 || info.buttonType == 2);
			this.buttonGet.isEnabled = (info.buttonType == 2);
			this.buttonComplete.SetActive(info.buttonType == 4);
			this.buttonSupplySign.gameObject.SetActive(info.buttonType == 3);
		}
		else
		{
			this.buttonGet.gameObject.SetActive(false);
			this.buttonSupplySign.gameObject.SetActive(false);
			this.buttonComplete.SetActive(false);
		}
	}
}

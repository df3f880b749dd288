/*
 * Fills one row of a ranking list with avatar, rank, name, VIP tag, score and reward. Ranks 1 to 3
 * show a medal sprite, higher ranks show the number, and -1 shows a no-rank marker with no reward.
 */
using UnityEngine;

public class UIRankingItem : MonoBehaviour
{
	public UISprite userIcon;
	public UISprite rankSp;
	public UILabel rankLabel;
	public GameObject noRank;
	public UISprite avatarIcon;
	public UILabel nameLabel;
	public UISprite vipTag;
	public UILabel valueLabel;
	public UISprite rewardIcon;
	public UILabel rewardValueLabel;
	public int nowIndex;
	private TopBoardInfo nowInfo;

	private void Start()
	{
	}

	public void UpdateItem(GameObject go, int index, int realIndex, TopBoardInfo info, IdWithCount iwc)
	{
		this.nowIndex = realIndex;
		this.UpdateItem(info, iwc);
	}

	public void UpdateItem(TopBoardInfo info, IdWithCount iwc)
	{
		// avatarIndex is zero-based: 0 gives head-01, and 9 gives head-010, because the "0" is a
		// fixed prefix and not padding.
		this.userIcon.spriteName = "head-0" + (info.avatarIndex + 1).ToString();
		// Non-positive indexes other than -1 leave the rank and reward widgets untouched.
		if (info.index > 0)
		{
			this.noRank.gameObject.SetActive(false);
			if (info.index <= 3)
			{
				this.rankSp.gameObject.SetActive(true);
				this.rankSp.spriteName = "PVPranking" + info.index.ToString();
				this.rankLabel.gameObject.SetActive(false);
			}
			else
			{
				this.rankSp.gameObject.SetActive(false);
				this.rankLabel.gameObject.SetActive(true);
				this.rankLabel.text = info.index.ToString();
			}
			this.rewardIcon.gameObject.SetActive(true);
			this.rewardIcon.spriteName = GameCenter.GD.GetItemIcon(iwc.id);
			this.rewardValueLabel.text = iwc.count.ToString();
		}
		else if (info.index == -1)
		{
			this.noRank.gameObject.SetActive(true);
			this.rankSp.gameObject.SetActive(false);
			this.rankLabel.gameObject.SetActive(false);
			this.rewardIcon.gameObject.SetActive(false);
			this.rewardValueLabel.text = "无";
		}
		this.nameLabel.text = info.nickName;
		// vipLevel is appended as-is; for example, 3 gives VIP3.
		this.vipTag.spriteName = "VIP" + info.vipLevel;
		this.valueLabel.text = info.value.ToString();
	}
}

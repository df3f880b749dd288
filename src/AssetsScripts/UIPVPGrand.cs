/*
 * Fills the PVP grand prize panel from a PvpGrandQueryInfo: the user's name, score and rank, the
 * date, the weekly champion, the top reward, the entry fee, and the day's name and score lists
 * handed to the manager. The join button is enabled only when the event is open and the user's max
 * gun value meets the requirement from entry 5 of the PVP sign-up data.
 */
using UnityEngine;

public class UIPVPGrand : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel scoreLabel;
	public UILabel rankLabel;
	public UILabel dateLabel;
	public UILabel topNameLabel;
	public UILabel topScoreLabel;
	public UIItem topRewardItem;
	public UILabel costLabel;
	public UILabel timeLabel;
	public UIButton buttonJoin;
	public UILabel buttonJoinLabel;
	public GameObject rankView;
	public GameObject noRankHolder;
	public GameObject ruleHolder;
	public PVPRankItemManager manager;
	public UIGrandRankItem[] items;

	private void Start()
	{
	}

	public void UpdatePVPGrandInfo(PvpGrandQueryInfo grandInfo)
	{
		PvpSignUpInfo pvpSignUpInfo = GameCenter.GD.GetPvpSignUpInfo(5);
		int requireGunValue = pvpSignUpInfo.requireGunValue;
		this.nameLabel.text = GameCenter.NowUser.userNickname;
		this.scoreLabel.text = grandInfo.selfScore.ToString();
		// A selfIndex of 0 or less shows the unranked text.
		this.rankLabel.text = ((grandInfo.selfIndex <= 0) ? "未排名" : grandInfo.selfIndex.ToString());
		this.dateLabel.text = string.Concat(new object[]
		{
			grandInfo.month,
			"月",
			grandInfo.day,
			"日"
		});
		// A null champion name, or a score of 0 or less, shows "--".
		this.topNameLabel.text = ((grandInfo.weekChampName == null) ? "--" : grandInfo.weekChampName);
		this.topScoreLabel.text = ((grandInfo.weekChampScore <= 0) ? "--" : grandInfo.weekChampScore.ToString());
		this.topRewardItem.UpdateItem(pvpSignUpInfo.rewardList[0]);
		// Prefixes the count text that UpdateItem just wrote with x, so 3 becomes x3; this line
		// must run after UpdateItem.
		this.topRewardItem.countLabel.text = "x" + this.topRewardItem.countLabel.text;
		this.costLabel.text = grandInfo.signUpFee.ToString();
		this.manager.SetNameList(grandInfo.dayNameList);
		this.manager.SetScoreList(grandInfo.dayScoreList);
		this.buttonJoin.isEnabled = (grandInfo.isOpen && GameCenter.NowUser.maxGunValue >= requireGunValue);
		// When the gun value is too low, the label shows the required value even if the event is
		// closed. Otherwise it shows the sign-up text whether or not the event is open.
		this.buttonJoinLabel.text = ((GameCenter.NowUser.maxGunValue < requireGunValue) ? ("需解锁" + requireGunValue + "倍炮台") : "报名参赛");
		// An open event shows the rank list; a closed one shows the no-rank holder.
		this.rankView.SetActive(grandInfo.isOpen);
		this.noRankHolder.SetActive(!grandInfo.isOpen);
	}

	public void SetPVPOpenTime(string _time)
	{
		this.timeLabel.text = _time;
	}

	public void GotoPVPGrand()
	{
		GameCenter.GotoPvpGrand();
	}

	public void ShowRule()
	{
		this.ruleHolder.SetActive(true);
	}

	public void CloseRule()
	{
		this.ruleHolder.SetActive(false);
	}
}

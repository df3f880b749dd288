/*
 * Fills one day row of a promotion from a NewbeePromotionInfo, with buttonType selecting the
 * state. Types 1 and 2 show the get button, enabled only for 2, and type 1 also shows today's
 * effect. Type 3 shows the supply-sign button. Types 0 and 4 show the unused button with different
 * label text, and type 4 also marks the row complete.
 */
using UnityEngine;

public class UIMissionItem : MonoBehaviour
{
	public UILabel dayLabel;

	public UIProgressBar missionProgress;
	public UILabel missionProgressLabel;
	public GameObject complete;

	public UILabel[] prizeLabels;

	public UIButton buttonGet;

	public UIButton buttonSupplySign;

	public GameObject buttonUnUsed;
	public UILabel buttonUnUsedLabel;

	public GameObject todayEffect;

	public NewbeePromotionInfo nowInfo;
	public string nowEventId;

	void Start()
	{
	}

	public void UpdateMissionItem(NewbeePromotionInfo info)
	{
		nowInfo = info;
		nowEventId = info.sevenEventId;

		// seq is zero-based, so seq 0 is shown as day 1.
		dayLabel.text = "第"+(info.seq+1).ToString()+"天";

		float nowValue = info.progressBar;
		float nowTatal = info.target;
		// Progress is progressBar divided by target, so 3 of 5 gives 0.6. Type 4 forces 1 and
		// shows target/target.
		missionProgress.value =  info.buttonType == 4 ? 1 : nowValue / nowTatal;
		missionProgressLabel.text = info.buttonType == 4 ? info.target.ToString()+"/"+info.target.ToString() : info.progressBar.ToString()+"/"+info.target.ToString();
		complete.SetActive(info.buttonType == 4);

		// Labels beyond info.prize.Length are hidden, and prizes beyond the number of labels are
		// not shown.
		for(int i = 0 ; i < prizeLabels.Length; i++)
		{
			if(i < info.prize.Length)
			{
				prizeLabels[i].gameObject.SetActive(true);
				prizeLabels[i].text = info.prize[i].count.ToString()+GameCenter.GD.GetItemInfo(info.prize[i].id).name;
			}else
			{
				prizeLabels[i].gameObject.SetActive(false);
			}
		}

		todayEffect.SetActive(info.buttonType == 1);

		buttonGet.gameObject.SetActive(info.buttonType == 1 || info.buttonType == 2);
		buttonGet.isEnabled = info.buttonType == 2;
		buttonSupplySign.gameObject.SetActive(info.buttonType == 3);
		buttonUnUsed.SetActive(info.buttonType == 0 || info.buttonType == 4);

		if(info.buttonType == 0)
		{
			buttonUnUsedLabel.text = "未开始";
		}else if(info.buttonType == 4)
		{
			buttonUnUsedLabel.text = "已完成";
		}
	}
}

/*
 * One row of the exchange record list, filled either with a list index and a record or with a
 * record alone.
 */
using UnityEngine;

public class UIExchangeRecorderItem : MonoBehaviour {
	public UILabel dateLabel;
	public UILabel itemLabel;
	public UILabel statusLabel;
	public GameObject buttonDetailInfo;
	public int nowIndex;
	private ItemExchangeRecorder nowInfo;


	// Use this for initialization
	void Start () {
	
	}

	public void UpdateItem(GameObject go, int index, int realIndex, ItemExchangeRecorder info)
	{
		nowIndex = realIndex;
		UpdateItem (info);
	}

	public void UpdateItem(ItemExchangeRecorder info)
	{
		nowInfo = info;
		dateLabel.text = info.time;
		itemLabel.text = info.exchange_desc;
		statusLabel.text = info.status_desc;
		// The detail button appears only for status -1; ShowDetailError then shows that record's
		// error_desc in a warning box.
		buttonDetailInfo.SetActive (info.status == -1);
	}

	public ItemExchangeRecorder GetItemExchangeRecorder()
	{
		return nowInfo;
	}

	public void ShowDetailError()
	{
		GameCenter.ALERT.CreatWarningBox (nowInfo.error_desc,null,"确认信息","确定");
	}
}

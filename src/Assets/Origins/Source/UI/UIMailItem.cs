/*
 * One row of a scrolling list that shows either a mail or a gift record. The five-argument
 * overloads store the row's real index and use the highlighted background when it equals the
 * selected index. They then fill the row through the one-argument overloads. The getters return
 * whatever was set last, even if a row switched between mail and record.
 */
using UnityEngine;

public class UIMailItem : MonoBehaviour
{
	public UISprite icon;
	public UISprite bgr;
	public UILabel titleLabel;
	public UILabel dateLabel;
	public UILabel annexLabel;

	public int nowIndex;

	private MailInfo nowInfo;
	private GiveRecorderInfo nowRecordInfo;
	
	void Start()
	{

	}

	public void UpdateItem(GameObject go, int index, int realIndex, MailInfo info, int selectIndex)
	{
		nowIndex = realIndex;

		bgr.spriteName = selectIndex == realIndex ? "Popup-09" : "Popup-02";

		UpdateItem(info);
	}

	public void UpdateItem(MailInfo info)
	{
		nowInfo = info;

		// A read mail gets a black-tinted icon. The attachment label appears only when the mail
		// has items, and its text switches on isGet.
		icon.color = info.isRead ? Color.black : Color.white;
		titleLabel.text = info.title;
		dateLabel.text = info.sendDate.ToString();

		annexLabel.gameObject.SetActive(info.hasItem ? true : false);
		annexLabel.text = info.isGet ? "已领取" : "附件";
	}

	public void UpdateRecordItem(GameObject go, int index, int realIndex, GiveRecorderInfo info, int selectIndex)
	{
		nowIndex = realIndex;
		
		bgr.spriteName = selectIndex == realIndex ? "Popup-09" : "Popup-02";
		
		UpdateRecordItem(info);
	}

	public void UpdateRecordItem(GiveRecorderInfo info)
	{
		nowRecordInfo = info;
		
		titleLabel.text = info.isGiveOut ? "赠送礼物给<"+info.userName+">" : "收到来自<"+info.userName+">的礼物";
		dateLabel.text = info.sendDate.ToString();
		
		annexLabel.gameObject.SetActive(false);
	}

	public MailInfo GetMailInfo()
	{
		return nowInfo;
	}

	public int GetRealIndex()
	{
		return nowIndex;
	}

	public GiveRecorderInfo GetRecorderInfo()
	{
		return nowRecordInfo;
	}
}

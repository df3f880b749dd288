/*
 * One entry in the promo event list, holding its event status and list index for the detail view
 * to read.
 */
using UnityEngine;
/// <summary>
/// 活动中心 活动按钮
/// </summary>
public class UIEventButton : MonoBehaviour {
	public UIToggle buttonTog;
	public UILabel buttonLabel;
	public GameObject hotTag;
	public GameObject hasNewTag;
	public PromoEventStatus nowStatus;
	public int nowIndex;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void UpdateEventButtonInfo(PromoEventStatus pes)
	{
		nowStatus = pes;
		buttonLabel.text = pes.subTitle;
		hotTag.SetActive (pes.isHotEvent);
		// The new marker shows while a reward is ready or the event is still unread.
		hasNewTag.SetActive (pes.isReady || pes.isReaded == false);
	}
	
	public void UpdateItem(GameObject go, int index, int realIndex, PromoEventStatus info, int selectIndex)
	{
		nowIndex = realIndex;
		// Only the entry whose list index equals selectIndex is checked.
		buttonTog.Set ( nowIndex == selectIndex ,true);
		UpdateEventButtonInfo (info);
	}
	
	public int GetRealIndex()
	{
		return nowIndex;
	}
}

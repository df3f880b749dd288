/*
 * Shows a lottery result board. UpdateItem fills each card from the prize list. Clicking a card
 * locks every card and sends the open request for the index set by SetLotteryIndex, and ShowResult
 * reveals the returned prize on the clicked card. The confirm button appears once a card calls
 * back to say its result is done.
 */
using UnityEngine;


public class WindowDrawResult : MonoBehaviour {

	public UILuckyDrawResultItem[]				items;
	public GameObject							buttonSure;

	private UILuckyDrawResultItem				selectItem;
	private int									lotteryIndex;
	private IdWithCount							resultIwc;

	
	private void Start () {

	}

	private void Update () {

	}

	public void UpdateItem (LotteryInfo info) {
		buttonSure.SetActive(false);
		for (int i = 0; i < items.Length; i++) {
			// prizeList must hold at least as many entries as there are cards.
			items[i].UpdateItem(info.prizeList[i],onResultOver);
			UIEventListener.Get(items[i].gameObject).onClick = selectLottery;
		}
	}

	private void selectLottery (GameObject go) {
		UILuckyDrawResultItem item = go.GetComponent<UILuckyDrawResultItem>();
		// Locking every card after the first valid click means only one open request is sent.
		if (item.canClick) { 
			for (int i = 0; i < items.Length; i++) {
				items[i].canClick = false;
			}
			selectItem = item;
			GameCenter.onUserOpenLottery(lotteryIndex);
		}
	}

	public void ShowResult (IdWithCount iwc) {
		selectItem.SelectItem(iwc);
	}

	public void CloseLottery () {
		gameObject.SetActive(false);
		GameCenter.WINDOW.closeWindow();
	}

	public void SetLotteryIndex (int index) {
		lotteryIndex = index;
	}

	private void onResultOver () {
		buttonSure.SetActive(true);
	}
}

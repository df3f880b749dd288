/*
 * Shows lottery tiers earned by hitting fish. It picks a tier from the user's prize score, shows
 * hit and score progress, and decides which of the draw and book buttons appear. The tier's prizes
 * are then revealed one by one with a scale animation. Tier indices are 1-based and match
 * buttons[index - 1], and the result window takes over once a draw is opened.
 */
using System.Collections;
using UnityEngine;

public class WindowLuckyDraw : MonoBehaviour {

	public UILabel nameLabel;
	public UILabel hitPrizeLabel;
	public UIProgressBar scoreProgress;
	public UILabel scoreLabel;
	public UIProgressBar hitProgress;
	public UILabel hitLabel;
	public UIButton buttonDraw;
	public UIButton buttonBook;
	public UILuckyDrawItem[] items;
	public UIToggle[] buttons;
	public GameObject book;
	public WindowDrawResult windowDrawResult;

	private LotteryInfo nowInfo;
	private int nowIndex;

	void Start() {
		for (int ii = 0; ii < buttons.Length; ii++) {
			UIEventListener.Get(buttons[ii].gameObject).onClick = buttonOnClick;
		}
	}

	void Update() {
		
	}

	/// <summary>
	/// Scans tiers from the last down and opens the highest one whose poolSize the score reaches,
	/// falling back to tier 1; e.g. pools 100, 500 and 2000 with a score of 600 pick tier 2.
	/// Running coroutines are stopped first so an earlier reveal does not continue.
	/// </summary>
	public void ShowLuckDraw() {
		StopAllCoroutines();
		for (int ii = GameCenter.GD.lotteryInfoes.Count -1; ii >= 0; ii--) {
			if (GameCenter.NowUser.LotteryFishHitPrize >= GameCenter.GD.lotteryInfoes[ii].poolSize) {
				UpdateLuckyDraw(ii + 1);
				buttons[ii].value = true;
				nowIndex = ii + 1;
				return;
			}
		}
		UpdateLuckyDraw(1);
		buttons[0].value = true;
		nowIndex = 1;
	}


	/// <summary>
	/// Waits 0.1 s, then shows each prize item 0.03 s after the previous one, growing it from a
	/// tenth of its size over 0.3 s.
	/// </summary>
	private IEnumerator showRewardsEffect() {
		yield return new WaitForSeconds(0.1f);
		for (int ii = 0; ii < items.Length; ii++) {
			yield return new WaitForSeconds(0.03f);
			items[ii].gameObject.SetActive(true);
			iTween.ScaleFrom(items[ii].gameObject, iTween.Hash(
				"scale", Vector3.one / 10,
				"time", 0.3f,
				"easetype", iTween.EaseType.easeOutBack));
		}
	}

	public void UpdateLuckyDraw(int index) {
		windowDrawResult.SetLotteryIndex(index);
		LotteryInfo info = GameCenter.GD.GetLotteryInfoByIndex(index);
		nowInfo = info;
		float hitPrize = GameCenter.NowUser.LotteryFishHitPrize;
		float prize = info.poolSize;

		float hitCount = GameCenter.NowUser.LotteryFishHitCount;
		float fishLimit = GameCenter.NowUser.LotteryFishHitLimit;
		// The hit count is capped at the limit, so 12 hits against a limit of 10 show 10/10 and a
		// full bar.
		if (hitCount > fishLimit) {
			hitCount = fishLimit;
		}
		hitProgress.value = hitCount / fishLimit;
		hitLabel.text = hitCount.ToString("f0") + "/" + fishLimit.ToString("f0");
		// Once the hit limit is reached the draw button shows, enabled only if the score reaches
		// this tier's pool; before that the book button shows instead.
		if (GameCenter.NowUser.LotteryFishHitCount >= GameCenter.NowUser.LotteryFishHitLimit) {
			if (GameCenter.NowUser.LotteryFishHitPrize >= info.poolSize) {
				buttonDraw.isEnabled = true;
				buttonDraw.gameObject.SetActive(true);
				buttonBook.gameObject.SetActive(false);
			}
			else {
				buttonDraw.isEnabled = false;
				buttonDraw.gameObject.SetActive(true);
				buttonBook.gameObject.SetActive(false);
			}
		}
		else {
			buttonDraw.isEnabled = false;
			buttonDraw.gameObject.SetActive(false);
			buttonBook.gameObject.SetActive(true);
		}

		nameLabel.text = info.name;
		hitPrizeLabel.text = hitPrize.ToString("f0");
		scoreLabel.text = hitPrize.ToString("f0") + "/" + prize.ToString("f0");
		scoreProgress.value = hitPrize / prize;
		// Expects prizeList to have at least one entry per item; items are reset to full scale and
		// hidden so the coroutine can reveal them.
		for (int ii = 0; ii < items.Length; ii++) {
			items[ii].UpdateItem(info.prizeList[ii]);
			items[ii].transform.localScale = Vector3.one;
			items[ii].gameObject.SetActive(false);
		}
		StartCoroutine("showRewardsEffect");
	}

	private void buttonOnClick(GameObject go) {
		// The tier number is read from the button's name after its first six characters, e.g. a
		// name like Button2 gives 2; clicking the tier already shown does nothing.
		int id = int.Parse(go.name.Substring(6));
		if (nowIndex != id) {
			nowIndex = id;
			UpdateLuckyDraw(id);
		}
	}

	public void OpenLottey() {
		// Opens the result window for the current tier only when the score reaches its pool, and
		// hides this window.
		if (GameCenter.NowUser.LotteryFishHitPrize >= nowInfo.poolSize) {
			windowDrawResult.gameObject.SetActive(true);
			windowDrawResult.UpdateItem(nowInfo);
			this.gameObject.SetActive(false);
		}
	}

	public void OpenBook() {
		book.SetActive(true);
	}


}

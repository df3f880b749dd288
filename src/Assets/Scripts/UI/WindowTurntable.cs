/*
 * Runs a daily prize wheel. InitTurnTable stores the dial info and a roll callback and fills the
 * prize slots. A click on the holder or the pointer invokes that callback once while the live dial
 * status is 0. When SetTurnTableResult later receives the winning prize id, it spins the dial to
 * that slot and, after the spin, shows the matching reward item.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Zalretec;

public class WindowTurntable : MonoBehaviour
{

	private DailyDialInfo dialInfo;
	public UITurntableItem[] dialItems;
	public UILabel statusLabel;
	public UIItem rewardItem;

	public GameObject holder;
	public GameObject rewardHolder;
	public GameObject LabelHolder;
	public GameObject LockHolder;
	public GameObject closeBtnHolder;
	public UIButton closeBtn;
	public GameObject tipGo;

	/// <summary>
	/// Slot index of the winning prize in prizeIdList, and so also in dialInfo.prizeList.
	/// </summary>
	private int turnTableResult;
	public UISprite dialBg;
	public  string[] prizeIdList=new string[10];
	public Ease esae;
	public UIButton pointerSp;
	/// <summary>
	/// True until the first roll; clearing it stops later clicks from invoking the roll callback
	/// again.
	/// </summary>
	private bool isRolling = true;

	private System.Action _roll;
	// Use this for initialization
	void Start ()
	{
		
	}

	/// <summary>
	/// Inits the turn table.
	/// </summary>
	public void InitTurnTable (DailyDialInfo info , System.Action roll)
	{
		dialInfo = info;
		_roll = roll;
		UIEventListener.Get (holder).onClick = HolderOnClick ;
		statusLabel.text = info.errorText;
		
		// Status 0 is the spinnable state, -1 shows the lock and close button, and -10 returns
		// before SetDialInfo so no slots are filled; any other status fills the slots without
		// changing panels.
		if (info.status == 0) {
			LabelHolder.SetActive (true);
			LockHolder.SetActive (false);
			dialInfo.prizeList = info.prizeList;
			closeBtnHolder.SetActive (false);
			
		} else if (info.status == -1) {
			LabelHolder.SetActive (false);
			LockHolder.SetActive (true);
			closeBtnHolder.SetActive (true);
		} else if (info.status == -10) {

			return;
		}
		SetDialInfo ();
	}

	/// <summary>
	/// Sets the turn table result.
	/// </summary>
	/// <param name="res">Res.</param>
	public void SetTurnTableResult (string res)
	{
		// Maps the prize id back to its slot, which sets the final angle.
		turnTableResult = Base.GetArrayIndex (prizeIdList, res);
		// Each slot is 36 degrees on the ten-slot wheel; e.g. slot 3 gives -1782 + 108 = -1674
		// degrees, and FastBeyond360 lets the 5-second tween take several full turns to get there.
		dialBg.transform.DORotate (new Vector3 (0, 0, -1782 + 36 * turnTableResult), 5f, RotateMode.FastBeyond360).SetEase (esae);
		StartCoroutine (showReward ());
	}

	private IEnumerator showReward ()
	{
		// Waits one second beyond the 5-second spin before showing the prize.
		yield return new WaitForSeconds (6f);
		DailyDialItemInfo dialItemInfo = dialInfo.prizeList [turnTableResult];
		IdWithCount riwc = new IdWithCount ();
		riwc.id = dialItemInfo.itemId;
		riwc.count = dialItemInfo.count;
		rewardItem.UpdateItem (riwc);
		rewardHolder.SetActive (true);
	}

	private void SetDialInfo ()
	{
		// Assumes no more prizes than there are dialItems and the ten prizeIdList slots, or the
		// indexing throws.
		for (int i = 0; i < dialInfo.prizeList.Length; i++) {
			dialItems [i].UpDataItemInfo (dialInfo.prizeList [i], false);

			prizeIdList [i] = dialInfo.prizeList [i].id;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void OpenTurnTable ()
	{
		holder.SetActive (true);
	}

	public void CloseTurnTable ()
	{
		holder.SetActive (false);
		
	}

	public void CloseRewardHolder ()
	{
		rewardHolder.SetActive (false); 
	}

	public void PointerSpOnClick (GameObject go)
	{
		// Reads the live status from GameCenter rather than the stored dialInfo.
		switch (GameCenter.DailyDialStatus.status) {
		case 0: //可抽奖
			if (isRolling) {
				_roll.Invoke ();
				isRolling = false;
				pointerSp.isEnabled = false;
			}

			break;
		case -1:
			// Locked: resets the tip's scale, then pops it in from about 1.33 times its size over
			// 0.3 seconds.
			tipGo.transform.localScale = Vector3.one;
			iTween.ScaleFrom (tipGo, iTween.Hash ("scale", Vector3.one / 0.75f, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
			break;
		case -2:

			break;
		}
	}

	public void HolderOnClick (GameObject go)
	{
		// Same handling as PointerSpOnClick; registered on the holder in InitTurnTable.
		switch (GameCenter.DailyDialStatus.status) {
		case 0: //可抽奖
			if (isRolling) {
				_roll.Invoke ();
				isRolling = false;
				pointerSp.isEnabled = false;
			}

			break;
		case -1:
			tipGo.transform.localScale = Vector3.one;
			iTween.ScaleFrom (tipGo, iTween.Hash ("scale", Vector3.one / 0.75f, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
			break;
		case -2:

			break;
		}
	}
}

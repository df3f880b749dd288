/*
 * Runs the jackpot screen: an optional daily turntable followed by a three-reel slot. ShowPanel
 * stores the dial data, and 2 s later ShowPanel1 finds the target slot, reveals the dial items and
 * starts the spin. Update then turns the dial with an accelerate, cruise and brake profile until
 * the target angle is reached, after which the slot panel can open. InitStatus or InitItemIwc
 * choose the reel icons and the last reel's end action. A click starts the reels 0.3 s apart, and
 * the end action shows either the fail panel or the win panel with a reward fly-in.
 */
using UnityEngine;
using System.Collections;

public class JackPotControl : MonoBehaviour {
	public string BingoStatus="10";
	public UIPanel win;
	public GameObject fail;
	public UISprite sprite;
	public UIPanel ScrollPanl1;
	public UIPanel ScrollPanl2;
	public UIPanel ScrollPanl3;
	public UIPanel RunPanel;
	/// <summary>
	/// 0 means idle, 1 means the reels are running, and 2 means finished: runIcon starts only from
	/// 0, and the reel end actions set 2.
	/// </summary>
	public int RunStatus;
	public UILabel label;
	public UILabel winlabel;
	private LotteryItemManager IconItem1;
	private LotteryItemManager IconItem2;
	private LotteryItemManager IconItem3;
	private BoxCollider RunIconCollider;
	private BoxCollider WinCollider;
	public string Coin;
	public GameObject EffJack;
	public UIItem item;
	public UIProgressBar progressbar;
	public UIPanel RulePanel;
	public ParticleSystem BingoEffect;
	public UILabel[] ruleTimeLabels;

	public GameObject JackPotGetItem;
	public UISprite GetItemIcon;
	public UILabel LabelCount;
	public UIPanel GetItemPanel;
	public UISprite GetItemSprite;
	public GameObject MoveObj;
    private BoxCollider GetItemPanelCollider;
	private int MoveTimes = 20;
	/// <summary>
	/// Seconds before the first reward object flies. MoveDuration is both the spawn interval and
	/// each flight's length.
	/// </summary>
	public float waittime=3;
	private float MoveDuration=0.3f;

	public GameObject JackPotTurntablePanel;
	public GameObject WinEffect;
	public GameObject JackPotTurntable;
	public UITurntableItem[] tableItems;
	private bool IsRotate = false;
	/// <summary>
	/// Degrees turned so far. Update adds RotateSpeed * deltaTime, the same amount it passes to
	/// Rotate.
	/// </summary>
	private float distance;
	private float RotateSpeed = 1f;
    private float mDelta = 1f;
	private int RotateNum = 1;
	/// <summary>
	/// Spin length in degrees, 8 full turns. The dial stops at this value minus StopDistance.
	/// </summary>
	private int TurnTableDistanceMax = 2880;
    private DailyDialItemInfo[] TurnTableItemInfoList;
    private bool IsOpenJP = false;
    private UIGetItemControl getitem;
    private IdWithCount[] items;

    private bool isShowGetCoin = false;
    private int StopDistance = 0;

    public GameObject rankEffect;
    public GameObject turntable;
    public UISprite rankIndex;
    // Use this for initialization

    void Start () {
        IconItem1 = ScrollPanl1.transform.GetComponent<LotteryItemManager>();
		IconItem2 = ScrollPanl2.transform.GetComponent<LotteryItemManager>();
		IconItem3 = ScrollPanl3.transform.GetComponent<LotteryItemManager>();

        // Each reel starts at a random multiple of 300 (0, 300, 600 or 900) below its manager's
        // position. The third is rerolled until it differs from the other two, which always ends
        // because at most two of the four values are excluded.
        int rotate1 = UnityEngine.Random.Range(0, 4) * 300;
        int rotate2 = UnityEngine.Random.Range(0, 4) * 300;
        int rotate3 = 0;
        while (rotate3 == rotate2 || rotate3 == rotate1)
        {
            rotate3 = UnityEngine.Random.Range(0, 4) * 300;
        }
        ScrollPanl1.gameObject.transform.localPosition = new Vector3(0, IconItem1.gameObject.transform.localPosition.y - rotate1, 0);
        ScrollPanl1.clipOffset = new Vector2(0, -IconItem1.gameObject.transform.localPosition.y);
        ScrollPanl2.gameObject.transform.localPosition = new Vector3(0, IconItem2.gameObject.transform.localPosition.y - rotate2, 0);
        ScrollPanl2.clipOffset = new Vector2(0, -IconItem2.gameObject.transform.localPosition.y);
        ScrollPanl3.gameObject.transform.localPosition = new Vector3(0, IconItem3.gameObject.transform.localPosition.y - rotate3, 0);
        ScrollPanl3.clipOffset = new Vector2(0, -IconItem3.gameObject.transform.localPosition.y);

        // Chains the reels: the first reel's callback sets IsStop on the second, and the second's
        // callback sets it on the third.
        IconItem1.setcallback(delegate
        {
            IconItem2.IsStop = true;
        });
		IconItem2.setcallback (delegate {
			IconItem3.IsStop=true;
		});
		label.text=GameCenter.NowPKPrizePool.ToString ();
        SetPVPOpenTime(GameCenter.GD.GetPvpGameInfo(GameCenter.GD.GetPvpSignUpInfo(6).gameInfoId).time);
		InvokeRepeating ("setPrizePoolValue", 0, 2);
	}
    public void SetPVPOpenTime(string[] _times)
    {
        // _times needs at least as many entries as ruleTimeLabels, otherwise indexing throws.
        for(int i=0; i< ruleTimeLabels.Length;i++){
            ruleTimeLabels[i].text = _times[i];
        }
    }
	public void onCloseClick()
	{
		RunStatus = 2;
		if (RunStatus == 2) {
			this.transform.gameObject.SetActive(false);
            SoundManager.getInstance().PlayJackPotBingoSoundEffect(false);
		}
	}

    /// <summary>
    /// Stores the arguments in fields that ShowPanel1 reads. If a dial is requested with data and a
    /// target, it shows the rank badge and dial panel and schedules ShowPanel1 for 2 s later.
    /// </summary>
    public void ShowPanel(bool showDial, DailyDialItemInfo[] dialItemList, string dialTargetId, bool showJP)
    {
        _showDial = showDial;
        _dialItemList = dialItemList;
        _dialTargetId = dialTargetId;
        _showJP = showJP;

        if(_showDial && _dialItemList != null && _dialTargetId != null) {
            rankIndex.spriteName = "PKrank_0" + GameCenter.NowFireStatus.nowUserPKIndex;
            JackPotTurntablePanel.gameObject.SetActive(true);
            rankEffect.gameObject.SetActive(true);
            Invoke("ShowPanel1", 2f);
        }

    }
    bool _showDial = false;
    DailyDialItemInfo[] _dialItemList = null;
    string _dialTargetId = null;
    bool _showJP = false;
    public void ShowPanel1()
    {
        if(_showDial && _dialItemList != null && _dialTargetId != null)
        {
            TurnTableItemInfoList = _dialItemList;
            // Finds the slot whose id matches the target; if several match, the last one wins.
            // StopDistance is 60 degrees per slot, so target slot 2 stops the dial after about
            // 2880 - 120 = 2760 degrees.
            for (int i = 0; i < TurnTableItemInfoList.Length; i++)
            {
                if (TurnTableItemInfoList[i].id == _dialTargetId)
                {
                    items = new IdWithCount[1];
                    Debug.Log("_dialTargetId:" + _dialTargetId);
                    Debug.Log("TurnTableItemInfoList[i].id:" + TurnTableItemInfoList[i].id);
                    Debug.Log("TurnTableItemInfoList[i].itemId:" + TurnTableItemInfoList[i].itemId);
                    // Only a COIN reward is copied into items and flagged for ShowGetCoin. Other
                    // rewards get no fly-in effect from this class.
                    if (TurnTableItemInfoList[i].id == _dialTargetId && TurnTableItemInfoList[i].itemId == "COIN")
                    {
                        isShowGetCoin = true;
                        items[0].id = TurnTableItemInfoList[i].itemId;
                        items[0].count = TurnTableItemInfoList[i].count;
                    }
                    RotateNum = i;
                    StopDistance = i * 60;
                }

            }
            IsOpenJP = _showJP;
            turntable.gameObject.SetActive(true);
            StartCoroutine(ShowTurnTableContent());
            // The spin starts 1.5 s later, which may be while ShowTurnTableContent is still
            // revealing items 0.15 s apart.
            Invoke("RunJackPotTurnTable", 1.5f);
        }
        else if (!_showDial && _showJP)
        {
            ShowRunPanel();
        }
    }
    IEnumerator ShowTurnTableContent()
    {
        // One item appears every 0.15 s, popping in from a tenth of its size.
        // TurnTableItemInfoList needs at least tableItems.Length entries.
        for (int i = 0; i < tableItems.Length; i++)
        {
            yield return new WaitForSeconds(0.15f);
            tableItems[i].gameObject.SetActive(true);
            tableItems[i].transform.localScale = Vector3.one;
            tableItems[i].UpDataItemInfo(TurnTableItemInfoList[i], true);
            iTween.ScaleFrom(tableItems[i].gameObject, iTween.Hash("scale", Vector3.one / 10.0f, "time", 0.15f));
        }
    }

    public void RunJackPotTurnTable()
    {
        IsRotate = true;
    }
	public void ShowRunPanel()
	{
		RunPanel.gameObject.SetActive (true);
		RunIconCollider = RunPanel.gameObject.GetComponent<BoxCollider>();
		// Clicking the run panel's collider calls runIcon.
		UIEventListener.Get(RunIconCollider.gameObject).onClick=runIcon;
	}
	public void InitStatus(string status)
	{
		BingoStatus = status;
		// Status "0" sets all reels to icon 1 and adds no end action here; InitItemIwc supplies
		// the win action.
		if (BingoStatus == "0") {
			setIconIndex (1, 1, 1);
		} else {
			// ReRandomIndex turns 1 and anything above 5 into 1, so the first two reels land on 1
			// to 5, with 1 most likely. For example, 12 becomes 1, while 3 stays 3.
			int index1 = ReRandomIndex(UnityEngine.Random.Range (1, 25));
			int index2 = ReRandomIndex(UnityEngine.Random.Range (1, 20));
            int index3 = 1;
            // The third reel is rerolled from 1 to 4 until it differs from both others. The three
            // reels therefore never all match, and this path ends on the fail panel.
            while (index1 == index3 || index2 == index3)
            {
                index3 = UnityEngine.Random.Range(1, 5);
            }
            setIconIndex(index1, index2, index3); 
            IconItem3.setEndAction(delegate
            {
                RunStatus = 2;
                Showfail();
            });
		}
	}
	private int ReRandomIndex(int index)
	{
        int temp = 1;
		if (index > 5 || index == 1) {
			return temp;
		} else {
			return index;
		}
	}
    public void InitItemIwc(IdWithCount iwc)
    {
        // Sets the last reel's end action so the run finishes with the win panel for this reward.
        IconItem3.setEndAction(delegate
        {
            RunStatus = 2;
            ShowWin(iwc);
        });
    }
	public void setIconIndex(int index1,int index2,int index3)
	{
		IconItem1.IconIndex=index1;
		IconItem2.IconIndex=index2;
		IconItem3.IconIndex=index3;
	}
	void Update () {
		if (IsRotate) {
			// Below 500 degrees the speed grows by 20 per frame until it passes 1000 (1, 21, ...,
			// 1001). From 1000 to 30 degrees before the stop point it drops by 11 per frame while
			// above 60. Between these windows the speed stays unchanged.
			distance += Time.deltaTime * RotateSpeed;
			if (distance < 500 ) {
				if (RotateSpeed < 1000) {
					RotateSpeed +=20;
				}
			} else if (distance < TurnTableDistanceMax - 30 - StopDistance && distance > TurnTableDistanceMax - 1000 - StopDistance) {
				if (RotateSpeed > 60 ) {
					RotateSpeed -=11;
				}
            } else if (distance < TurnTableDistanceMax - StopDistance)
            {
                // Speed drops by 1 here only when distance is also past 2870, which requires
                // StopDistance below 10, that is, target slot 0.
                if (distance - StopDistance > TurnTableDistanceMax - StopDistance - 10 && distance < TurnTableDistanceMax - StopDistance && RotateSpeed > 5)
                {
                    RotateSpeed--;
                }
            }
            else
            {
                // The frame that crosses the stop point returns before rotating. After the win
                // effect, a pending slot run closes the dial and opens the run panel after 3 s.
                // Otherwise a coin reward flies in after 1.3 s and the dial closes after 3 s.
                IsRotate = false;
                WinEffect.SetActive(true);
                if (IsOpenJP)
                {
                    IsOpenJP = false;
                    Invoke("CloseJackPotTurntablePanel", 3f);
                    Invoke("ShowRunPanel", 3f);
                }
                else
                {
                    if (isShowGetCoin)
                    {
                        isShowGetCoin = false;
                        Invoke("ShowGetCoin", 1.3f);
                    }
                    Invoke("CloseJackPotTurntablePanel", 3f);

                }
                return;
            }
			JackPotTurntable.gameObject.transform.Rotate (new Vector3 (0f, 0f, -1f) * RotateSpeed * Time.deltaTime);
		}
		item.UpdateItem(GameCenter.jackPotItem);
		progressbar.value = GameCenter.jackPotprogress;
	}

    private void ShowGetCoin()
    {
        GameCenter.UIGAME.getItemControl.ShowEffect(items);
    }

    private void CloseJackPotTurntablePanel()
    {
        JackPotTurntablePanel.gameObject.SetActive(false);
    }

    void setPrizePoolValue()
	{
	}
	public void ShowWin(IdWithCount iwc)
	{
        Debug.Log("ShowWin");
		EffJack.SetActive (true);
		WinCollider = this.win.gameObject.GetComponent<BoxCollider>();
		// Clicking the win panel calls CloseWin, which asks the timer for the prize pool and hides
		// the panel.
		UIEventListener.Get(WinCollider.gameObject).onClick=CloseWin;
        Debug.Log("ShowGetItemEffect");
		ShowGetItemEffect (iwc);
		win.gameObject.SetActive (true);
		BingoEffect.Play ();
        SoundManager.getInstance().PlayJackPotSoundEffect(true);
        SoundManager.getInstance().PlayJackPotBingoSoundEffect(false);
	}
		

	public void ShowGetItemEffect(IdWithCount iwc)
	{
		// One object flies per unit of the count. With count 5 and waittime 3, flights spawn at
		// 3.0, 3.3, 3.6, 3.9 and 4.2 s, and the call at 4.5 s cancels the repeat and schedules
		// closeGetItemPanel.
		MoveTimes = iwc.count;
		LabelCount.text = "x "+iwc.count.ToString ();
        GetItemIcon.spriteName = GameCenter.GD.GetItemIcon(iwc.id);
        GetItemIcon.MakePixelPerfect();
        JackPotGetItem.gameObject.SetActive (true);
        iTween.ScaleFrom(GetItemPanel.gameObject, iTween.Hash("scale", Vector3.one / 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBounce));
        StartCoroutine (CloseGetItemPanel ());
        InvokeRepeating ("CreateObjectMove", waittime, MoveDuration);

	}


	public void CreateObjectMove()
	{
		
		if (MoveTimes < 1) {
			CancelInvoke ("CreateObjectMove");
            Invoke("closeGetItemPanel", 2f);
		} else {
			MoveTimes--;

            SoundManager.getInstance().PlayJackPotReward();

			// Each clone starts on the reward icon under GetItemPanel, tweens to local (850, -430)
			// and is destroyed once its MoveDuration flight ends.
			GameObject obj = Instantiate (MoveObj.gameObject)as GameObject;
			obj.transform.parent = GetItemPanel.transform;
			obj.transform.position=	GetItemIcon.transform.position;
			obj.transform.localScale=	GetItemIcon.transform.localScale;

			TweenPosition.Begin (obj,MoveDuration, new Vector3 (850,-430, 0));
			StartCoroutine (DestroyObj (obj));
		}
	}
    private void closeGetItemPanel(GameObject go){
		win.gameObject.SetActive (false);
		JackPotGetItem.gameObject.SetActive (false);
	}
	IEnumerator DestroyObj(GameObject obj)
	{
		yield return new WaitForSeconds(MoveDuration);
		Destroy (obj);
	}
	IEnumerator CloseGetItemPanel()
	{
		yield return new WaitForSeconds (2);
        GetItemPanelCollider = this.GetItemPanel.gameObject.GetComponent<BoxCollider>();
        UIEventListener.Get(GetItemPanelCollider.gameObject).onClick = closeGetItemPanel;
	}

	void Showfail()
	{
		fail.SetActive (true);
        SoundManager.getInstance().PlayJackPotBingoSoundEffect(false);
	}

	void CloseWin(GameObject go)
	{
		GameCenter.TIMER.getPrizePool();
		win.gameObject.SetActive (false);
        SoundManager.getInstance().StopPlayJackPotHanbiSoundEffect();
        SoundManager.getInstance().PlayJackPotBingoSoundEffect(false);
	}

	void PullLottery()
	{
		TweenPosition.Begin(sprite.gameObject, 0.15f, new Vector3(0f, 0f, 0f));
		Invoke ("toInit", 0.15f);
        SoundManager.getInstance().PlayJackPotBingoSoundEffect(true);
	}
	private void toInit()
	{
		TweenPosition.Begin(sprite.gameObject, 0.6f, new Vector3(0f, 100f, 0f));
	}
	void runIcon(GameObject go)
	{		
		if (RunStatus == 0) {
			RunStatus = 1;
			PullLottery ();
			// An index of 0 counts as unset; the fallback 2, 3, 4 gives three different icons.
			if (IconItem1.IconIndex == 0 || IconItem2.IconIndex == 0 || IconItem3.IconIndex == 0) {
				IconItem1.IconIndex=2;
				IconItem2.IconIndex=3;
				IconItem3.IconIndex=4;
			}
			runIcon1 ();
		}
	}
	void runIcon1()
	{
		// Reels start 0.3 s apart. The first is flagged to stop at once, while the others wait for
		// the callback chain set up in Start.
		IconItem1.status = 1;
		IconItem1.IsStop = true;
		Invoke ("runIcon2", 0.3f);
		
	}
	void runIcon2()
	{
		IconItem2.status = 1;
		Invoke ("runIcon3", 0.3f);
		
	}
	void runIcon3()
	{
		IconItem3.status = 1;
	}
	public void showRule()
	{
		RulePanel.gameObject.SetActive (true);
	}
	public void closeRule()
	{
		RulePanel.gameObject.SetActive (false);
	}
}

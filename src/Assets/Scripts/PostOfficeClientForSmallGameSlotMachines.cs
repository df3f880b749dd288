/*
 * Drives the client side of a timed slot-machine betting mini-game: it registers for six server
 * message types, keeps the player's per-position bet totals and the bet-type price table, and
 * animates torpedo sprites, three spinning reels and a result panel. Server messages arrive
 * through onMessage, and the state number from the init and status messages drives onSetState.
 * State 1 opens betting and starts a stream of random decoy torpedoes, and state 4 clears the
 * round. A public result message fills the reel indices and starts startRun, whose final reel
 * delegate leads through waitOpen to openResultPanel. openResultPanel uses the user result stored
 * earlier by the open-prize message, but only once. PoundFish is a separate serializable data
 * record with a guarded field update.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class PostOfficeClientForSmallGameSlotMachines : PostOfficeClient
{
	private PostOffice POST = null;
    /// <summary>
    /// Maps bet type 1 to 6 to its coin cost. Start fills the defaults, and the init message may
    /// overwrite the prices, but only for ids already present.
    /// </summary>
    private Dictionary<int, int> slotBetTypeCostList;
    /// <summary>
    /// Running coin total the player has bet on each of the seven positions this round. It is
    /// rebuilt with zeros by onResetUserBetList, raised on each confirmed bet, and restored from
    /// the init message.
    /// </summary>
    public Dictionary<string, int> slotBetPostionList;
	public IdWithCount[] testList;
	public bool isInit;
    public bool isUserCanBet = false;
    /// <summary>
    /// Current round stage as sent by the server. Case 1 is betting, 3 shows the draw tip, 4 clears
    /// the round, and 2 only blanks the tip.
    /// </summary>
    public int  betState = 3;
    public int  bet_Type = 1;

    public List<SmallGameSlotMachinesRecorder> history;
    public SmallGameSlotMachinesResult nowUserResult;
    public SmallGameSlotMachinesRecorder nowPublicResult;

	/// <summary>
	/// Local clock time at which the current stage ends, computed as now plus the server's
	/// next_time milliseconds.
	/// </summary>
	public DateTime nextETA;

	public bool isOnTest = false;
	public int nextTime;
	public string testBetPostion;
	public int testBetType;
	public bool testBet = false;

	public UILabel timeLabel;
	public UILabel timeTip;
	public UILabel userCoin;
	public UILabel userName;
	private string timeTipString;

	public SmallGameSlotMachinesBetTypeSeletor[] betTypeSeletorList;
	public SmallGameSlotMachinesRecordControl fishRecordControl;
	public SmallGameSlotMachinesLottery IconItem0;
	public SmallGameSlotMachinesLottery IconItem1;
	public SmallGameSlotMachinesLottery IconItem2;
	public int iconIndex0,iconIndex1,iconIndex2;
	public GameObject[] resultList;
    public SmallGameSlotMachinesResultIconAnimation[] resultIconList;

    public UISprite[] resultHalo;
	public UIPanel resultPanel;
	public UILabel resultBetCoin;
    public GameObject sorryTip;
	public UILabel resultSystemSWCoin;
	public UILabel resultSWCoin;
	public UIGrid resultAtion;
	public UISprite[] resultSpList;

	public UISprite resultMultipleSp;
	public GameObject resultMultipleDouble;
	public GameObject scorllView0;
	public GameObject scorllView1;
	public GameObject scorllView2;
	public GameObject viewNormarlEffect;
	public GameObject viewDoubleEffect;
	public GameObject resultNormarlEffect;
	public GameObject resultDoubleEffect;
	public GameObject resultDoubleTite;

	public UISprite[] torpedoSpriteList;
	public UIPanel windowPanel;
	public GameObject rulePanel;
	public GameObject shopPanel;
	public UIPanel torpedoPanel ;
    public List<UISprite> torpedoSpriteListPool =new List<UISprite>();

    public List<UISprite> torpedoSpriteListPool0=new List<UISprite>();
    public List<UISprite> torpedoSpriteListPool1=new List<UISprite>();
    public List<UISprite> torpedoSpriteListPool2=new List<UISprite>();
    public List<UISprite> torpedoSpriteListPool3=new List<UISprite>();
    public List<UISprite> torpedoSpriteListPool4=new List<UISprite>();
    public List<UISprite> torpedoSpriteListPool5=new List<UISprite>();
    public List<UISprite> torpedoSpriteListPool6=new List<UISprite>();

    public int autoBetMinTimes=30;
	public int autoBetMaxTimes=60;

	public float autoBetIntervalTimeMin=0.05f;
	public float autoBetIntervalTimeMax=0.7f;

	public int autoBetCountMin=1;
	public int autoBetCountMax=5;

	public float autoBetFlyTime=0.2f;

	public float autoBetDelayTimeMin=0.01f;
	public float autoBetDelayTimeMax=0.15f;

	public float waitToShowReultDuration = 1f;

    public float torpedoMoveHeight = 200;
	/// <summary>
	/// Set when the player's own result message arrives and cleared when openResultPanel uses it.
	/// Without that result, the panel hides every user result row.
	/// </summary>
	private bool isGetUserResult;

    //特效
    public GameObject[] effectList;
    public GameObject loadingPanel;

	// Use this for initialization
	void Start () 
	{
        // Registers this client for each message type that onMessage switches on, then requests
        // the initial game state. The Init reply is what sets isInit and hides the loading panel.
        AsyncImageDownload.CreateSingleton();

		POST = GameCenter.POST;

        POST.RegistPostOfficeClient("smallGame_bet_put",this);
        POST.RegistPostOfficeClient("smallGame_bet_cancel",this);
        POST.RegistPostOfficeClient("smallGame_bet_init",this);
        POST.RegistPostOfficeClient("smallGame_bet_status",this);
        POST.RegistPostOfficeClient("smallGame_bet_openPrize",this);
        POST.RegistPostOfficeClient("smallGame_bet_res",this);

        POST.MsgOut(NetMessageType.SmallGameSlotMachinesInit);

        // Default prices. onMsgSlotMechinesInit can replace them, so cost checks in onUserBet use
        // server values after init.
        slotBetTypeCostList = new Dictionary<int, int>();
        slotBetTypeCostList.Add(1, 20000);
        slotBetTypeCostList.Add(2, 100000);
        slotBetTypeCostList.Add(3, 500000);
        slotBetTypeCostList.Add(4, 1000000);
        slotBetTypeCostList.Add(5, 2000000);
        slotBetTypeCostList.Add(6, 4000000);

        onResetUserBetList();
        userName.text   = GameCenter.NowUser.userNickname;
        history =  new List<SmallGameSlotMachinesRecorder>();
        setBetButtonstate(true,bet_Type);

	}
    void Update()
    {
        // Inspector test hook: ticking testBet fires a single bet with testBetPostion and
        // testBetType, then resets itself.
        if (testBet)
        {
            testBet = false;
            onUserBet(testBetPostion, testBetType);
        }
        if (isInit)
        {
            userCoin.text = GameCenter.NowUser.coin.ToString();
            // The countdown shows only in states 1 and 3 while seconds remain. With nextETA 12.7 s
            // ahead, getNextStateTime gives 12; once the time has passed it gives 0 and the label
            // clears.
            nextTime = getNextStateTime();
            if (nextTime > 0 && (betState == 1 ||  betState == 3))
            {
                timeLabel.text = nextTime.ToString();
            }
            else
            {
                timeLabel.text = string.Empty;
            }
        }
        // Copies the bet totals into testList every frame so they can be viewed as an array in the
        // inspector.
        List<IdWithCount> list = new List<IdWithCount>();
        foreach (KeyValuePair<string, int> current in this.slotBetPostionList)
        {
            list.Add(new IdWithCount(current.Key, current.Value));
        }
        this.testList = list.ToArray();
    }

    /// <summary>
    /// Replaces the dictionary, rather than zeroing it, with the six fish positions and SW all at
    /// zero. Position keys sent by the server or the UI must match these strings, or bets are
    /// ignored.
    /// </summary>
    private void onResetUserBetList()
    {
        slotBetPostionList = new Dictionary<string, int>();
        slotBetPostionList.Add("FISH_1", 0);
        slotBetPostionList.Add("FISH_2", 0);
        slotBetPostionList.Add("FISH_3", 0);
        slotBetPostionList.Add("FISH_4", 0);
        slotBetPostionList.Add("FISH_5", 0);
        slotBetPostionList.Add("FISH_6", 0);
        slotBetPostionList.Add("SW", 0);
    }

	/// <summary>
	/// Applies a server stage. isUserCanBet is cleared first, so any state other than 1 ends the
	/// random-bet coroutine loop and makes onUserBet refuse bets.
	/// </summary>
	private void onSetState(int state)
	{
		betState=state;

		isUserCanBet = false;

		switch(state)
		{
			case 1:
				timeTipString = "押注时间";
				isUserCanBet = true;
                // Entering betting destroys every torpedo left from the previous round before new
                // random ones start appearing.
                for (int i = 0; i < this.torpedoSpriteListPool.Count; i++)
                {
                    UnityEngine.Object.Destroy(this.torpedoSpriteListPool[i].gameObject);
                }
                this.torpedoSpriteListPool.Clear();
                base.StartCoroutine(this.doRandomToBetAnmation());
                break;
            case 2:
                this.timeTipString = string.Empty;
                break;
            case 3:
                this.timeTipString = "开奖时间";
                break;
            case 4:
                this.timeTipString = string.Empty;
                // The round-end state hides the result panel, zeroes the player's totals and
                // redraws the record icons. These now include the newest result, which
                // onMsgSlotMechinesBetResult inserted.
                this.closeResultPanel();
                this.onResetUserBetList();
                if (this.isOnTest)
                {
                    UnityEngine.Debug.Log("[SLOTMECHINES] Notify History Change  ");
                }
                this.fishRecordControl.setFishesRecordIcon(this.history);
                break;
        }
        // The label gets the tip from this call, or keeps the previous tip when the state matches
        // no case.
        this.timeTip.text = this.timeTipString;
        if (this.isOnTest)
        {
            UnityEngine.Debug.Log("[SLOTMECHINES] Notify State Change  ");
        }
    }

    /// <summary>
    /// Spawns one decoy torpedo after each random delay between autoBetDelayTimeMin and
    /// autoBetDelayTimeMax, for as long as betting stays open. The loop checks the flag after its
    /// spawn, and randomToBetAnmation checks it too, so one late wake-up does nothing.
    /// </summary>
    private IEnumerator doRandomToBetAnmation()
    {
        while(isUserCanBet)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(autoBetDelayTimeMin, autoBetDelayTimeMax));
            this.randomToBetAnmation();
        }
    }
    /// <summary>
    /// Adopts the new 1-based bet type only when its selector toggle is on, so turning a toggle off
    /// never changes bet_Type.
    /// </summary>
    public void onBetTypeSelectionChange(int type){  
        if(bet_Type != type)
        {
            if(betTypeSeletorList[type-1].Toggle.value)
            {
                bet_Type = type;
                betTypeSeletorList[type-1].Toggle.value = true;
            }
        }  
        
    }
    /// <summary>
    /// Picks a random decoy bet and plays it greyed out, without touching the player's totals.
    /// </summary>
    public void randomToBetAnmation()
	{
		if(!isUserCanBet)
			return ;

		string titleString = "FISH_";
		int torpedoType = 1;
        string betPositonType = "FISH_1";
        betPositonType="FISH_1";
		// The integer Range excludes its upper bound, so torpedoType is 1 to 6 and positionType is
		// 1 to 7.
		torpedoType = UnityEngine.Random.Range(1, 7);
        int positionType = UnityEngine.Random.Range(1, 8);
        // Position 7 means SW, but only types 5 and 6 go there and are drawn as type 6. For
        // example, type 5 with position 7 becomes type 6 on SW. Type 3 with position 7 falls
        // through both branches and stays on FISH_1.
        if (torpedoType <= 6 && positionType >= 7 && torpedoType >= 5)
        {
            torpedoType = 6;
            betPositonType = "SW";
        }
        else if(torpedoType<=6 && positionType<=6){
            betPositonType=titleString+positionType;
        }
        
        torpedoMoveAnimation(torpedoType, betPositonType, false);
	}
	
	/// <summary>
	/// Tapping a position places a bet of the currently selected type. No bet is placed when
	/// bet_Type is -1.
	/// </summary>
	public void onPositionTypeSelectionChange(string positon){	
        if(bet_Type!=-1)
        {
            onUserBet(positon,bet_Type);
		}
    }
    /// <summary>
    /// Forwards the availability flag and selected type to every bet type selector.
    /// </summary>
    public void setBetButtonstate(bool type,int index_type){
        foreach(SmallGameSlotMachinesBetTypeSeletor seletlor in betTypeSeletorList){
            seletlor.setAvailable(type,index_type);
        }

    }
   
	/// <summary>
	/// Starts the reels in two steps 0.3 s apart. The first two reels share iconIndex0 and spin a
	/// distance of 1800. The third spins 7200, so it runs much longer and carries the end action.
	/// </summary>
	private IEnumerator startRun()
	{
		for(int i=0;i<2;i++)
		{
			yield return new WaitForSeconds(0.3f);
			if(i==0)
			{   

				SoundManager.getInstance().PlayJackPotBingoSoundEffect(true);

				IconItem0.IconIndex = iconIndex0 ;
				IconItem0.resetRunDistance(1800);
				IconItem0.status = 1;
				IconItem0.IsStop = true;
                this.shakeAnimation(this.scorllView0, 5f);

				IconItem1.IconIndex = iconIndex1;
				IconItem1.resetRunDistance(1800);
				IconItem1.status = 1;
				IconItem1.IsStop = true;
                this.shakeAnimation(this.scorllView1, 5f);

                // When this delegate runs, it sets IsStop on the third reel and stops the shake
                // and effects of the first two reels.
                this.IconItem1.setcallback(delegate {
                    this.IconItem2.IsStop = true;
                    this.stopshakeAnimation(this.scorllView0);
                    this.stopshakeAnimation(this.scorllView1);
                    this.effectList[0].gameObject.SetActive(false);
                    this.effectList[1].gameObject.SetActive(false);
                });

				effectList[0].gameObject.SetActive(true);
				effectList[1].gameObject.SetActive(true);
			}
			else if(i==1)
			{
				IconItem2.IconIndex = iconIndex2;
				IconItem2.resetRunDistance(7200);
				IconItem2.status = 1;
                this.shakeAnimation(this.scorllView2, 8.5f);

                // When the third reel's end action runs, it resets all stop flags, zeroes the
                // prize labels, stops the sound and effects, and shows the normal or double frame
                // by doubleFlag. waitOpen then shows the results after waitToShowReultDuration.
                this.IconItem2.setEndAction(delegate {
                    this.IconItem0.IsStop = false;
                    this.IconItem1.IsStop = false;
                    this.IconItem2.IsStop = false;
                    this.resultBetCoin.text = "0";
                    this.resultSWCoin.text = "0";
                    SoundManager.getInstance().PlayJackPotBingoSoundEffect(false);
                    this.stopshakeAnimation(this.scorllView2);
                    foreach (GameObject effect in this.effectList)
                    {
                        effect.gameObject.SetActive(false);
                    }
                    this.viewNormarlEffect.SetActive(this.nowPublicResult.doubleFlag == 0);
                    this.viewDoubleEffect.SetActive(this.nowPublicResult.doubleFlag == 1);
                    base.StartCoroutine(this.waitOpen());
                });
                effectList[2].gameObject.SetActive(true); // 特效
            }
        }
    }

    /// <summary>
    /// Delay between the reels stopping and the result panel appearing.
    /// </summary>
    private IEnumerator waitOpen()
    {
        yield return new WaitForSeconds(this.waitToShowReultDuration);
        this.openResultPanel();
    }

    public void openResultPanel()
    {
        SoundManager.getInstance().PlayJackPotSoundEffect(false);
        this.resultPanel.gameObject.SetActive(true);
        if (this.isOnTest)
        {
            UnityEngine.Debug.Log("nowUserResult.doubleFlag:" + this.nowUserResult.doubleFlag);
        }
        if (this.isOnTest)
        {
            UnityEngine.Debug.Log("nowPublicResult.doubleFlag:" + this.nowPublicResult.doubleFlag);
        }
        // The first two result sprites show the system prize fish and the rest show the double-key
        // fish, matching the reel icons set in onMsgSlotMechinesBetResult.
        for (int i = 0; i < this.resultSpList.Length; i++)
        {
            if (i < 2)
            {
                this.resultSpList[i].spriteName = "minigameItem_0" + this.getIconIndex(this.nowPublicResult.betSysPrizeKey);
                continue;
            }
            this.resultSpList[i].spriteName = "minigameItem_0" + this.getIconIndex(this.nowPublicResult.betPrizeDoubleKey);
        }
        this.resultMultipleDouble.SetActive(this.nowPublicResult.doubleFlag == 1);
        this.resultMultipleSp.spriteName = "minifish_0" + this.getIconIndex(this.nowPublicResult.betSysPrizeKey);
        this.resultMultipleSp.MakePixelPerfect();
        this.resultNormarlEffect.SetActive(this.nowPublicResult.doubleFlag == 0);
        this.resultDoubleEffect.SetActive(this.nowPublicResult.doubleFlag == 1);
        this.resultDoubleTite.SetActive(this.nowPublicResult.doubleFlag == 1);
        // getIconIndex returns 1 to 6, so this indexes halos 0 to 5. closeResultPanel turns all
        // halos back off.
        this.resultHalo[this.getIconIndex(this.nowPublicResult.betSysPrizeKey) - 1].gameObject.SetActive(true);
        // The user result is consumed here, so a later panel opening without a new open-prize
        // message hides the user rows.
        if (this.isGetUserResult)
        {
            this.isGetUserResult = false;
            if (this.nowUserResult.swFlag == 1)
            {
                this.resultList[0].gameObject.SetActive((this.nowUserResult.betPrizeWorth > 0L));
                this.resultList[2].gameObject.SetActive(true);
                // Values with at least six digits are shown in units of ten thousand with a "w"
                // suffix. For example, 250000 / 100000 = 2 > 0, so it shows 250000 / 10000 =
                // "25w". A value of 99999 shows as "99999". The same format is used for the SW
                // values below.
                this.resultBetCoin.text = (this.nowUserResult.betPrizeWorth / 100000L) > 0L ? ((this.nowUserResult.betPrizeWorth / 10000L) + "w") : this.nowUserResult.betPrizeWorth.ToString();
                this.resultSWCoin.text =(this.nowUserResult.swPrizeWorth / 100000L) > 0L ? ((this.nowUserResult.swPrizeWorth / 10000L) + "w") : this.nowUserResult.swPrizeWorth.ToString();
                this.resultSystemSWCoin.text =(this.nowUserResult.swSysPrizeWorth / 100000) > 0 ? ((this.nowUserResult.swSysPrizeWorth / 10000) + "w") : this.nowUserResult.swSysPrizeWorth.ToString();
            }
            else
            {
                // Without the SW flag, the SW row is hidden, and the sorry tip appears exactly
                // when the bet prize row is hidden, meaning the prize is 0 or less.
                this.resultList[0].gameObject.SetActive((this.nowUserResult.betPrizeWorth > 0L));
                this.resultBetCoin.text = (this.nowUserResult.betPrizeWorth / 100000L) > 0L ? ((this.nowUserResult.betPrizeWorth / 10000L) + "w") : this.nowUserResult.betPrizeWorth.ToString();
                this.sorryTip.SetActive(!this.resultList[0].gameObject.activeSelf);
                this.resultList[2].gameObject.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject result in this.resultList)
            {
                result.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Undoes what openResultPanel and the reel end action turned on. It runs at the start of state
    /// 4.
    /// </summary>
    public void closeResultPanel()
    {
        foreach (UISprite sprite in this.resultHalo)
        {
            sprite.gameObject.SetActive(false);
        }
        this.resultPanel.gameObject.SetActive(false);
        this.viewNormarlEffect.SetActive(false);
        this.viewDoubleEffect.SetActive(false);
        this.resultNormarlEffect.SetActive(false);
        this.resultDoubleEffect.SetActive(false);
        this.sorryTip.SetActive(false);
    }

    public void closeResultIconList()
    {
    }

    /// <summary>
    /// Maps FISH_1 to FISH_6 to 1 to 6. SW and any unknown or null key fall back to 1, so sprite
    /// names and the halo index always stay in range.
    /// </summary>
    private int getIconIndex(string betSysPrizeKey)
    {
        if (betSysPrizeKey == "FISH_1")
        {
            return 1;
        }
        if (betSysPrizeKey == "FISH_2")
        {
            return 2;
        }
        if (betSysPrizeKey == "FISH_3")
        {
            return 3;
        }
        if (betSysPrizeKey == "FISH_4")
        {
            return 4;
        }
        if (betSysPrizeKey == "FISH_5")
        {
            return 5;
        }
        if (betSysPrizeKey == "FISH_6")
        {
            return 6;
        }
        return 1;
    }

    /// <summary>
    /// Small fixed-amplitude position shake on a reel view. stopshakeAnimation stops iTween
    /// animations on that object.
    /// </summary>
    private void shakeAnimation(GameObject obj, float duration)
    {
        Vector3 amount = new Vector3(0.02f, 0.03f, 0f);
        iTween.ShakePosition(obj, amount, duration);
    }

    private void stopshakeAnimation(GameObject obj)
    {
        iTween.Stop(obj);
    }

    private void torpedoMoveAnimation(int torpedoType, string betPositonType, bool isUserBet)
    {

        if (this.isOnTest)
        {
            UnityEngine.Debug.Log("----------------------------------------------------torpedoType:" + torpedoType + "betPositonType:" + betPositonType);
        }

        // Each position has its own base point, jittered randomly by up to 60 units in x and 45 in
        // y, or 65 in y for SW. An unknown position uses the FISH_1 area.
        Vector3 vector;
        if (torpedoType >= 1)
        {
            switch (betPositonType)
            {
                case "FISH_1":
                    vector = new Vector3(-1585 + (float)UnityEngine.Random.Range(0, 60), -875 - UnityEngine.Random.Range(0, 45), 0f);
                    break;
                case "FISH_2":
                    vector = new Vector3(-1355 + (float)UnityEngine.Random.Range(0, 60), -875 - UnityEngine.Random.Range(0, 45), 0f);
                    break;
                case "FISH_3":
                    vector = new Vector3(-1090 + (float)UnityEngine.Random.Range(0, 60), -875 - UnityEngine.Random.Range(0, 45), 0f);
                    break;
                case "SW":
                    vector = new Vector3(-790 + UnityEngine.Random.Range(0, 60), -850 - UnityEngine.Random.Range(0, 65), 0f);
                    break;
                case "FISH_4":
                    vector = new Vector3(-460 + UnityEngine.Random.Range(0, 60), -875 - UnityEngine.Random.Range(0, 45), 0f);
                    break;
                case "FISH_5":
                    vector = new Vector3(-200 + UnityEngine.Random.Range(0, 60), -875 - UnityEngine.Random.Range(0, 45), 0f);
                    break;
                case "FISH_6":
                    vector = new Vector3(0 + UnityEngine.Random.Range(0, 60), -875 - UnityEngine.Random.Range(0, 45), 0f);
                    break;
                default:
                    vector = new Vector3(-1585 + (float)UnityEngine.Random.Range(0, 60), -875 - UnityEngine.Random.Range(0, 45), 0f);
                    break;
            }
            // Clones the template sprite for the type, so torpedoType must be 1 to 6 to index
            // torpedoSpriteList. Every clone goes into torpedoSpriteListPool, which state 1
            // destroys.
            UISprite uISprite = UnityEngine.Object.Instantiate<UISprite>(this.torpedoSpriteList[torpedoType - 1]);
            uISprite.transform.parent = this.torpedoPanel.transform;
            // A player's torpedo starts at its template's position and flies in over
            // autoBetFlyTime. A decoy starts torpedoMoveHeight above its target and drops in 0.1
            // to 0.5 s, tinted grey.
            uISprite.transform.localPosition = (isUserBet ? this.torpedoSpriteList[torpedoType - 1].transform.localPosition : new Vector3(vector.x, vector.y + this.torpedoMoveHeight, vector.z));
            uISprite.transform.localScale = Vector3.one;
            uISprite.gameObject.SetActive(true);
            this.torpedoSpriteListPool.Add(uISprite);
            if (isUserBet)
            {
                uISprite.depth = 10;
                TweenPosition.Begin(uISprite.gameObject, this.autoBetFlyTime, vector);
            }
            else
            {
                uISprite.color = new Color(0.7f, 0.7f, 0.7f);
                TweenPosition.Begin(uISprite.gameObject, UnityEngine.Random.Range(0.1f, 0.5f), vector);
            }
        }
    }

	
    /// <summary>
    /// Performs only a local check before asking the server. Totals change only when the server
    /// confirms in onMsgSlotMechinesBet. Too few coins opens the coin shop instead of sending.
    /// </summary>
    public void onUserBet(string betPosition, int betType)
    {
        if (!this.isUserCanBet)
        {
            return;
        }
        if (this.slotBetTypeCostList.ContainsKey(betType) && this.slotBetPostionList.ContainsKey(betPosition))
        {
            int cost = this.slotBetTypeCostList[betType]; // 下注的值
            // For example, with default prices, bet type 2 needs at least 100000 coins.
            if (GameCenter.NowUser.coin >= (long)cost)
            {
                if (this.isOnTest)
                {
                    UnityEngine.Debug.Log("onUserBet" + betPosition + "  " + betType);
                }
                this.POST.MsgOut(NetMessageType.SmallGameSlotMachinesBet, betPosition, betType);
            }
            else
            {
                if (this.isOnTest)
                {
                    UnityEngine.Debug.Log(string.Concat("[SLOTMECHINES] Bet faild (Local) : @ ", betPosition, " == ", betType, " :: ", this.slotBetTypeCostList[betType]));
                }
                GameCenter.WINDOW.OpenShopCoin();
            }
        }
        else if (this.isOnTest)
        {
            UnityEngine.Debug.Log("[Small Game Slot Machines] Wrong Bet Type or Position  @ " + betPosition + "  " + betType);
        }
    }
    /// <summary>
    /// Returns whole seconds left in the stage, floored at 0, or -1 before initialization.
    /// </summary>
    public int getNextStateTime()
    {
        if (this.isInit)
        {
            return UnityEngine.Mathf.Max(0, (int)this.nextETA.Subtract(System.DateTime.Now).TotalSeconds);
        }
        return -1;
    }

    /// <summary>
    /// Snapshot of the per-position totals as id and count pairs, or an empty array until the init
    /// message has been handled.
    /// </summary>
    public IdWithCount[] getUserBetList()
    {
        if (!this.isInit)
        {
            return new IdWithCount[0];
        }

        List<IdWithCount> list = new List<IdWithCount>();
        foreach (KeyValuePair<string, int> current in this.slotBetPostionList)
        {
            list.Add(new IdWithCount(current.Key, current.Value));
        }
        return list.ToArray();
    }

    /// <summary>
    /// Routes each registered message type to its handler. Unknown ids are ignored.
    /// </summary>
    public override void onMessage(string typeId, Hashtable msg)
    {
        switch (typeId)
        {
            case "smallGame_bet_put":
                this.onMsgSlotMechinesBet(msg);
                break;
            case "smallGame_bet_cancel":
                this.onMsgSlotMechinesBetCancel(msg);
                break;
            case "smallGame_bet_init":
                this.onMsgSlotMechinesInit(msg);
                break;
            case "smallGame_bet_status":
                this.onMsgSlotMechinesStatus(msg);
                break;
            case "smallGame_bet_openPrize":
                this.onMsgSlotMechinesOpenPrize(msg);
                break;
            case "smallGame_bet_res":
                this.onMsgSlotMechinesBetResult(msg);
                break;
        }
    }

    private void onMsgSlotMechinesBet(Hashtable msg)
    {
        // A missing status defaults to 1, which matches no branch, so the reply is ignored.
        int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            string betPosition = PostOfficeWorker.getHashtableValue(msg, "bet_type", null);
            int worthType = int.Parse(PostOfficeWorker.getHashtableValue(msg, "worth_type", "-1"));

            if (betPosition != null && this.slotBetPostionList.ContainsKey(betPosition) && this.slotBetTypeCostList.ContainsKey(worthType))
            {
                // Adds the price of the confirmed bet type to the position's total. For example,
                // worth_type 3 on FISH_2 adds 500000 at default prices. The player's torpedo is
                // then animated with that type's sprite.
                this.slotBetPostionList[betPosition] += this.slotBetTypeCostList[worthType];
                UnityEngine.Debug.Log(string.Concat(new object[]
                {
                    "[SLOTMECHINES] Bet successed : @ ",
                    betPosition,
                    " == ",
                    worthType,
                    " :: ",
                    this.slotBetTypeCostList[worthType]
                }));

                this.torpedoMoveAnimation(worthType, betPosition, true);
                return;
            }
        }
        else if (status == -2)
        {
            if (this.isOnTest)
            {
                UnityEngine.Debug.Log("[SLOTMECHINES] Bet faild : @  Less Coin");
            }
            GameCenter.WINDOW.OpenShopCoin();
            return;
        }
        else if (status == -99)
        {
            GameCenter.ALERT.CreatWarningBox(PostOfficeWorker.getHashtableValue(msg, "desc", null), null, GameCenter.DD.GetText("T_Warning", new string[0]), "确定");
        }
    }
    /// <summary>
    /// A successful cancel clears all of the player's bet totals at once.
    /// </summary>
    private void onMsgSlotMechinesBetCancel(Hashtable msg)
    {
        int status = System.Int32.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            this.onResetUserBetList();
        }
    }

    private void onMsgSlotMechinesInit(Hashtable msg)
    {
        string historyJson = PostOfficeWorker.getHashtableValue(msg, "history", "[]");
        // JsonUtility cannot parse a bare JSON array, so each list payload is wrapped as an object
        // with a list field before parsing.
        historyJson = "{\"list\":" + historyJson + "}";
        SmallGameSlotMachinesRecorder[] records = JsonUtility.FromJson<SmallGameSlotMachinesRecorderList>(historyJson).list;
        this.history = new List<SmallGameSlotMachinesRecorder>();
        if (records.Length > 0)
        {
            foreach (SmallGameSlotMachinesRecorder item in records)
            {
                this.history.Add(item);
            }
        }
        if (this.isOnTest)
        {
            UnityEngine.Debug.Log("[SLOTMECHINES] Notify History Change  ");
        }
        string worthJson = PostOfficeWorker.getHashtableValue(msg, "bet_worth_list", "[]");
        worthJson = "{\"list\":" + worthJson + "}";
        IdWithCount[] worthList = JsonUtility.FromJson<IdWithCountList>(worthJson).list;
        if (worthList.Length > 0)
        {
            foreach (IdWithCount worth in worthList)
            {
                // Only bet types already in the price table are updated. An id that is not an
                // integer makes int.Parse throw.
                if (this.slotBetTypeCostList.ContainsKey(int.Parse(worth.id)))
                {
                    this.slotBetTypeCostList[int.Parse(worth.id)] = worth.count;
                }
            }
        }
        this.fishRecordControl.setFishesRecordIcon(this.history);
        string userBetJson = PostOfficeWorker.getHashtableValue(msg, "user_history_bet", "[]");
        userBetJson = "{\"list\":" + userBetJson + "}";
        IdWithCount[] userBetList = JsonUtility.FromJson<IdWithCountList>(userBetJson).list;
        if (userBetList.Length > 0)
        {
            foreach (IdWithCount userBet in userBetList)
            {
                // Restores the player's totals for this round after a reconnect or re-entry.
                // Unknown position ids are skipped.
                if (this.slotBetPostionList.ContainsKey(userBet.id))
                {
                    this.slotBetPostionList[userBet.id] = userBet.count;
                }
            }
        }
        int stage = int.Parse(PostOfficeWorker.getHashtableValue(msg, "cur_stage", "-1"));
        // A negative or missing stage returns before isInit is set, so the countdown, the bet list
        // and the loading panel stay in their uninitialized state.
        if(stage<0){
            UnityEngine.Debug.Log("[Small Game Slot Machines] Wrong Now State @ "+stage);
            return;
        }
        onSetState(stage);
        int nextTimeMs = int.Parse(PostOfficeWorker.getHashtableValue(msg, "next_time", "0"));
        nextETA = System.DateTime.Now.AddMilliseconds((double)nextTimeMs);
        isInit = true;
        this.loadingPanel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Periodic stage change from the server. A negative or missing stage is logged and ignored,
	/// and nextETA keeps its old value.
	/// </summary>
	private void onMsgSlotMechinesStatus(Hashtable msg)
	{   
		int state = Int32.Parse(PostOfficeWorker.getHashtableValue(msg,"bet_stage", "-1"));
        if(state<0){
            UnityEngine.Debug.Log("[Small Game Slot Machines] Wrong Now State @ "+state);
            return;
        }
        onSetState(state);

        int nextTimeMs = System.Int32.Parse(PostOfficeWorker.getHashtableValue(msg, "next_time", "0"));
        this.nextETA = System.DateTime.Now.AddMilliseconds((double)nextTimeMs);
	}

    /// <summary>
    /// Stores the player's own win data. It is shown when the reels finish, if that happens after
    /// this message arrives.
    /// </summary>
    private void onMsgSlotMechinesOpenPrize(Hashtable msg)
    {   
        string jsonString = PostOfficeWorker.getHashtableValue(msg,"res", "{}");
        nowUserResult = JsonUtility.FromJson<SmallGameSlotMachinesResult>(jsonString);
        UnityEngine.Debug.Log("[SLOTMECHINES] User Bet Result : @ "+nowUserResult.ToString());

        isGetUserResult = true;
    }
	
	/// <summary>
	/// Stores the public draw, sets the first two reels to the system prize fish and the third to
	/// the double key, and puts the draw first in the history. The record icons show it at state 4.
	/// </summary>
	private void onMsgSlotMechinesBetResult(Hashtable msg)
	{   
        string jsonString = PostOfficeWorker.getHashtableValue(msg,"res", "{}");
        nowPublicResult = JsonUtility.FromJson<SmallGameSlotMachinesRecorder>(jsonString);
        if (this.isOnTest)
        {
            UnityEngine.Debug.Log("[SLOTMECHINES] Public Bet Result : @ "+nowPublicResult.ToString());
        }

        iconIndex0 = getIconIndex(nowPublicResult.betSysPrizeKey);
        iconIndex1 = iconIndex0;
        iconIndex2 = getIconIndex(nowPublicResult.betPrizeDoubleKey);
        history.Insert(0,nowPublicResult);
        base.StartCoroutine(startRun());
	}

	public void closeMiniGame()
	{
		UnityEngine.Debug.Log("closeMiniGame");
		GameCenter.GotoLobbyScene();
	}
	
	public void openRulePanel()
	{
		this.windowPanel.gameObject.SetActive(true);
		this.rulePanel.gameObject.SetActive(true);
	}

	public void closeRulePanel()
	{
		this.windowPanel.gameObject.SetActive(false);
		this.rulePanel.gameObject.SetActive(false);
	}
}

/// <summary>
/// Serializable so JsonUtility and Unity can fill its public fields.
/// </summary>
[Serializable]
public class PoundFish
{
	public string fishType;

	public int curHunger;

	public string passivityName;

	public float property;

	public string passivityDesc;

	public int fullHunger;

	public int needFishFood;

	public string foodType;

	//客户端自行维护
	public string fryId;

	public int saleValue;

	/// <summary>
	/// Applies an update only to the record with the same fryId. fishType, fryId and saleValue are
	/// never copied, so they keep their local values.
	/// </summary>
	public void updateWithInfo(PoundFish info)
	{
		if (this.fryId != info.fryId)
		{
			return;
		}
		this.curHunger = info.curHunger;
		this.passivityName = info.passivityName;
		this.property = info.property;
		this.passivityDesc = info.passivityDesc;
		this.fullHunger = info.fullHunger;
		this.needFishFood = info.needFishFood;
		this.foodType = info.foodType;
	}
}

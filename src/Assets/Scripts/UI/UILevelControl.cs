/*
 * Animates a level bar. OnInit sets the starting level and experience, OnProgress sets a target
 * experience and a per-frame step, and OnLevelUp queues a target level. Update takes queued
 * entries one at a time. During a level-up it fills the bar by levelExp / progressSpeed per frame
 * and rolls over levels until the target level; otherwise it steps toward the target experience.
 * OnInit must run first, because level-up code reads _maxDefine.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILevelControl : MonoBehaviour 
{
    public UIProgressBar LevelProgress;
    public UILabel LevelNumLabel;
    public UISprite getExp;
    public UISprite lvBg;
    public UISprite lvFg;
    public UISprite lvL;
    /// <summary>
    /// Pending level-ups, each holding a target level in index and the experience to stop at in
    /// exp; the front entry is taken first.
    /// </summary>
    private List<LevelUpgradeInfo> msgInfoList;
    private List<LevelUpgradeInfo> levelUpgradeValueInfoList;
    private LevelMaxDefineInfo _maxDefine;
    private int curLevelNum = 0;
    private int tagLevelNum = 0;
    private long curLevelExp = 0;
    private long tagLevelExp = 0;
    private long levelExp = 500;
    private long rate = 0;
    private bool isOnLevelUpWorking = false;
    public int lenth = 0;
    public int progressSpeed = 50;
    public int defFrame = 25;

    public void OnInit(List<LevelUpgradeInfo> list, int level, long exp, LevelMaxDefineInfo maxDefine)
    {
        if (msgInfoList == null)
        {
            msgInfoList = new List<LevelUpgradeInfo>();
        }
        levelUpgradeValueInfoList = list;
        _maxDefine = maxDefine;
        curLevelExp = exp;
        tagLevelExp = exp;
        levelExp = GetLevelMaxExp(level);
        curLevelNum = level;
        tagLevelNum = level;
        // At the maximum level, the bar uses the bonus cap and the max-level sprites.
        if (_maxDefine.maxLevel == level)
        {
            changeToMaxLvSp();
            levelExp = _maxDefine.bounsMaxExp;
        }
        else
        {
            changeToDefaultLvSp();
        }
        SetLevelProgress(exp, levelExp, curLevelNum);
    }

    public void OnProgress(long exp)
    {
        if (getExp != null)
        {
            doUpGradeAnimation();
        }
        tagLevelExp = exp;
        // The gain is spread over defFrame frames. With defFrame 25, a gain of 1000 steps 40 per
        // frame; a gain of 500 gives 20, which is below defFrame and becomes 1.
        rate = (tagLevelExp - curLevelExp) / defFrame;
        if (rate < defFrame)
        {
            rate = 1;
        }
    }

    public void OnLevelUp(int level, long exp)
    {   
        LevelUpgradeInfo msg = new LevelUpgradeInfo();
        msg.exp = exp;
        msg.index = level;
        if (level == _maxDefine.maxLevel)
        {
            changeToMaxLvSp();
            // A -1 at the maximum level is stored as experience 0 at that level.
            if (exp == -1)
            {
                msg.exp = 0;
                msg.index = _maxDefine.maxLevel;
            }
        }
        msgInfoList.Add(msg);
    }

	// Use this for initialization
	void Start () 
    {
        msgInfoList = new List<LevelUpgradeInfo>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (isOnLevelUpWorking) //开始升级
        {
            if (curLevelExp < levelExp)
            {
                moveProgressBar(levelExp / progressSpeed);
            }
            else
            {
                // The bar is full, so the next level starts from zero with its own cap. Reaching
                // tagLevelNum ends the run, and the idle branch then moves toward tagLevelExp.
                curLevelExp = 0;
                curLevelNum++;
                if (_maxDefine.maxLevel == curLevelNum)
                {
                    levelExp = _maxDefine.bounsMaxExp ;
                }
                else
                {
                    levelExp = GetLevelMaxExp(curLevelNum);
                }
                if (curLevelNum == tagLevelNum)
                {
                    isOnLevelUpWorking = false;
                }
                SetLevelProgress(curLevelExp, levelExp, curLevelNum);
            }
        }
        else if (isOnLevelUpWorking == false)
        {
            if (msgInfoList.Count > 0)
            {
                tagLevelNum = msgInfoList[0].index;
                tagLevelExp = msgInfoList[0].exp;
                msgInfoList.RemoveAt(0);
                isOnLevelUpWorking = true;
            }
            else if (curLevelExp < tagLevelExp)
            {
                moveProgressBar(rate);
            }
        }
    }

    void doUpGradeAnimation()
    {
        // Fades in over 0.2 s, then waitFinish fades out and waitEndFinish hides the sprite; the
        // guard stops a new gain from restarting this while either step is pending.
        if (IsInvoking("waitFinish") == false && IsInvoking("waitEndFinish") == false)
        {
            getExp.gameObject.SetActive(true);
            getExp.alpha = 0;
            TweenAlpha.Begin(getExp.gameObject, 0.2f, 1, 0);
            Invoke("waitFinish", 0.2f);
        }
    }

    void waitFinish()
    {
        if (IsInvoking("waitEndFinish") == false)
        {
            TweenAlpha.Begin(getExp.gameObject, 0.2f, 0, 0);
            Invoke("waitEndFinish", 0.2f);
        }
    }

    void waitEndFinish()
    {
        getExp.gameObject.SetActive(false);
    }

    void moveProgressBar(long _rate)
    {
        if (curLevelNum >= tagLevelNum && tagLevelExp - curLevelExp < _rate)
        {
            _rate = tagLevelExp - curLevelExp;
        }
        curLevelExp += _rate;
        SetLevelProgress(curLevelExp, levelExp, curLevelNum);
    }

    /// <summary>
    /// Linear search by index. An unknown level falls back to the first entry's exp, and an empty
    /// list makes the [0] read throw.
    /// </summary>
    long GetLevelMaxExp(int level)
    {
        long maxExp = levelUpgradeValueInfoList[0].exp;
        for (int i = 0; i < levelUpgradeValueInfoList.Count; i++)
        {
            if (levelUpgradeValueInfoList[i].index == level)
            {
                maxExp = levelUpgradeValueInfoList[i].exp;
                break;
            }
        }
        return maxExp;
    }

    void SetLevelProgress(long exp1, long exp2, int level)
    {
        LevelNumLabel.text = level + string.Empty;
        LevelProgress.value = ((float)exp1 / (float)exp2);
    }

    void changeToMaxLvSp()
    {
        lvBg.spriteName = "expload_04";
        lvFg.spriteName = "expload_05";
        lvL.spriteName = "expload_06";
        getExp.spriteName = "expload_08";
    }

    void changeToDefaultLvSp()
    {
        lvBg.spriteName = "expload_01";
        lvFg.spriteName = "expload_02";
        lvL.spriteName = "expload_03";
        getExp.spriteName = "expload_07";
    }

   
}

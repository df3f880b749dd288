/*
 * Runs one skill button: it keeps the button's SkillStatus, changes the sprite, collider, tint,
 * lock cover and cooldown overlay to match, and reports accepted clicks through the handler set by
 * OnInit. Start reads the buy cost from the GameSetting asset that Awake loads, and per-skill
 * settings are fetched once and cached. OnSetCount switches between showing the owned count and
 * the buy cost. A cooldown runs as a coroutine that drains the overlay's fill amount over the
 * given seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PKUISkill : MonoBehaviour
{
    public SkillType skilltype;
    public SkillStatus status;
    public string[] paramsList;
    public GameObject lockHolder; //锁定 技能点
    public UISprite skillSp;
    public GameObject countHolder;
    public UILabel countLabel;
    public GameObject costHolder;
    public UILabel costLabel;
    public bool supportCooldown;
    public UISprite coolDown;
    private BoxCollider skillCollider;
    /// <summary>
    /// The cost read in Start; a negative value hides both cost and count, and OnSetCount does
    /// nothing in that case.
    /// </summary>
    private int buyValue;

    private SkillSettingInfo SkillAutoSetting = null;
    private SkillSettingInfo SkillLockSetting = null;
    private SkillSettingInfo SkillRageSetting = null;
    private GameSetting GS = null;
    /// <summary>
    /// The collider is cached here because setEnable toggles it to block clicks while the button is
    /// disabled.
    /// </summary>
    void Awake()
    {
        skillCollider = gameObject.GetComponent<BoxCollider>();
        GS = Resources.Load("Database/GameSetting") as GameSetting;
    }

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(gameObject).onClick = onSkillClick;
        buyValue = getSkillBuyValue(skilltype);
        // countHolder is turned off whenever countLabel is set, so both must be assigned together.
        if (buyValue < 0)
        {
            if (costHolder != null)
            {
                costHolder.SetActive(false);
            }
            if (countLabel != null)
            {
                countHolder.SetActive(false);
                countLabel.text = string.Empty;
            }
        }
        else
        {
            if (costLabel != null)
                costLabel.text = buyValue.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Assigned with = in OnInit, so each call replaces the previous handler. It is invoked without
    /// a null check, so OnInit has to run before the first accepted click.
    /// </summary>
    private event PKSkillOnClick _SkillOnClick;

    public void OnInit(PKSkillOnClick skillonclick)
    {
        _SkillOnClick = skillonclick;
    }

    /// <summary>
    /// For Mutiple, OnSelected expects list[0] to be the new sprite name as a string. OnCooldown
    /// expects list[0] to be a boxed float holding the duration in seconds.
    /// </summary>
    public void SetState(SkillStatus s, bool needReset, params object[] list)
    {
        switch (s)
        {
            case SkillStatus.Locked:
                lockHolder.SetActive(true);
                break;
            case SkillStatus.Enabled:
                // A call without a reset does not override a cooldown that is still showing or a
                // current selection. It returns without changing the status.
                if (!needReset)
                {
                    if (coolDown.gameObject.activeSelf == true || status == SkillStatus.OnSelected)
                        return;
                }
                lockHolder.SetActive(false);
                if (skilltype == SkillType.Lock || skilltype == SkillType.Auto || skilltype == SkillType.Rage)
                {
					// Replace swaps every "2" in the sprite name for "1", and OnSelected does the
					// reverse.
					skillSp.spriteName = skillSp.spriteName.Replace("2", "1");
					if(supportCooldown)
					{
                    	setCoolDownEnable();
					}
                }
                else if (skilltype == SkillType.Mutiple)
                {
					skillSp.spriteName = "torpedo";
                }
                setEnable(true);
			skillSp.MakePixelPerfect();
                break;
            case SkillStatus.Disabled:
                //  需求改变，鱼雷在主界面不再可点击
                if (skilltype == SkillType.Mutiple)
                {
                    // The torpedo button never becomes Disabled here. Unless it is already
                    // Disabled, it returns to Enabled with the plain torpedo sprite, and the early
                    // return skips the status assignment at the end.
                    if (status != SkillStatus.Disabled)
                    {
                        status = SkillStatus.Enabled;
                        skillSp.spriteName = "torpedo";
						skillSp.MakePixelPerfect();
                    }
                    return;
                }
                setEnable(false);
                break;
            case SkillStatus.OnSelected:
                if (skilltype == SkillType.Lock || skilltype == SkillType.Auto || skilltype == SkillType.Rage)
                {
					skillSp.spriteName = skillSp.spriteName.Replace("1", "2");
                }
                else if (skilltype == SkillType.Mutiple)
                {
                	skillSp.spriteName = list[0] as string;
                }
			skillSp.MakePixelPerfect();
                break;
            // While the status is OnCooldown, onSkillClick ignores clicks, because it accepts only
            // Enabled and OnSelected.
            case SkillStatus.OnCooldown:
                if(supportCooldown)
                {
                	coolDown.gameObject.SetActive(true);
                	StartCoroutine(waitSkillUseOver((float)list[0]));
                }
                break;
            default:
                break;
        }
        // Every case that does not return early records the requested status, including Locked and
        // OnCooldown.
        status = s;
    }

    /// <summary>
    /// The lock cover takes priority: while it is active, no click is reported, whatever the
    /// status.
    /// </summary>
    private void onSkillClick(GameObject go)
    {
        if (lockHolder.activeSelf) //锁定技能点 不可触发
            return;
        if (status == SkillStatus.Enabled || status == SkillStatus.OnSelected)
        {
            switch(skilltype)
            {
                case SkillType.Torpedo:
					// paramsList[0] holds the torpedo type as an integer string; for example, "2"
					// is passed on as (TorpedoType)2.
					_SkillOnClick(skilltype, status,  skillSp.spriteName, (TorpedoType)int.Parse(paramsList[0]));
                    break;
                default:
                    _SkillOnClick(skilltype, status);
                    break;
            }
        }
    }

    /// <summary>
    /// With count 3, the count holder shows "3" and the cost is hidden. With 0, the cost shows
    /// instead. A Torpedo button keeps "0" on its label and is disabled, while other types clear
    /// the label.
    /// </summary>
    public void OnSetCount(int count)
    {
        if (countLabel != null && buyValue >= 0)
        {
            countHolder.SetActive(count > 0);
		if(costHolder != null)
			costHolder.SetActive(count > 0 ? false : true);
            if (skilltype == SkillType.Torpedo)
            {
                countLabel.text = count.ToString();
                setEnable(count > 0);
            }
            else
            {
                countLabel.text = count > 0 ? count.ToString() : string.Empty;
            }
        }
    }

    private void setCoolDownEnable()
    {
        coolDown.gameObject.SetActive(false);
        StopCoroutine(waitSkillUseOver(0));
        coolDown.fillAmount = 1;
    }

    /// <summary>
    /// The fill runs from 1 down toward 0 as time/duration. With a duration of 5, the fill is about
    /// 0.5 after 2.5 seconds. A duration of 0 or less skips the loop and hides the overlay at once.
    /// </summary>
    IEnumerator waitSkillUseOver(float duration)
    {
        float time = duration;
        while (time > 0)
        {
            coolDown.fillAmount = time / duration;
            yield return null;
            time -= Time.deltaTime;
        }
        coolDown.gameObject.SetActive(false);
    }

    /// <summary>
    /// A disabled button loses its collider, so it gets no clicks, and its sprite is tinted black.
    /// </summary>
    private void setEnable(bool enabled)
    {
        if (enabled)
        {
            skillCollider.enabled = true;
            skillSp.color = Color.white;
        }
        else
        {
            skillCollider.enabled = false;
            skillSp.color = Color.black;
        }
    }

    /// <summary>
    /// Types other than Lock, Auto and Rage fall to the default branch, get no setting and return
    /// 0. A missing setting also gives 0, so only a configured negative cost makes the result
    /// negative.
    /// </summary>
    private int getSkillBuyValue(SkillType type)
    {
        
        string strtmp = string.Empty;
        switch (type)
        {
        case SkillType.Lock:
            strtmp = "TOOLSLOCK";
            break;
        case SkillType.Auto:
            strtmp = "TOOLSAUTO";
            break;
        case SkillType.Rage:
            strtmp = "TOOLSRAGE";
            break;
        default:

            break;
        }

        SkillSettingInfo info = GetSkillInfo(strtmp);
        if (info == null)
            return 0;
        return info.cost;
    }

    /// <summary>
    /// Each of the three ids is looked up in GameSetting once and then cached. A null result is not
    /// cached, so the lookup repeats on the next call.
    /// </summary>
    public SkillSettingInfo GetSkillInfo(string skillId)
    {
        SkillSettingInfo skillSettingInfo = null;
        switch (skillId)
        {
            case "TOOLSLOCK":
                if (SkillLockSetting == null)
                {
                    SkillLockSetting = GS.GetSkillInfo(skillId);
                }
                skillSettingInfo = SkillLockSetting;
                break;
            case "TOOLSAUTO":
                if (SkillAutoSetting == null)
                {
                    SkillAutoSetting = GS.GetSkillInfo(skillId);
                }
                skillSettingInfo = SkillAutoSetting;
                break;
            case "TOOLSRAGE":
                if (SkillRageSetting == null)
                {
                    SkillRageSetting = GS.GetSkillInfo(skillId);
                }
                skillSettingInfo = SkillRageSetting;
                break;
            default:

                break;
        }
        return skillSettingInfo;
    }
}

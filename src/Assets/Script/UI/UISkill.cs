/*
 * A skill button drives its own lock overlay, sprite, count and cost labels, and a radial cooldown
 * mask. A manager pushes states into it through SetState and counts through OnSetCount. Clicks go
 * back out through the callback given to OnInit. Awake must run before any of these, because it
 * caches the collider and the default sprite name and reads the skill's settings from GameCenter.
 * The current status decides whether a click is forwarded and whether a later Enabled request is
 * ignored.
 */
using UnityEngine;
using System.Collections;

public class UISkill : MonoBehaviour
{
    /// <summary>
    /// Chooses which branches of SetState, OnSetCount and onSkillClick apply to this button.
    /// </summary>
    public SkillType skilltype;
    public SkillStatus status;
    /// <summary>
    /// For a Torpedo button, element 0 is parsed as an integer and cast to TorpedoType when the
    /// button is clicked.
    /// </summary>
    public string[] paramsList;

    public GameObject lockHolder;
    public UISprite skillSp;
    /// <summary>
    /// Captured from skillSp in Awake; the manager builds the normal and selected ("p"-suffixed)
    /// sprite names from it.
    /// </summary>
    public string defaultSpriteName;

    public GameObject countHolder;
    public UILabel countLabel;

    public GameObject costHolder;
    public UILabel costLabel;

    public bool supportCooldown = false;
    public bool supprotCooldownReNew = false;
    public UISprite coolDown;

    BoxCollider skillCollider;
    int buyValue = 0;

    public SkillSettingInfo nowInfo = null;

    event SkillOnClick _SkillOnClick;
	// Use this for initialization
	void Awake () {
        skillCollider = this.gameObject.GetComponent<BoxCollider>();
        defaultSpriteName = skillSp.spriteName;

        // With no settings entry, the button gets no renew cooldown and a cost of 0.
        nowInfo = GameCenter.GetSkillInfo(skilltype);
        supprotCooldownReNew = nowInfo == null ? false : nowInfo.serverRenew;
        buyValue = nowInfo == null ? 0 : nowInfo.cost;
        if (costLabel != null)
        {
            costLabel.text = buyValue.ToString();
        }
	}

    // Use this for initialization
    void Start()
    {   
        // Registering in Start rather than Awake means clicks can only arrive after the first
        // frame.
        UIEventListener.Get(this.gameObject).onClick = onSkillClick;       
    }

    void Update()
    {  
    }

    /// <summary>
    /// Callers must set this before the first click, since onSkillClick invokes the event without a
    /// null check.
    /// </summary>
    public void OnInit(SkillOnClick skillonclick)
    {
        _SkillOnClick = skillonclick;
    }

    /// <summary>
    /// Changes the button's look for state s and records s in status at the end; list carries a
    /// sprite name for Enabled or OnSelected on torpedo buttons, or a boxed float duration for
    /// OnCooldown.
    /// </summary>
    public void SetState(SkillStatus s, bool needReset, params object[] list)
    {
        switch(s)
        {
            case SkillStatus.Locked:
                lockHolder.SetActive(true);
            break;
            case SkillStatus.Enabled:
                // Without needReset, Enabled is ignored while a cooldown mask is showing or the
                // button is selected, and status stays unchanged because the return skips the
                // final assignment.
                if (needReset == false)
                {
                    if(coolDown.gameObject.activeSelf == true || status == SkillStatus.OnSelected)
                    {
                        return;
                    }
                }
                 lockHolder.SetActive(false);
                if (skilltype == SkillType.None || skilltype == SkillType.Auto || skilltype == SkillType.Diamond || skilltype == SkillType.Rage)
                {
                    // These button sprites encode the normal state with "1" and the selected state
                    // with "2" in their names.
                    skillSp.spriteName = skillSp.spriteName.Replace("2", "1");
                    if (supportCooldown)
                    {
                        setCoolDownEnable();
                    }

                }
                else if (skilltype == SkillType.Mutiple)
                {
                    if (supportCooldown)
                    {
                        setCoolDownEnable();          
                    }
                    setEnable(true);
                    skillSp.spriteName = "torpedo";
                }

                if (skilltype == SkillType.Torpedo)
                {

                    // A torpedo button is clickable only while the count already written by
                    // OnSetCount is above zero.
                    setEnable(int.Parse(countLabel.text) > 0);
                    
                    skillSp.spriteName = list[0] as string;

                }
                else
                {
                    setEnable(true);
                }
                skillSp.MakePixelPerfect();
            break;
            case SkillStatus.Disabled:
                setEnable(false);
             break;
            case SkillStatus.OnSelected:
                if (skilltype == SkillType.None || skilltype == SkillType.Auto || skilltype == SkillType.Diamond || skilltype == SkillType.Rage)
                {
                    skillSp.spriteName = skillSp.spriteName.Replace("1", "2");

                    // A server-renewed skill starts its duration countdown as soon as it is
                    // selected, after any running countdown has been cancelled.
                    if (supprotCooldownReNew)
                    {
                        setCoolDownEnable();
                        coolDown.gameObject.SetActive(true);
                        StartCoroutine(waitSkillUseOver(nowInfo.duration));
                    }

                }
                else if(skilltype == SkillType.Torpedo || skilltype == SkillType.Mutiple)
                {                    
                    skillSp.spriteName = list[0] as string;
                }
                skillSp.MakePixelPerfect();
            break;
            case SkillStatus.OnCooldown:
                if(supportCooldown)
                {
                    coolDown.gameObject.SetActive(true);
                    // The argument must be a boxed float, so callers cast with (float) before
                    // passing it.
                    StartCoroutine(waitSkillUseOver((float)list[0]));
                }               
               
            break;
            default:
            break;
        }
        status = s;
    }

    void onSkillClick(GameObject go)
    {

        // A visible lock overlay swallows every click.
        if (lockHolder.activeSelf == true)
        {
            return;
        }
      
        // Skills with server renew forward clicks in any status, so they can be cancelled
        // mid-cooldown.
        if (status == SkillStatus.Enabled || status == SkillStatus.OnSelected || supprotCooldownReNew == true)
        {
            switch (skilltype)
            {
                case SkillType.Torpedo:
                    // The receiver reads list[0] as the status, list[1] as the sprite name and
                    // list[2] as the TorpedoType.
                    _SkillOnClick(this, skilltype, status, skillSp.spriteName, (TorpedoType)int.Parse(paramsList[0]));
                    break;
                default:
                    _SkillOnClick(this, skilltype, status);
                    break;
            }
        }
    }

    /// <summary>
    /// With no countLabel nothing changes; a count of zero or less hides the count badge and shows
    /// the price instead.
    /// </summary>
    public void OnSetCount(int count)
    {
        if(countLabel != null)
        {
            countHolder.SetActive(count > 0);
            if (buyValue >= 0)
            {
                if (costHolder != null)
                {
                    costHolder.SetActive(count > 0 ? false : true);
                }
                if (skilltype == SkillType.Torpedo)
                {
                    countLabel.text = count.ToString();
                    setEnable(count > 0);
                }
                else
                {
                    // Non-torpedo buttons show an empty label rather than "0".
                    countLabel.text = count > 0 ? count.ToString() : string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Cancels every coroutine on this button, including a running countdown, and leaves the mask
    /// hidden and full.
    /// </summary>
    void setCoolDownEnable()
    {
        coolDown.gameObject.SetActive(false);
        StopAllCoroutines();
        coolDown.fillAmount = 1f;
    }

    /// <summary>
    /// The mask drains linearly: with a duration of 10, after 4 seconds fillAmount is 0.6. A
    /// duration of zero or less skips the loop and hides the mask at once.
    /// </summary>
    IEnumerator waitSkillUseOver(float duration)
    {
        float time = duration;
        float tempTime = time;
        while (tempTime > 0)
        {
            coolDown.fillAmount = tempTime / time;
            yield return null;
            tempTime -= Time.deltaTime;
        }
        coolDown.gameObject.SetActive(false);
    }

    /// <summary>
    /// Disabling turns off the collider so clicks stop, and tints the icon black.
    /// </summary>
    void setEnable(bool enabled)
    {
        if(enabled)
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
}

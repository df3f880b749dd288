/*
 * Drives the skill buttons of the fishing battle screen: button clicks arrive in onSkillClicked
 * with a status and extra values, and the manager either calls the trigger or cancel callbacks
 * handed in through OnInit or opens and closes the torpedo list. Gameplay code pushes state back
 * through SetLock, SetAuto, SetRage and SetTorpedo, which forward to the matching PKUISkill.
 * Cooldown lengths come from uiNewGuide.NowFireStatus. OnSkillUpdate refreshes the remaining
 * counts from uiNewGuide.user. OnInit has to run before any click or Set call, because the
 * callbacks and uiNewGuide are used without null checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PKSkillManager : MonoBehaviour {
	
	/// <summary>
	/// showSkill reads indices 0 to 3, so this array needs at least four entries.
	/// </summary>
	public PKUISkill[] skills;
	public GameObject allTorpedo;
	public PKUISkill skillLock;
	public PKUISkill skillAuto;
	/// <summary>
	/// The torpedo button; the Mutiple and Torpedo click cases and SetTorpedo all change its state
	/// through this field.
	/// </summary>
	private PKUISkill skillMutiple;
	public PKUISkill skillRage;
    private PKSkillControlOnTriggerTorpedoDelegate _triggerTorpedo;
    private PKSkillControlOnTriggerSkill _triggerSkill;
    private PKSkillControlOnTriggerSkill _cancelSkill;
	
	private PKDemoControl uiNewGuide;
    /// <summary>
    /// The last torpedo type that _triggerTorpedo accepted in the Torpedo case. A later click on
    /// the torpedo button while it is OnSelected fires this type again.
    /// </summary>
    private TorpedoType selectTorpedo;
	// Use this for initialization
	void Start () {

	}

    /// <summary>
    /// Waits 0.3 seconds, then reveals the first four skill buttons 0.1 seconds apart, each growing
    /// from a tenth of its scale over 0.3 seconds.
    /// </summary>
    IEnumerator showSkill()
    {
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < 4; ++i)
        {
            yield return new WaitForSeconds(0.1f);
            skills[i].gameObject.SetActive(true);
            iTween.ScaleFrom(skills[i].gameObject, iTween.Hash("scale", Vector3.one/10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        }
    }
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// list[0] is always the button's SkillStatus. For Torpedo, list[1] is the sprite name and
	/// list[2] the TorpedoType, which matches the order PKUISkill.onSkillClick passes them.
	/// </summary>
	void onSkillClicked(SkillType type, params object[] list)
	{
		SkillStatus state = (SkillStatus) list[0];
        Debug.Log("~~~~onSkillClicked type = " + type+" ,state = " +state);
		switch(type)
		{
            case SkillType.Lock:
                if (state == SkillStatus.Enabled)
                {
                    _triggerSkill(SkillType.Lock);
                }
                else if (state == SkillStatus.OnSelected)
                {
                    _cancelSkill(SkillType.Lock);
                }
                break;
            case SkillType.Auto:
                if (state == SkillStatus.Enabled)
                {
                    _triggerSkill(SkillType.Auto);
                }
                else if (state == SkillStatus.OnSelected)
                {
                    _cancelSkill(SkillType.Auto);
                }
                break;
            // When Enabled, a click toggles the torpedo list. When OnSelected, it puts the button
            // back to the plain torpedo sprite and fires the remembered selectTorpedo.
            case SkillType.Mutiple:
                if (state == SkillStatus.Enabled)
                {
                	if(!allTorpedo.activeSelf)
					{
						showTorpedo();
					}
					else
					{
						closeTorpedo();
					}
                }
                if (state == SkillStatus.OnSelected)
                {
                	skillMutiple.SetState(SkillStatus.Enabled, true, "torpedo");
					_triggerTorpedo(selectTorpedo);
                }
                break;
            // The trigger callback runs first. Only when it returns true and the button is Enabled
            // does the torpedo button show that type's sprite with "p" appended, the list close
            // and the type get remembered.
            case SkillType.Torpedo:
                // 鱼雷选择
				if (_triggerTorpedo((TorpedoType)list[2]))
				{
					if(state == SkillStatus.Enabled)
					{
						skillMutiple.SetState(SkillStatus.OnSelected, true, list[1] + "p");
						closeTorpedo();
						selectTorpedo = (TorpedoType)list[2];
					}
				}
				break;
            case SkillType.Rage:
                if (state == SkillStatus.Enabled)
                {
                    _triggerSkill(SkillType.Rage);
                }
                else if (state == SkillStatus.OnSelected)
                {
                    _cancelSkill(SkillType.Rage);
                }
                break;
		}
	}

    /// <summary>
    /// Stores the trigger, cancel and torpedo callbacks and the PKDemoControl that the other
    /// methods read.
    /// </summary>
    public void OnInit(PKSkillControlOnTriggerTorpedoDelegate t, PKSkillControlOnTriggerSkill r, PKSkillControlOnTriggerSkill c, PKDemoControl ng)
	{
		_triggerTorpedo = t;
		_triggerSkill = r;
        _cancelSkill = c;
		uiNewGuide = ng;
	}
	
	/// <summary>
	/// A cooldown passes its duration on as list[0], and PKUISkill.SetState reads that back with a
	/// (float) unboxing cast, so the value must be a float.
	/// </summary>
	public void SetLock(SkillStatus ss, bool needReset = true)
	{
		if(ss == SkillStatus.OnCooldown)
		{
            Debug.Log("111");
			skillLock.SetState(SkillStatus.OnCooldown, needReset, uiNewGuide.NowFireStatus.lockDuration);
		}
		else
		{
            skillLock.SetState(ss, needReset);
		}
	}

    public void SetAuto(SkillStatus ss, bool needReset = true)
	{
        Debug.Log("444~~~SetAuto status = " + ss + " ,bool = " + needReset);
		if(ss == SkillStatus.OnCooldown)
		{
            skillAuto.SetState(SkillStatus.OnCooldown, needReset, uiNewGuide.NowFireStatus.autoDuration);
		}
		else
		{
            skillAuto.SetState(ss, needReset);
		}
	}

    public void SetTorpedo(SkillStatus ss)
	{
        skillMutiple.SetState(ss, true);
	}
	
	/// <summary>
	/// Same as SetLock, except that entering cooldown also plays the rage sound.
	/// </summary>
	public void SetRage(SkillStatus ss, bool needReset = true)
	{
		if(ss == SkillStatus.OnCooldown)
		{
			skillRage.SetState(SkillStatus.OnCooldown, needReset, uiNewGuide.NowFireStatus.rageDuration);
			SoundManager.getInstance().PlayRageSound();
		}
		else
		{
			skillRage.SetState(ss, needReset);
		}
	}

	/// <summary>
	/// The refresh runs only while the torpedo list is visible.
	/// </summary>
	public void OnTorpedoUpdate()
	{
		if(allTorpedo.activeSelf == true)
		{
			torpedoUpdate();
		}
	}
	
	public void OnSkillUpdate()
	{
		skillUpdate();
	}
	
	private void torpedoUpdate()
	{
        //关闭选择列表，保持当前选择的鱼雷子弹图标即可   1.6.9 Demo改版
	}
	
	private void skillUpdate()
	{
		// Inside this method, this local array hides the allTorpedo GameObject field. It receives
		// the torpedo counts from GetAllSkillCount.
		TorpedoWithCount[] allTorpedo = null;
		SkillWithCount[] allSkill = uiNewGuide.user.GetAllSkillCount(out allTorpedo);
		
		// Only the Lock, Auto and Rage entries update a button; entries of any other type are
		// passed over.
		for (int i=0; i<allSkill.Length; i++)
		{
			switch(allSkill[i].type)
			{
			case SkillType.Lock:
				skillLock.OnSetCount(allSkill[i].count);
				break;
			case SkillType.Auto:
				skillAuto.OnSetCount(allSkill[i].count);
				break;
			case SkillType.Rage:
				skillRage.OnSetCount(allSkill[i].count);
				break;
			}
		}
	}

	void showTorpedo()
	{
		allTorpedo.SetActive(true);
        torpedoUpdate();
	}
	
	void closeTorpedo()
	{
		allTorpedo.SetActive(false);
	}
}

/*
 * Coordinates the battle skill bar and the torpedo sub-panel. Start caches the UISkill buttons by
 * type and hides them, then a coroutine pops them in one by one using GameCenter's scene layout.
 * Button clicks come back to onSkillClicked, which turns them into the trigger and cancel
 * callbacks passed to OnInit. The game side pushes states back through the Set* methods, and
 * skillUpdate refreshes all count labels from the current user's inventory.
 */
using UnityEngine;
using System.Collections;

public class UISkillManager : MonoBehaviour
{
    public UISkill[] skills;
    /// <summary>
    /// Expected to hold the Level1 to Level5 torpedo buttons at indexes 0 to 4, because skillUpdate
    /// addresses them by those positions.
    /// </summary>
    public UISkill[] skillTorpedoList;
    public UIGrid skillGrid;
    public GameObject allTorpedo;

    public UISkill skillTriple;
    public GameObject skillTorpedoTip;

    UISkill skillLock;
    UISkill skillAuto;
    UISkill skillMutiple;
    UISkill skillDiamond;
    UISkill skillRage;


    /// <summary>
    /// Returns whether the chosen torpedo level was accepted; only on true does the panel highlight
    /// the pressed button.
    /// </summary>
    System.Func<TorpedoType, bool> _triggerTorpedo;
    System.Action<SkillType> _triggerSkill;
    System.Action<SkillType> _cancelSkill;

    /// <summary>
    /// The last accepted torpedo level, or Level0 after the torpedo panel is closed through the
    /// Mutiple button.
    /// </summary>
    TorpedoType selectTorpedo;
    // Use this for initialization
    void Start()
    {
        // Torpedo buttons only need the click callback, while the main buttons are also cached by
        // type and hidden until showSkill reveals them.
        GameCenter.RegistUISkillManager(this);
        foreach (UISkill  us in skillTorpedoList)
        {
            us.OnInit(this.onSkillClicked);
        }        
        foreach (UISkill us in skills)
        {
            us.OnInit(this.onSkillClicked);
            switch (us.skilltype)
            {
                case SkillType.Lock:
                    skillLock = us;
                    us.gameObject.SetActive(false);
                    break;
                case SkillType.Auto:
                    skillAuto = us;
                    us.gameObject.SetActive(false);
                    break;
                case SkillType.Mutiple:
                    skillMutiple = us;
                    us.gameObject.SetActive(false);
                    break;
                case SkillType.Diamond:
                    skillDiamond = us;
                    us.gameObject.SetActive(false);
                    break;
                case SkillType.Rage:
                    skillRage = us;
                    us.gameObject.SetActive(false);
                    break;
            }
        }

        closeTorpedo();
        // Started by name, so it can also be stopped by name.
        StartCoroutine("showSkill");
    }

    /// <summary>
    /// Waits 0.3 s, then reveals one button every 0.1 s.
    /// </summary>
    IEnumerator showSkill()
    {
        yield return new WaitForSeconds(.3f);
        for (int i = 0; i < skills.Length; i++)
        {
            yield return new WaitForSeconds(.1f);
            // A layout value of -1 hides the button, a value of 0 or more enables it, and any
            // other negative value shows it disabled. A positive value also starts a cooldown of
            // that many seconds, so 5 gives an enabled button with a 5-second mask.
            int skillStatus = GameCenter.NowSceneSkillLayout[skills[i].skilltype];
            skills[i].gameObject.SetActive(skillStatus == -1 ? false : true);
            skills[i].SetState(skillStatus >= 0 ? SkillStatus.Enabled : SkillStatus.Disabled, false);
            iTween.ScaleFrom(skills[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", .3f, "easetype", iTween.EaseType.easeOutBack));
            if (skillStatus > 0)
            {
                skills[i].SetState(SkillStatus.OnCooldown, true, (float)skillStatus);
            }
        }

        // Only after every button has its final visibility is the grid enabled and are counts
        // loaded.
        skillGrid.enabled = true;
        skillUpdate();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Reapplies the layout value for the Mutiple or Triple button, the only two types handled,
    /// using the same -1, zero and positive rules as showSkill, and then re-registers the click
    /// callback.
    /// </summary>
    public void SetSkillStatus(SkillType _type)
    {
        int index = GameCenter.NowSceneSkillLayout[_type];
        UISkill skill = null;
        switch (_type)
        {
            case SkillType.Mutiple:
                skillMutiple.SetState(index >= 0 ? SkillStatus.Enabled : SkillStatus.Disabled, true);
                if(index > 0)
                {
                    skillMutiple.SetState(SkillStatus.OnCooldown, true, (float)index);
                }
                skill = skillMutiple;
                break;
            case SkillType.Triple:
                skillTriple.gameObject.SetActive(index == -1 ? false : true);
                skillTriple.SetState(index >= 0 ? SkillStatus.Enabled : SkillStatus.Disabled, true);
                if(index > 0)
                {
                    skillTriple.SetState(SkillStatus.OnCooldown, true, (float)index);
                }
                skill = skillTriple;
                break;
        }
        skill.OnInit(onSkillClicked);
    }

    /// <summary>
    /// list[0] is always the clicked button's status; for torpedo buttons list[2] is the
    /// TorpedoType.
    /// </summary>
    void onSkillClicked(UISkill skill, SkillType type, params object[] list)
    {
        
        SkillStatus status = (SkillStatus)list[0];
        switch(type)
        {
            case SkillType.Lock:
                if(status == SkillStatus.Enabled)
                {
                    _triggerSkill(SkillType.Lock);
                }
                else if(status == SkillStatus.OnSelected)
                {
                    _cancelSkill(SkillType.Lock);
                }
            break;
            case SkillType.Auto:
                if (status == SkillStatus.Enabled)
                {
                    _triggerSkill(SkillType.Auto);
                }
                else if (status == SkillStatus.OnSelected)
                {
                    _cancelSkill(SkillType.Auto);
                }
            break;
            case SkillType.Mutiple:
                // The Mutiple button toggles the torpedo panel: opening it refreshes counts, and
                // closing it clears the tip and reports Level0 to the game side.
                if(status == SkillStatus.Enabled)
                {
                    if(allTorpedo.activeSelf == false)
                    {
                        showTorpedo();
                    }
                    else
                    {
                        closeTorpedo();
                        skillTorpedoTip.SetActive(false);
                        selectTorpedo = TorpedoType.Level0;
                        _triggerTorpedo(selectTorpedo);
                    }
                }
            break;
            case SkillType.Torpedo:
                if (_triggerTorpedo((TorpedoType)list[2]))
                {
                    foreach (UISkill skillTemp in skillTorpedoList)
                    {
                        if (skillTemp == skill)
                        {
                            // The accepted button shows its "p" sprite, and every other torpedo
                            // button is forced back to its default sprite; needReset bypasses the
                            // early return in SetState.
                            skillTemp.SetState(SkillStatus.OnSelected, true, skillTemp.defaultSpriteName + "p");
                        }
                        else
                        {
                            skillTemp.SetState(SkillStatus.Enabled, true, skillTemp.defaultSpriteName);
                        }
                    }
                    skillTorpedoTip.SetActive(true);
                    selectTorpedo = (TorpedoType)list[2];
                }
                
            break;
            case SkillType.Diamond:
                if (status == SkillStatus.Enabled)
                {
                    _triggerSkill(SkillType.Diamond);
                }
                else if (status == SkillStatus.OnSelected)
                {
                    _cancelSkill(SkillType.Diamond);
                }
            break;
            case SkillType.Rage:
                if (status == SkillStatus.Enabled)
                {
                    _triggerSkill(SkillType.Rage);
                }
                else if (status == SkillStatus.OnSelected)
                {
                    _cancelSkill(SkillType.Rage);
                }
            break;
            case SkillType.Triple:
                GameCenter.onUserChangeBattery();
                break;
        }
    }

    /// <summary>
    /// These three callbacks are invoked without null checks, so they must be set before the first
    /// click.
    /// </summary>
    public void OnInit(System.Func<TorpedoType, bool> t, System.Action<SkillType> r, System.Action<SkillType> c)
    {
        _triggerTorpedo = t;
        _triggerSkill = r;
        _cancelSkill = c;
    }

    public void SetLock(SkillStatus ss, bool needReset = true)
    {
        if (ss == SkillStatus.OnCooldown)
        {
            // The cooldown length comes from the current fire status rather than from the caller.
            skillLock.SetState(SkillStatus.OnCooldown, needReset, GameCenter.NowFireStatus.lockDuration);
        }
        else
        {
            skillLock.SetState(ss, needReset);
        }
    }

    public void SetAuto(SkillStatus ss, bool needReset = true)
    {
        if (ss == SkillStatus.OnCooldown)
        {
            skillAuto.SetState(SkillStatus.OnCooldown, needReset, GameCenter.NowFireStatus.autoDuration);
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

    public void SetRage(SkillStatus ss, bool needReset = true)
    {
        if (ss == SkillStatus.OnCooldown)
        {
            skillRage.SetState(SkillStatus.OnCooldown, needReset, GameCenter.NowFireStatus.rageDuration);
            // The rage sound plays only when rage enters its cooldown.
            SoundManager.getInstance().PlayRageSound();
        }
        else
        {
             skillRage.SetState(ss, needReset);
        }
    }
   
    public void SetDiamond(SkillStatus ss, bool needReset = true)
    {
        if (ss == SkillStatus.OnCooldown)
        {
            skillDiamond.SetState(SkillStatus.OnCooldown, needReset, GameCenter.NowFireStatus.diamondDuration);
        }
        else
        {
            skillDiamond.SetState(ss, needReset);
        }
    }

    /// <summary>
    /// Both SetTriple overloads do nothing outside the PK scene.
    /// </summary>
    public void SetTriple(SkillStatus ss)
    {
        if (GameCenter.IsPKGameScene() == false)
        {
            return;
        }
        skillTriple.SetState(ss, true);
    }

    public void SetTriple(int battery)
    {
        if (GameCenter.IsPKGameScene() == false)
        {
            return;
        }
        switch (battery)
        {
            // Battery 0 uses "Buttonone" and 1 uses "Buttonthree"; other values leave the sprite
            // unchanged.
            case 0:
                skillTriple.skillSp.spriteName = "Buttonone";
                break;
            case 1:
                skillTriple.skillSp.spriteName = "Buttonthree";
                break;            
        }
    }

    public void OnSkillUpdate()
    {
        skillUpdate();
    }

    /// <summary>
    /// The array allocated here is replaced by the out parameter of GetAllSkillCount.
    /// </summary>
    void skillUpdate()
    {
        TorpedoWithCount[] torpedoReq = new TorpedoWithCount[5];

        SkillWithCount[] skillReq = GameCenter.NowUser.GetAllSkillCount(out torpedoReq);
        int  muti = 0;
        for(int i = 0; i < torpedoReq.Length;i ++)
        {
            // The Mutiple badge shows the sum of all non-Level0 torpedo counts: Level1 at 2 and
            // Level3 at 1 give 3.
            if(torpedoReq[i].type != TorpedoType.Level0)
            {
                muti += torpedoReq[i].count;
            }
            switch (torpedoReq[i].type)
            {
                case TorpedoType.Level1:
                    skillTorpedoList[0].OnSetCount (torpedoReq[i].count);                    
                    break;
                case TorpedoType.Level2:
                    skillTorpedoList[1].OnSetCount (torpedoReq[i].count);
                    break;
                case TorpedoType.Level3:
                    skillTorpedoList[2].OnSetCount(torpedoReq[i].count);
                    break;
                case TorpedoType.Level4:
                    skillTorpedoList[3].OnSetCount (torpedoReq[i].count);
                    break;
                case TorpedoType.Level5:
                    skillTorpedoList[4].OnSetCount (torpedoReq[i].count);
                    break;
            }
        }

        // Refreshing counts also clears any highlighted torpedo and hides the tip, though
        // selectTorpedo keeps its value.
        foreach(UISkill skillItem in skillTorpedoList)
        {
            skillItem.skillSp.spriteName = skillItem.defaultSpriteName;
        }
        skillTorpedoTip.SetActive(false);

        skillMutiple.OnSetCount(muti);
        for (int i = 0; i < skillReq.Length; i++)
        {
            switch (skillReq[i].type)
            {
                // Only Lock, Auto and Rage get counts here; other skill types in the result are
                // ignored.
                case SkillType.Lock:
                    skillLock.OnSetCount(skillReq[i].count);
                break;
                case SkillType.Auto:
                    skillAuto.OnSetCount(skillReq[i].count);
                break;                
                case SkillType.Rage:
                    skillRage.OnSetCount(skillReq[i].count);
                break;  
            }
        }
    }

    void showTorpedo()
    {       
        allTorpedo.SetActive(true);

        skillUpdate();
    }

    void closeTorpedo()
    {
        allTorpedo.SetActive(false);

    }

    public void SetSkillActive(SkillType type,bool active = true)
    {
        switch (type)
        {
            case SkillType.Lock:
                skillLock.gameObject.SetActive(active);
                break;
            case SkillType.Auto:
                skillAuto.gameObject.SetActive(active);
                break;
            case SkillType.Mutiple:
                skillMutiple.gameObject.SetActive(active);
                break;
            case SkillType.Rage:
                skillRage.gameObject.SetActive(active);
                break;
        }
        // Re-enabling skillGrid lets it rearrange the buttons after one is shown or hidden.
        skillGrid.enabled = true;
    }
}

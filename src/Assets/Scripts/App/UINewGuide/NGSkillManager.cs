/*
 * Routes the guide scene's skill button clicks to callbacks supplied by OnInit, and pushes states
 * and counts back onto the buttons. Start sorts the skills array into per-type fields, registers
 * onSkillClicked on every button and hides the torpedo panel. OnInit must run before any click or
 * Set call, because the handlers and uiNewGuide are used without checks. The Mutiple button
 * toggles the allTorpedo panel of five level buttons. Picking a level fires it and stores it in
 * selectTorpedo, so a later click on the selected Mutiple button fires that same level again.
 */
using UnityEngine;
using System.Collections;

public class NGSkillManager : MonoBehaviour
{
	public NGUISkill[] skills;
	public GameObject allTorpedo;
	
	//skill
	public NGUISkill skillLock;
	public NGUISkill skillAuto;
	private NGUISkill skillMutiple;
	public NGUISkill skillRage;

	//torpedo
	private NGUISkill[] skillTorpedoList;

	private NGSkillControlOnTriggerTorpedoDelegate _triggerTorpedo;
	private NGSkillControlOnTriggerSkill _triggerSkill;
	private NGSkillControlOnTriggerSkill _cancelSkill;

	private UINewGuide uiNewGuide;

	private TorpedoType selectTorpedo;

	// Use this for initialization
	void Start ()
	{
		// Five slots, one per torpedo level; Level1 to Level5 map to indexes 0 to 4 in
		// torpedoUpdate and skillUpdate.
		skillTorpedoList = new NGUISkill[5];
		foreach (NGUISkill skill in skills) {
			skill.OnInit (onSkillClicked);
			switch (skill.skilltype) {
			case SkillType.Lock:
				skillLock = skill;
				skill.gameObject.SetActive(false);
				break;
			case SkillType.Auto:
				skillAuto = skill;
				skill.gameObject.SetActive(false);
				break;
			case SkillType.Mutiple:
				skillMutiple = skill;
				skill.gameObject.SetActive(false);
				break;
			case SkillType.Torpedo:
				// paramsList[0] holds the one-based level, so "3" fills slot 2. A value outside 1
				// to 5 throws, and a level with no button leaves a null slot that SetTorpedo would
				// then dereference.
				int index = int.Parse(skill.paramsList[0]) - 1;
				skillTorpedoList[index] = skill;
				break;
			case SkillType.Rage:
				skillRage = skill;
				skill.gameObject.SetActive(false);
				break;

			default:
				break;
			}
		}
		closeTorpedo ();
	}
	
	IEnumerator showSkill()
	{
		yield return new WaitForSeconds(0.3f);
		for (int i = 0; i < 4; i ++) {
			yield return new WaitForSeconds(0.1f);
			skills[i].gameObject.SetActive(true);
			iTween.ScaleFrom(skills[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f,"easetype", iTween.EaseType.easeOutBack));
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void onSkillClicked(SkillType type, params object[] list)
	{
		// list[0] is the button's status at click time. For torpedo buttons, list[1] is the sprite
		// name and list[2] the TorpedoType, as sent by NGUISkill.onSkillClick.
		SkillStatus state = (SkillStatus)list [0];
		Debug.Log ("~~~~onSkillClicked type = " + type + " ,state = " + state);
		switch (type) {
		case SkillType.Lock:
			if(state == SkillStatus.Enabled){
				_triggerSkill(SkillType.Lock);
			}else if(state == SkillStatus.OnSelected){
				_cancelSkill(SkillType.Lock);
			}
			break;
		case SkillType.Auto:
			if(state == SkillStatus.Enabled){
				_triggerSkill(SkillType.Auto);
			}else if(state == SkillStatus.OnSelected){
				_cancelSkill(SkillType.Auto);
			}
			break;
		case SkillType.Mutiple:
			if(state == SkillStatus.Enabled){
				// An enabled Mutiple click toggles the level panel; opening it also refreshes the
				// counts.
				if(!allTorpedo.activeSelf){
					showTorpedo();
				}else{
					closeTorpedo();
				}
			}
			if(state == SkillStatus.OnSelected){
				// Clicking the selected Mutiple button puts it back to the plain torpedo sprite
				// and fires the level chosen earlier.
				skillMutiple.SetState(SkillStatus.Enabled, true, "torpedo");
				_triggerTorpedo(selectTorpedo);
			}
			break;
		case SkillType.Torpedo:
			// The trigger runs first, whatever the state. Only when it returns true for an enabled
			// button is the level kept, the Mutiple button switched to the clicked sprite name
			// plus "p", and the panel closed.
			if(_triggerTorpedo((TorpedoType)list[2]) && state == SkillStatus.Enabled){
				skillMutiple.SetState(SkillStatus.OnSelected, true, list[1] + "p");
				closeTorpedo();
				selectTorpedo = (TorpedoType)list[2];
			}
			break;
		case SkillType.Rage:
			if(state == SkillStatus.Enabled){
				_triggerSkill(SkillType.Rage);
			}else if(state == SkillStatus.OnSelected){
				_cancelSkill(SkillType.Rage);
			}
			break;
		default:
			break;
		}
	}

	public void OnInit( NGSkillControlOnTriggerTorpedoDelegate t,  NGSkillControlOnTriggerSkill r,  NGSkillControlOnTriggerSkill c, UINewGuide ng)
	{
		_triggerTorpedo = t;
		_triggerSkill = r; 
		_cancelSkill = c;
		uiNewGuide = ng;
	}

	public void SetLock(SkillStatus ss, bool needReset = true)
	{
		// On cooldown the lock duration is passed as the single extra argument, which NGUISkill
		// unboxes as a float; other states just forward needReset.
		if(ss == SkillStatus.OnCooldown)
		{
			skillLock.SetState(SkillStatus.OnCooldown,needReset,uiNewGuide.NowFireStatus.lockDuration);
		}else{
			skillLock.SetState(ss, needReset);
		}
	}

	public void SetAuto(SkillStatus ss, bool needReset = true)
	{
		if(ss == SkillStatus.OnCooldown)
		{
			skillAuto.SetState(SkillStatus.OnCooldown,needReset,uiNewGuide.NowFireStatus.autoDuration);
		}else{
			skillAuto.SetState(ss, needReset);
		}
	}

	public void SetTorpedo(SkillStatus ss)
	{
		// Applies the same state to the Mutiple button and to all five level buttons, always with
		// a reset.
		skillMutiple.SetState(ss, true);
		foreach (NGUISkill skill in skillTorpedoList) {
			skill.SetState(ss, true);
		}
	}

	public void SetRage(SkillStatus ss, bool needReset = true)
	{
		if(ss == SkillStatus.OnCooldown)
		{
			skillRage.SetState(SkillStatus.OnCooldown,needReset,uiNewGuide.NowFireStatus.rageDuration);
			// The rage sound plays only when rage enters cooldown.
			SoundManager.getInstance().PlayRageSound();
		}else{
			skillRage.SetState(ss, needReset);
		}
	}

	public void OnTorpedoUpdate()
	{
		// Counts are refreshed only while the panel is visible; showTorpedo refreshes them when it
		// opens.
		if (allTorpedo.activeSelf == true) {
			torpedoUpdate();
		}
	}

	public void OnSkillUpdate()
	{
		skillUpdate ();
	}

	void torpedoUpdate()
	{
		TorpedoWithCount[] torpedoList = uiNewGuide.user.GetAllTorpedoCount ();
		for (int i = 0; i < torpedoList.Length; i++) {
			switch (torpedoList[i].type) {
			case TorpedoType.Level1:
				skillTorpedoList[0].OnSetCount(torpedoList[i].count);
				break;
			case TorpedoType.Level2:
				skillTorpedoList[1].OnSetCount(torpedoList[i].count);
				break;
			case TorpedoType.Level3:
				skillTorpedoList[2].OnSetCount(torpedoList[i].count);
				break;
			case TorpedoType.Level4:
				skillTorpedoList[3].OnSetCount(torpedoList[i].count);
				break;
			case TorpedoType.Level5:
				skillTorpedoList[4].OnSetCount(torpedoList[i].count);
				break;
			default:
				break;
			}
		}
	}

	void skillUpdate()
	{
		// The array is replaced by GetAllSkillCount's out value. Torpedo counts are applied as in
		// torpedoUpdate, then Lock, Auto and Rage counts; Mutiple has no count of its own.
		TorpedoWithCount[] torpedoList = new TorpedoWithCount[5];
		SkillWithCount[] skillList = uiNewGuide.user.GetAllSkillCount (out torpedoList);
		
		for (int i = 0; i < torpedoList.Length; i++) {
			switch (torpedoList[i].type) {
			case TorpedoType.Level1:
				skillTorpedoList[0].OnSetCount(torpedoList[i].count);
				break;
			case TorpedoType.Level2:
				skillTorpedoList[1].OnSetCount(torpedoList[i].count);
				break;
			case TorpedoType.Level3:
				skillTorpedoList[2].OnSetCount(torpedoList[i].count);
				break;
			case TorpedoType.Level4:
				skillTorpedoList[3].OnSetCount(torpedoList[i].count);
				break;
			case TorpedoType.Level5:
				skillTorpedoList[4].OnSetCount(torpedoList[i].count);
				break;
			default:
				break;
			}
		}
		
		for (int i = 0; i < skillList.Length; i++) {
			switch (skillList[i].type) {
			case SkillType.Lock:
				skillLock.OnSetCount(skillList[i].count);
				break;
			case SkillType.Auto:
				skillAuto.OnSetCount(skillList[i].count);
				break;
			case SkillType.Rage:
				skillRage.OnSetCount(skillList[i].count);
				break;

			default:
				break;
			}
		}
	}

	void showTorpedo()
	{
		allTorpedo.SetActive (true);
		torpedoUpdate ();
	}

	void closeTorpedo()
	{
		allTorpedo.SetActive (false);
	}
}

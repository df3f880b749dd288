/*
 * A single skill button that draws its own state, forwards clicks to the handler set by OnInit,
 * and shows a count, a cost and a cooldown sweep. SetState changes the sprite, tint, collider and
 * lock overlay for the requested status and records it in status. onSkillClick then uses status to
 * decide whether to report a click. Costs for Lock, Auto and Rage come from a GameSetting asset
 * loaded in Awake and are cached per id by GetSkillInfo.
 */
using UnityEngine;
using System.Collections;

public class NGUISkill : MonoBehaviour
{
	public SkillType skilltype;
	public SkillStatus status;
	public string[] paramsList;

	public GameObject lockHolder;
	public UISprite skillSp;
	public GameObject countHolder;
	public UILabel countLabel;
	public GameObject costHolder;
	public UILabel costLabel;
	public bool supportCooldown;
	public UISprite coolDown;

	private event NGSkillOnClick _SkillOnClick;
	private BoxCollider skillCollider;

	private int buyValue;
	

	private SkillSettingInfo SkillAutoSetting;
	private SkillSettingInfo SkillLockSetting;
	private SkillSettingInfo SkillRageSetting;
	private GameSetting GS;
	
	void Awake()
	{
		skillCollider = gameObject.GetComponent<BoxCollider>();
		// Loaded in Awake so that Start can already read costs through GetSkillInfo.
		GS = Resources.Load("Database/GameSetting") as GameSetting;
	}

	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(gameObject).onClick = new UIEventListener.VoidDelegate(onSkillClick);
		// Other types get no id, so no info and a value of 0. Only a negative configured cost
		// hides the cost and count, and OnSetCount then does nothing.
		buyValue = getSkillBuyValue (skilltype);
		if (buyValue < 0) {
			if(costHolder != null){
				costHolder.SetActive(false);
			}
			if(countLabel != null){
				countHolder.SetActive(false);
				countLabel.text = string.Empty;
			}
		} else {
			if(costLabel != null){
				costLabel.text = buyValue.ToString();
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnInit(NGSkillOnClick skillonclick)
	{
		_SkillOnClick = skillonclick;
	}

	public void SetState(SkillStatus s, bool needReset, params object[] list)
	{
		switch (s) {
		case SkillStatus.Locked:
			lockHolder.SetActive(true);
			break;
		case SkillStatus.Enabled:
			// Without a reset, an Enabled request is ignored while the cooldown overlay shows or
			// the button is selected, so a running cooldown or selection is kept.
			if(!needReset)
			{
				if(coolDown.gameObject.activeSelf || status == SkillStatus.OnSelected)
				{
					return;
				}
			}
			lockHolder.SetActive(false);
			if(skilltype == SkillType.Lock
			   || skilltype == SkillType.Auto
			   || skilltype == SkillType.Rage)
			{
				// Selected and normal sprites differ by a digit: a name such as "x1" becomes "x2"
				// on selection and returns on enable. Replace swaps every such digit in the name.
				skillSp.spriteName = skillSp.spriteName.Replace("2","1");
				if (supportCooldown) {
					// Enabling hides the overlay and stops any running sweep.
					setCoolDownEnable ();
				}
			}else if(skilltype == SkillType.Mutiple){
				skillSp.spriteName = "torpedo";
			}
			setEnable(true);
			skillSp.MakePixelPerfect();
			break;
		case SkillStatus.Disabled:
			// A Mutiple button is never disabled. It is reset to the enabled torpedo sprite, and
			// the early return keeps status at Enabled.
			if(skilltype == SkillType.Mutiple){
				if(status != SkillStatus.Enabled){
					status = SkillStatus.Enabled;
					skillSp.spriteName = "torpedo";
					skillSp.MakePixelPerfect();
				}
				return;
			}
			setEnable(false);
			break;
		case SkillStatus.OnSelected:
			if(skilltype == SkillType.Lock
			   || skilltype == SkillType.Auto
			   || skilltype == SkillType.Rage)
			{
				skillSp.spriteName = skillSp.spriteName.Replace("1","2");
			}else if(skilltype == SkillType.Mutiple){
				// The Mutiple sprite name comes from the caller, such as the chosen level's sprite
				// with "p" appended.
				skillSp.spriteName = list[0] as string;
			}
			skillSp.MakePixelPerfect();
			break;
		case SkillStatus.OnCooldown:
			if(supportCooldown)
			{
				coolDown.gameObject.SetActive(true);
				// list[0] must be a boxed float, since unboxing to float fails for any other boxed
				// type.
				StartCoroutine("waitSkillUseOver", (float)list[0]);
			}
			break;

		default:
			break;
		}
		status = s;
	}

	void onSkillClick(GameObject go)
	{
		// A visible lock overlay blocks clicks even when the collider is enabled.
		if (lockHolder.activeSelf == true) {
		
			return;
		}
		if (status == SkillStatus.Enabled || status == SkillStatus.OnSelected) {
			switch(skilltype){
				case SkillType.Torpedo:
				// Torpedo clicks send the status, the current sprite name and the level from
				// paramsList[0] cast to TorpedoType.
				_SkillOnClick(skilltype, status, skillSp.spriteName, (TorpedoType)int.Parse(paramsList[0]) );
				break;
				default:
				_SkillOnClick(skilltype, status);
				break;
			}
			
		}
	}

	public void OnSetCount(int count)
	{
		// With a count, the count shows and the cost hides; with none, the reverse. A torpedo
		// button shows "0" and is disabled at zero, while other buttons show a blank label and
		// stay clickable.
		if (countLabel != null && buyValue >= 0) {
			countHolder.SetActive(count > 0);
			if(costHolder != null)
			{
				costHolder.SetActive(count > 0 ? false : true);
			}
			if (skilltype == SkillType.Torpedo) {
				countLabel.text = count.ToString();
				setEnable(count > 0);
			} else {
				countLabel.text = count > 0 ? count.ToString() : string.Empty;
			}
		}
	}

	void setCoolDownEnable()
	{
		coolDown.gameObject.SetActive (false);
		// Stopping by name works here because the sweep is started by name.
		StopCoroutine("waitSkillUseOver");
		coolDown.fillAmount = 1f;
	}

	IEnumerator waitSkillUseOver(float duration)
	{
		float time = duration;
		float tempTime = time;
		while (tempTime > 0)
		{
			// The fill runs from 1 down toward 0; with a duration of 4 it is 0.75 after one
			// second. The loop ends once the remaining time reaches zero or less.
			coolDown.fillAmount = tempTime / time;
			yield return null;
			tempTime = tempTime - Time.deltaTime;
		}
		coolDown.gameObject.SetActive (false);
	}

	void setEnable(bool enabled)
	{
		if(enabled) {
			// The collider decides whether the button can be clicked; a black tint marks it
			// disabled.
			skillCollider.enabled = true;
			skillSp.color = Color.white;
		}else{
			skillCollider.enabled = false;
			skillSp.color = Color.black;
		}
	}

	int getSkillBuyValue(SkillType type)
	{
		string id = string.Empty;
		switch (type) {
		case SkillType.Lock:
			id = "TOOLSLOCK";
			break;
		case SkillType.Auto:
			id = "TOOLSAUTO";
			break;
		case SkillType.Rage:
			id = "TOOLSRAGE";
			break;
		default:
			break;
		}
		SkillSettingInfo ssi = GetSkillInfo (id);
		return (ssi == null) ? 0 : ssi.cost;
	}

	public SkillSettingInfo GetSkillInfo(string skillId)
	{
		SkillSettingInfo info = null;
		
		switch (skillId)
		{
		case "TOOLSLOCK":
			// Each setting is looked up once and then cached. Any other id, including the empty
			// one, returns null.
			if (this.SkillLockSetting == null)
			{
				this.SkillLockSetting = GS.GetSkillInfo(skillId);
			}
			info = this.SkillLockSetting;
			break;
		case "TOOLSAUTO":
			if (this.SkillAutoSetting == null)
			{
				this.SkillAutoSetting = GS.GetSkillInfo(skillId);
			}
			info = this.SkillAutoSetting;
			break;
		case "TOOLSRAGE":
			if (this.SkillRageSetting == null)
			{
				this.SkillRageSetting = GS.GetSkillInfo(skillId);
			}
			info = this.SkillRageSetting;
			break;
		}
		return info;
	}
}

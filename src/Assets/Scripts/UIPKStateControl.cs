/*
 * Drives one player's status panel in a PK match: an HP bar with a percent label and a flash
 * effect, an energy bar whose icon changes with each whole energy level, a pop-up skill icon, and
 * the player's current and next fish placed under two anchor transforms. The HP flash is a
 * two-step Invoke chain (fade in, then fade out, then hide), and new requests are ignored while
 * either step is pending. The energy pulse keeps one coroutine handle and stops it before each
 * restart so scale tweens don't pile up. Fish objects are created from a prefab on first use and
 * reused after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPKStateControl : MonoBehaviour
{
	public UIProgressBar hpProgress;
	public UILabel hpProgressLabel;
	public UISprite hpProgressEffect;
	public UIProgressBar energyProgress;
	public UISprite energySprite;
	public UISprite skillSp;
	public Transform selfFishTrans;
	public Transform readyFishTrans;
	private GameObject selfFishGo;
	private GameObject readyFishGo;
	public UIAttribute attribute;
	public UserData user;
	private Coroutine energyChangeRoutine;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Fades the effect in over 0.2s; waitFinish then fades it out over 0.2s and waitEndFinish
	/// hides it. The IsInvoking checks drop a new request while a flash is in progress, so rapid HP
	/// changes give one flash instead of restarting the alpha each time.
	/// </summary>
	private void doAnimation()
	{
		if (!base.IsInvoking("waitFinish") && !base.IsInvoking("waitEndFinish"))
		{
			this.hpProgressEffect.gameObject.SetActive(true);
			this.hpProgressEffect.alpha = 0f;
			TweenAlpha.Begin(this.hpProgressEffect.gameObject, 0.2f, 1f, 0f);
			base.Invoke("waitFinish", 0.2f);
		}
	}

	private void waitFinish()
	{
		if (!base.IsInvoking("waitEndFinish"))
		{
			TweenAlpha.Begin(this.hpProgressEffect.gameObject, 0.2f, 0f, 0f);
			base.Invoke("waitEndFinish", 0.2f);
		}
	}

	private void waitEndFinish()
	{
		this.hpProgressEffect.gameObject.SetActive(false);
	}

	public void SetHPProgress(float p)
	{
		// p is a 0..1 fraction; for example 0.456 shows "46%", because f0 rounds to no decimals.
		this.hpProgressLabel.text = (p * 100f).ToString("f0") + "%";
		this.hpProgress.value = p;
		// The flash effect is optional; without it, only the bar and the label update.
		if (this.hpProgressEffect != null)
		{
			this.doAnimation();
		}
	}

	/// <summary>
	/// The integer part picks the icon from pkEnergyIconList and the fractional part fills the bar,
	/// so 2.3 shows icon 2 with the bar at 0.3. At the last icon index the bar is shown full
	/// instead of the fraction. energy must stay below the list length, or the icon lookup goes out
	/// of range.
	/// </summary>
	public void SetEnergy(float energy)
	{
		int num = (int)energy;
		float value = (float)((num != GameCenter.GD.pkEnergyIconList.Length - 1) ? (energy - (float)num) : 1);
		this.energyProgress.value = value;
		this.energySprite.spriteName = GameCenter.GD.pkEnergyIconList[num];
	}

	/// <summary>
	/// Resets the scale to 1 before tweening to 1.5, so an interrupted pulse starts from the same
	/// size. After 0.2s the coroutine tweens back to 1. Stopping the previous coroutine keeps an
	/// older one from shrinking the icon in the middle of a new pulse.
	/// </summary>
	public void OnEnergyChangeEffect()
	{
		if (this.energyChangeRoutine != null)
		{
			base.StopCoroutine(this.energyChangeRoutine);
		}
		this.energySprite.transform.localScale = Vector3.one;
		TweenScale.Begin(this.energySprite.gameObject, 0.35f, Vector3.one * 1.5f);
		this.energyChangeRoutine = base.StartCoroutine(this.waitEnergyChangeEnd());
	}

	private IEnumerator waitEnergyChangeEnd()
	{
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(this.energySprite.gameObject, 0.35f, Vector3.one);
		yield break;
	}

	/// <summary>
	/// Instantiates the prefab only the first time. Later calls ignore prefab and only refresh the
	/// existing fish's sprite and level through its UIPKSelfFishControl.
	/// </summary>
	public void setSelFish(GameObject prefab, string spriteName, int lv)
	{
		if (this.selfFishGo == null)
		{
			this.selfFishGo = UnityEngine.Object.Instantiate<GameObject>(prefab);
			this.selfFishGo.transform.parent = this.selfFishTrans;
			this.selfFishGo.transform.localScale = Vector3.one;
		}
		UIPKSelfFishControl fishControl = this.selfFishGo.GetComponent<UIPKSelfFishControl>();
		fishControl.setDisplay(spriteName, lv);
	}

	/// <summary>
	/// Uses the same create-once pattern as setSelFish, but parents the object under readyFishTrans
	/// and keeps it in readyFishGo.
	/// </summary>
	public void setReadyFish(GameObject prefab, string spriteName, int lv)
	{
		if (this.readyFishGo == null)
		{
			this.readyFishGo = UnityEngine.Object.Instantiate<GameObject>(prefab);
			this.readyFishGo.transform.parent = this.readyFishTrans;
			this.readyFishGo.transform.localScale = Vector3.one;
		}
		UIPKSelfFishControl fishControl = this.readyFishGo.GetComponent<UIPKSelfFishControl>();
		fishControl.setDisplay(spriteName, lv);
	}

	/// <summary>
	/// Does nothing until setSelFish has created the fish.
	/// </summary>
	public void setSelfFishActive(bool active)
	{
		if (this.selfFishGo != null)
		{
			this.selfFishGo.SetActive(active);
		}
	}

	public void setSelfFishDead()
	{
		if (this.selfFishGo != null)
		{
			UIPKSelfFishControl fishControl = this.selfFishGo.GetComponent<UIPKSelfFishControl>();
			fishControl.setFishDead();
		}
	}

	public void onPKSkillHpChange(string userId, string skillName, int hp)
	{
	}

	/// <summary>
	/// Restarts the skill icon at y=170 with full alpha and scale 1, then over 1s moves it to
	/// y=270, doubles its size and fades it out. The object stays active at alpha 0 afterwards.
	/// </summary>
	public void SetUseSkillIcon(string spriteName)
	{
		this.skillSp.gameObject.SetActive(true);
		this.skillSp.spriteName = spriteName;
		this.skillSp.transform.localScale = Vector3.one;
		this.skillSp.alpha = 1f;
		this.skillSp.transform.localPosition = new Vector3(0f, 170f, 0f);
		TweenAlpha.Begin(this.skillSp.gameObject, 1f, 0f, 0f);
		TweenPosition.Begin(this.skillSp.gameObject, 1f, new Vector3(0f, 270f, 0f));
		TweenScale.Begin(this.skillSp.gameObject, 1f, Vector3.one * 2f);
	}

	/// <summary>
	/// Toggles the attribute card. It first hides the BatteryControl user card on the same object.
	/// It then fills and shows the attribute from user if its holder is inactive, and hides it
	/// otherwise.
	/// </summary>
	public void ShowAttribute()
	{
		base.GetComponent<BatteryControl>().HideUserCard();
		if (!this.attribute.holder.activeSelf)
		{
			this.attribute.SetAttribute(this.user);
			this.attribute.SetAttributeActive(true);
		}
		else
		{
			this.HideAttribute();
		}
	}

	public void HideAttribute()
	{
		this.attribute.SetAttributeActive(false);
	}
}

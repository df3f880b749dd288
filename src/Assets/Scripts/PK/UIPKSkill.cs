/*
 * Shows one PK skill button. SetPKSkill stores the info, shows the holder and sets the icon. A
 * click sends the skill id to GameCenter and, when supportCooldown is set, runs a one-second
 * cooldown overlay.
 */
using UnityEngine;
using System.Collections;

public class UIPKSkill : MonoBehaviour {
    public GameObject holder;
    public UISprite skillSp;
    public bool supportCooldown;
    public UISprite coolDown;

    private PKSkillInfo nowInfo;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(skillSp.gameObject).onClick = onUseSkill;
	}

    void Update() {

    }

	public void SetPKSkill(PKSkillInfo info)
    {
        nowInfo = info;
        holder.SetActive(true);
        setCoolDownEnable();
        skillSp.spriteName = info.iconName;
        skillSp.MakePixelPerfect();
    }

    public void HidePKSkill()
    {
        holder.SetActive(false);
    }

    private void onUseSkill(GameObject go)
    {
        GameCenter.onUserCastSkill(nowInfo.id);
        startCoolDowm();
    }

    public void startCoolDowm()
    {
        if (supportCooldown)
        {
            coolDown.gameObject.SetActive(true);
            StartCoroutine(waitSkillUseOver(1));
        }
    }

    private void setCoolDownEnable()
    {
        StopCoroutine(waitSkillUseOver(0));
        coolDown.fillAmount = 1;
    }

    /// <summary>
    /// fillAmount falls linearly from 1 to 0 over duration seconds, then the overlay is hidden;
    /// with a duration of 1, the fill is 0.75 after a quarter second.
    /// </summary>
    private IEnumerator waitSkillUseOver(float duration)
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
}

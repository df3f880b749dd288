/*
 * Toggles the effect object in buffEffects whose index matches the skill's batteryEffectType: it
 * is shown when a PK skill starts and hidden when it ends. Null slots are skipped.
 */
using UnityEngine;

public class UISkillBufferControl : MonoBehaviour
{
   
    public GameObject[] buffEffects;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void onPKSkillStartBuffer(PKSkillInfo skill, float time)
    {
        if (buffEffects[skill.batteryEffectType] != null)
        {
            buffEffects[skill.batteryEffectType].SetActive(true);
        }

    }

    public void onPKSkillEndBuffer(PKSkillInfo skill)
    {
        if (buffEffects[skill.batteryEffectType] != null)
        {
            buffEffects[skill.batteryEffectType].SetActive(false);
        }
    }
}

/*
 * Settings for one PK skill, plus a cooldown flag held in a private field.
 */
using UnityEngine;


[System.Serializable]
public struct PKSkillInfo
{
    public string id;

    public string name;

    public string desc;

    public string iconName;

    public int selectType;

    public int batteryEffectType;

    public int screenEffectType;

    public int forbiddenType;

    /// <summary>
    /// 外部显示的掉落物池index
    /// </summary>
    public int externalDropIndex;

    /// <summary>
    /// 用于控制实际掉落逻辑的掉落池index
    /// </summary>
    public int internalDropIndex;

    public string dropItemAvator;

    /// <summary>
    /// Being a struct field, the flag changes only on the copy SetCoolDown is called on, and Unity
    /// does not serialize it.
    /// </summary>
    private bool isOnCoolDown;
    public bool IsOnCoolDown()
    {
        return isOnCoolDown;
    }

    public void SetCoolDown(bool startCoolDown)
    {
        isOnCoolDown = startCoolDown;
    }
}

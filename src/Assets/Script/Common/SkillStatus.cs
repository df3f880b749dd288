/*
 * Skill button states. The aliases share values, so Ready == Enabled and InUse == OnSelected both
 * hold.
 */
using UnityEngine;

public enum SkillStatus
{
    Enabled,
    Disabled,
    Locked,
    Visiable,
    OnSelected,
    OnCooldown,
    // 各界面的别名 : 技能按钮只认上面五种状态
    Default = Enabled,
    Ready = Enabled,
    OnEntered = OnSelected,
    InUse = OnSelected,
    Cooldown = OnCooldown,
}

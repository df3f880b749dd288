using UnityEngine;

public enum SkillStatus
{
    Default,
    Ready,
    Enabled,
    Disabled,
    Locked,
    Visiable,
    OnSelected,
    OnEntered,
    InUse,
    Cooldown,
    OnCooldown,
}

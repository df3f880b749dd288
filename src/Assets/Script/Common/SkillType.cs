/*
 * Skill kinds. into_ship parses layout names with Enum.Parse, so the names must match the server's
 * text.
 */
using UnityEngine;

public enum SkillType
{
    None,
    Lock,
    Auto,
    Rage,
    Torpedo,
    Mutiple,
    Triple,
    Diamond,
}

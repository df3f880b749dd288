/*
 * Click callback type that receives the skill, its SkillType and any extra arguments.
 */
using UnityEngine;

public delegate void SkillOnClick(UISkill skill, SkillType type, params object[] list);

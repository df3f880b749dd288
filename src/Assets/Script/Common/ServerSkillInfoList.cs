/*
 * Wraps ServerSkillInfo items under infos, the field that skill_info's JSON fills.
 */
using UnityEngine;

[System.Serializable]
public struct ServerSkillInfoList
{
    public ServerSkillInfo[] infos;
}

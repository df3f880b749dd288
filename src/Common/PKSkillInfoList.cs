/*
 * Wrapper for a PKSkillInfo array; it is not marked Serializable.
 */
using UnityEngine;

public struct PKSkillInfoList
{
    public PKSkillInfo[] list;
}

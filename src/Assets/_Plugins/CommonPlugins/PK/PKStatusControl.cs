/*
 * Tracks the buffers on a PK player and works out canShoot and canUseSkill from them. Each buffer
 * is stored under a fresh GUID key. activeBuffer first drops any entry with the same skill id, so
 * buffers added this way keep one entry per id. An optional timer from the caller removes the
 * entry by its GUID when the duration ends. Every add or remove recomputes both flags through
 * checkFireStatus and reports the start or end through the constructor's callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class PKStatusControl {
    public PKSkillInfo[] flexibleSkillList;
    public PKSkillInfo[] fixedSkillList;
    /// <summary>
    /// Keyed by GUID string, not by skill id; the value is the skill.
    /// </summary>
    public Dictionary<string, PKSkillInfo> bufferList;
    public Dictionary<string, PKSkillInfo> coolDownSkillList;
    public bool canShoot = true;
    public bool canUseSkill = true;

    Action<PKSkillInfo> onBufferEnd;
    Action<PKSkillInfo, float> onBufferStart;
    /// <summary>
    /// Scheduler from the caller: takes seconds and an action to run once they pass.
    /// </summary>
    Action<float, Action> timer;


    public PKStatusControl(Action<float, Action> _timer, Action<PKSkillInfo, float> _onBufferStart, Action<PKSkillInfo> _onBufferEnd) {
        canShoot = true;
        canUseSkill = true;
        bufferList = new Dictionary<string, PKSkillInfo>();
        coolDownSkillList = new Dictionary<string, PKSkillInfo>();
        onBufferEnd = _onBufferEnd;
        onBufferStart = _onBufferStart;
        timer = _timer;
    }
    /// <summary>	取得所有技能 	</summary>
    public PKSkillInfo[] getSkillList() {
        // Flexible skills come first, then fixed; a null array is skipped, and if both are empty
        // the result is an empty array.
        List<PKSkillInfo> tmpSkill = new List<PKSkillInfo>();
        if (flexibleSkillList != null && flexibleSkillList.Length > 0) {
            foreach (PKSkillInfo s in flexibleSkillList) {
                tmpSkill.Add(s);
            }
        }
        if (fixedSkillList != null && fixedSkillList.Length > 0) {
            foreach (PKSkillInfo s in fixedSkillList) {
                tmpSkill.Add(s);
            }
        }
        return tmpSkill.ToArray();
    }

    /// <summary>
    /// Linear scan that returns the GUID key of the first entry with a matching skill id.
    /// </summary>
    bool isHaveBuffer(string skillId, out string guid) {
        guid = string.Empty;
        bool haveSkill = false;
        if (bufferList.Count > 0) {
            foreach (KeyValuePair<string, PKSkillInfo> skill in bufferList) {
                if (skill.Value.id == skillId) {
                    guid = skill.Key;
                    haveSkill = true;
                    break;
                }
            }
        }
        return haveSkill;
    }


    /// <summary>
    /// 主動啟用buffer
    /// </summary>
    /// <param name="skill">Skill.</param>
    public void activeBuffer(PKSkillInfo skill, float duration) {
        string id;
        // Re-activating a skill restarts it. The old timer still holds the removed GUID, so it
        // finds nothing when it fires, and only the new timer ends the buffer.
        if (isHaveBuffer(skill.id, out id)) {
            bufferList.Remove(id);
        }
        string guid = System.Guid.NewGuid().ToString();
        bufferList.Add(guid, skill);
        // A duration of zero or less, or no timer, keeps the buffer until removeBuffer is called.
        if (duration > 0 && timer != null) {
            timer(duration, new Action(() => {
                removeBufferByGuid(guid);
            }));
        }
        // Flags are updated before onBufferStart, so the callback sees the new restrictions.
        checkFireStatus();
        if (onBufferStart != null) {
            onBufferStart(skill, duration);
        }
    }

    void removeBufferByGuid(string guid) {
        if (bufferList.ContainsKey(guid)) {
            // onBufferEnd runs while the buffer is still listed and the old flags still apply.
            if (onBufferEnd != null) {
                onBufferEnd(bufferList[guid]);
            }
            bufferList.Remove(guid);
            checkFireStatus();
        }
    }

    /// <summary>
    /// 使用特定技能id來移除buffer
    /// </summary>
    /// <param name="skillId">Skill identifier.</param>
    public void removeBuffer(string skillId) {
        string id;
        // Removes only the first entry that matches the id.
        if (isHaveBuffer(skillId, out id)) {
            if (onBufferEnd != null) {
                onBufferEnd(bufferList[id]);
            }
            bufferList.Remove(id);
            checkFireStatus();
        }
    }
    /// <summary>
    /// 直接丟入技能架構內的buffer移除，因為buffer可能有多個故使用關鍵字進行偵測
    /// </summary>
    /// <param name="skill">Skill.</param>
    public void removeBuffer(PKSkillInfo skill) {
        removeBuffer(skill.id);
    }
    /// <summary>
    /// 根據buffer狀態，檢測開火限制
    /// </summary>
    void checkFireStatus() {
        // Both flags start true and any buffer can clear them. Example: one buffer of type 1 and
        // one of type 2 give the same result as a single type 3. Other values, such as 0, change
        // nothing.
        canShoot = true;
        canUseSkill = true;
        if (bufferList.Count > 0) {
            foreach (KeyValuePair<string, PKSkillInfo> skill in bufferList) {
                switch (skill.Value.forbiddenType) {
                    default:
                        break;
                    case 1:
                        canShoot = false;
                        break;
                    case 2:
                        canUseSkill = false;
                        break;
                    case 3:
                        canShoot = false;
                        canUseSkill = false;
                        break;
                }
            }
        }
    }
}

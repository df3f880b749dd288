/*
 * PK-mode delegates with the same signatures as the NG set but as distinct types, so an instance
 * of one can't be assigned to a variable of the other. Robot and result hooks exist only in the NG
 * set.
 */
using UnityEngine;

public delegate bool PKBatteryOnChangeGunValueDelegate(bool isPlus, out int newGunValue);
public delegate bool PKBatteryOnCheckLockFish(int registedIndex, out FishControl fish);
public delegate void PKFireControlOnFireDelegate(Vector3 pos);
public delegate void PKFireControlOnFireTorpedoDelegate(Vector3 pos);
public delegate void PKFireControlOnLockDelegate(string fishId);
public delegate void PKFireControlOnRatateDelegate(Vector3 pos);
public delegate void PKFishManagerOnLockFishRemoved(string fishId);
public delegate void PKSkillControlOnTriggerSkill(SkillType type);
public delegate bool PKSkillControlOnTriggerTorpedoDelegate(TorpedoType type);
public delegate void PKSkillOnClick(SkillType type, params object[] list);
public delegate void PKUpgrdeWindowUpgrade();

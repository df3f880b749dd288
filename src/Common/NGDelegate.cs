/*
 * Delegate signatures for the NG game: battery, fire control, fish manager, skill and upgrade
 * callbacks, plus result-over and robot hooks. The two battery delegates pass the new gun value or
 * the locked fish back through an out parameter.
 */
using UnityEngine;

public delegate bool NGBatteryOnChangeGunValueDelegate(bool isPlus, out int newGunValue);
public delegate bool NGBatteryOnCheckLockFish(int registedIndex, out FishControl fish);
public delegate void NGFireControlOnFireDelegate(Vector3 pos);
public delegate void NGFireControlOnFireTorpedoDelegate(Vector3 pos);
public delegate void NGFireControlOnLockDelegate(string fishId);
public delegate void NGFireControlOnRatateDelegate(Vector3 pos);
public delegate void NGFishManagerOnLockFishRemoved(string fishId);
public delegate void NGSkillControlOnTriggerSkill(SkillType type);
public delegate bool NGSkillControlOnTriggerTorpedoDelegate(TorpedoType type);
/// <summary>
/// params lets a click handler receive any number of extra skill arguments.
/// </summary>
public delegate void NGSkillOnClick(SkillType type, params object[] list);
public delegate void NGUpgrdeWindowUpgrade();

public delegate void OnResultOver();
public delegate void OnRobotActionDelegate();
public delegate void OnRobotActionWithIdDelegate(string id);

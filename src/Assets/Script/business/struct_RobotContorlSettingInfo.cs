/*
 * Inspector-set robot behaviour for one scene type, grouping gun, battery, recharge, shoot and
 * rage data with quit times and two Vector2 user values.
 */
using UnityEngine;
using System;


[Serializable]
public class RobotContorlSettingInfo
{
    public SceneDetailType sceneType;
    public RobotControl.GunDate gunData;
    public RobotControl.BattaryDate battaryDate;
    public RobotControl.RechangeDate rechangeDate;
    public RobotControl.ShootDate shootDate;
    public RobotControl.RageDate rageDate;
    public int QuiteTimes;

    public Vector2 UserDiamond;
    public Vector2 UserLevel;


}

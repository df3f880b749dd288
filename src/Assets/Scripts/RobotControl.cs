/*
 * Creates and tracks robot players in a room, and registers itself as GameCenter.ROBOT. Awake
 * replaces the inspector defaults with the current scene's settings from GameCenter.GD when such
 * settings exist. OnRobotActive builds a child object with a RobotDateControl, creates its user
 * data from a message table, initialises it and stores it by id. OnRobotDeactive removes and
 * destroys a robot. OnRobotFishDead adds a robot's winnings through GameCenter.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 机器人控制 (GameCenter.ROBOT) : 房间里的机器人玩家
/// 每个机器人一个 RobotDateControl, 按这里的参数开炮, 换炮台, 换炮值, 狂暴, 充值, 离开
/// 参数来自 GameDatabase 里当前场景的 RobotContorlSettingInfo, 没有时用这里的默认值
/// </summary>
public class RobotControl : MonoBehaviour
{
    /// <summary>
    /// Serializable, so Unity can show and save these nested defaults in the inspector.
    /// </summary>
    [Serializable]
    public class GunDate
    {
        public float GunValueDuration = 10f;     //多久考虑一次换炮值 (秒)
        public int GunValuePorbability = 30;     //换炮值的机率 (%)
        public int GunRandomPorbability = 50;    //换炮值时加炮的机率 (%)
    }

    [Serializable]
    public class BattaryDate
    {
        public float BattaryDuration = 30f;      //多久考虑一次换炮台 (秒)
        public int BatteryPorbability = 20;      //换炮台的机率 (%)
    }

    [Serializable]
    public class RechangeDate
    {
        /// <summary>
        /// Each Vector2 setting is a range, with x as the minimum and y as the maximum.
        /// </summary>
        public Vector2 RechangeDuration = new Vector2(5f, 15f);  //没钱后多久充值 (秒, 最小-最大)
        public int RechangeProbability = 50;     //没钱时充值 (否则离开) 的机率 (%)
    }

    [Serializable]
    public class ShootDate
    {
        public Vector2 IsStopShootDuration = new Vector2(20f, 40f);  //多久考虑一次停火 (秒, 最小-最大)
        public Vector2 RestDuration = new Vector2(3f, 8f);           //停火多久 (秒, 最小-最大)
        public int ShootProbability = 80;        //继续开炮的机率 (%)
    }

    [Serializable]
    public class RageDate
    {
        public int RageMaxDuration = 60;         //多久考虑一次狂暴 (秒, 最大)
        public int RageProbability = 20;         //狂暴的机率 (%)
    }

    public GunDate _GunDate = new GunDate();
    public BattaryDate _BattaryDate = new BattaryDate();
    public RechangeDate _RechangeDate = new RechangeDate();
    public ShootDate _ShootDate = new ShootDate();
    public RageDate _RageDate = new RageDate();
    public int QuiteTimes = 10;                  //决定离开后多久离开 (秒, 最大)

    /// <summary>
    /// Stays null when the scene has no robot settings. The inspector defaults are then kept, and
    /// OnRobotActive adds no level or diamond.
    /// </summary>
    RobotContorlSettingInfo setting;
    /// <summary>
    /// Keyed by robot id. The Add in OnRobotActive throws if the same id is activated twice.
    /// </summary>
    Dictionary<string, RobotDateControl> robots = new Dictionary<string, RobotDateControl>();

    void Awake()
    {
        GameCenter.ROBOT = this;
        setting = GameCenter.GD.GetRobotSettings(GameCenter.NowSceneInfo.type);
        if (setting != null)
        {
            // These are class instances, so the fields now share objects with setting instead of
            // holding copies.
            _GunDate = setting.gunData;
            _BattaryDate = setting.battaryDate;
            _RechangeDate = setting.rechangeDate;
            _ShootDate = setting.shootDate;
            _RageDate = setting.rageDate;
            QuiteTimes = setting.QuiteTimes;
        }
    }

    /// <summary>
    /// 生成一个机器人玩家, 开始它的行为
    /// </summary>
    public UserData OnRobotActive(string robotId, int roomIndex)
    {
        GameObject go = new GameObject("Robot " + roomIndex);
        go.transform.parent = transform;
        RobotDateControl robot = go.AddComponent<RobotDateControl>();

        Hashtable msg = new Hashtable();
        msg.Add("user_id", robotId);
        msg.Add("name", GameCenter.getRobotName());
        // The integer Random.Range excludes its upper bound, so every index of ListCoin can be
        // picked and none is out of range.
        msg.Add("bullet", robot.ListCoin[UnityEngine.Random.Range(0, robot.ListCoin.Length)].ToString());
        // A new robot's maximum gun value starts at the scene's minimum gun value.
        msg.Add("maxGunValue", GameCenter.NowSceneInfo.minGunValue.ToString());
        if (setting != null)
        {
            // The float Random.Range can return its upper bound, and the cast truncates. With
            // UserLevel (1, 10), a roll of 9.7 gives 9, and 10 appears only on an exact 10.0.
            msg.Add("level", ((int)UnityEngine.Random.Range(setting.UserLevel.x, setting.UserLevel.y)).ToString());
            msg.Add("diamond", ((int)UnityEngine.Random.Range(setting.UserDiamond.x, setting.UserDiamond.y)).ToString());
        }
        UserData user = GameCenter.CreatUser(msg, false);

        robot.Init(user, GameCenter.onDeactiveRobot);
        robots.Add(robotId, robot);
        return user;
    }

    /// <summary>
    /// 机器人离开
    /// </summary>
    public void OnRobotDeactive(string robotId)
    {
        RobotDateControl robot;
        // Checks for null first because Dictionary.TryGetValue throws on a null key. An unknown id
        // is ignored.
        if (robotId != null && robots.TryGetValue(robotId, out robot))
        {
            robots.Remove(robotId);
            Destroy(robot.gameObject);
        }
    }

    /// <summary>
    /// 机器人打死鱼 : 得到金币和钻石
    /// </summary>
    public void OnRobotFishDead(string robotId, int coin, int diamond)
    {
        RobotDateControl robot;
        // robotId must be non-null here. An unknown id adds nothing.
        if (robots.TryGetValue(robotId, out robot))
        {
            // The new total is the cached coin count plus the reward. Diamonds are updated only
            // when some were won.
            GameCenter.UserOnCoinChange(robotId, robot._user.coin + coin);
            if (diamond > 0)
            {
                GameCenter.UserOnDiamondChange(robotId, robot._user.diamond + diamond);
            }
        }
    }
}

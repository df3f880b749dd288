/*
 * Drives a simulated player. Init stores the player data and the quit callback, then starts a
 * 0.25-second shooting tick after two seconds and a repeating rage check. Update reads RobotStatus
 * every frame. In Shooting it starts the repeating shoot, battery and gun-value checks, in Idle it
 * cancels them, and in Decision it cancels them and schedules either a quit or a coin top-up.
 * ShootStatusUpdata spends coins on each shot and moves the robot into Decision when they run out,
 * and DoRechange later moves it back to Shooting. The timed callbacks share IsShoot, BulletValue,
 * RobotStatus and Decision, and every random yes/no roll goes through CheckProbability.
 */
using UnityEngine;
using System.Collections;
public class RobotDateControl : MonoBehaviour
{
    public enum RobotStatusEnum
    {
        Idle,
        Shooting,
        Decision
    }

    private enum RobotDecisionEnum
    {
        Idle,
        Rechange,
        Quite
    }

    /// <summary>
    /// Starting in Shooting makes the first Update schedule the shoot, battery and gun-value
    /// checks.
    /// </summary>
    public RobotStatusEnum RobotStatus = RobotStatusEnum.Shooting;

    /// <summary>
    /// ShootStatusUpdata sets this together with the Decision status, and RobotDecision reads it on
    /// the next frame.
    /// </summary>
    RobotDecisionEnum Decision;

    /// <summary>
    /// Top-up amounts that DoRechange adds to the player's coins, picked by an index from 0 to 5.
    /// </summary>
    public int[] ListCoin = new int[] { 80000, 160000, 800000, 1600000, 3200000, 8000000 };
    public UserData _user;
    int[] gunValueList;
    /// <summary>
    /// Seconds that rage lasts before RemoveRageStatus turns it off.
    /// </summary>
    float RageCoolingDuration = 30;
    /// <summary>
    /// Cost of one shot; CheckCoinIsEnough writes it and ShootStatusUpdata then subtracts it.
    /// </summary>
    int BulletValue;
    OnRobotActionWithIdDelegate _onQuit;

    /// <summary>
    /// When false, only the gun-value and shoot checks run, so the robot never switches battery.
    /// </summary>
    bool isAlwaysTripleGun = true;
    /// <summary>
    /// Set by CheckShoot; when false, the next shooting tick rests the robot instead of firing.
    /// </summary>
    bool IsShoot = true;

    // Use this for initialization
    void Start()
    {
        // The Sollaren branch turns off the battery-switching check.
        if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
        {
            isAlwaysTripleGun = false;
        }
    }

    void Update()
    {
        // Runs every frame, so the start and cancel helpers test IsInvoking to keep repeated
        // frames in one state from scheduling the checks again.
        switch (RobotStatus)
        {
            case RobotStatusEnum.Idle:
                CancelInvke();
                break;
            case RobotStatusEnum.Shooting:
                StartInvke();
                break;
            // RobotDecision leaves the status at Idle, so this case runs for one frame and each
            // decision schedules its action once.
            case RobotStatusEnum.Decision:
                CancelInvke();
                RobotDecision();
                break;
        }
    }

    public void Init(UserData user, OnRobotActionWithIdDelegate quitDelegate)
    {
        _user = user;
        _onQuit = quitDelegate;
        StartCoroutine(StartShoot());
        // The repeat interval is drawn once here: RandomFloat(10) gives a whole number of seconds
        // from 1 to 9.
        InvokeRepeating("CheckRageUpDate", 5f, RandomFloat(GameCenter.ROBOT._RageDate.RageMaxDuration));
    }

    IEnumerator StartShoot()
    {
        yield return new WaitForSeconds(2.0f);
        // Fires every 0.25 seconds for the life of the component and only acts while RobotStatus
        // is Shooting.
        InvokeRepeating("ShootStatusUpdata", 0, 0.25f);
    }
    void RobotDecision()
    {
        switch (Decision)
        {
            case RobotDecisionEnum.Quite:
                RobotStatus = RobotStatusEnum.Idle;
                // Switching to Idle first makes the next Update cancel the checks; the quit
                // callback follows after a random whole number of seconds.
                Invoke("DoQuite", RandomFloat(GameCenter.ROBOT.QuiteTimes));
                break;
            case RobotDecisionEnum.Rechange:
                RobotStatus = RobotStatusEnum.Idle;
                // The top-up lands after a random delay between RechangeDuration.x and .y, and
                // DoRechange then resumes shooting.
                Invoke("DoRechange", GetBetween(GameCenter.ROBOT._RechangeDate.RechangeDuration.x, GameCenter.ROBOT._RechangeDate.RechangeDuration.y));
                break;
        }

    }

    void StartInvke()
    {
        if (isAlwaysTripleGun)
        {
            // Starts the checks only when none are running. The shoot check waits 20 seconds and
            // keeps one interval, drawn between IsStopShootDuration.x and .y, until it is
            // cancelled.
            if (!IsInvoking("CheckShoot") && !IsInvoking("CheckBattaryUpDate") && !IsInvoking("CheckGunValueUpDate"))
            {
                InvokeRepeating("CheckBattaryUpDate", 5f, GameCenter.ROBOT._BattaryDate.BattaryDuration);
                InvokeRepeating("CheckGunValueUpDate", 5f, GameCenter.ROBOT._GunDate.GunValueDuration);
                InvokeRepeating("CheckShoot", 20, GetBetween(GameCenter.ROBOT._ShootDate.IsStopShootDuration.x, GameCenter.ROBOT._ShootDate.IsStopShootDuration.y));
                // Restarting the checks resets IsShoot, so a robot coming back from a rest fires
                // at once instead of resting again.
                IsShoot = true;

            }
        }
        else
        {
            if (!IsInvoking("CheckShoot") && !IsInvoking("CheckGunValueUpDate"))
            {
                InvokeRepeating("CheckGunValueUpDate", 5f, GameCenter.ROBOT._GunDate.GunValueDuration);
                InvokeRepeating("CheckShoot", 20, GetBetween(GameCenter.ROBOT._ShootDate.IsStopShootDuration.x, GameCenter.ROBOT._ShootDate.IsStopShootDuration.y));
                IsShoot = true;
            }
        }


    }
    void CancelInvke()
    {
        if (isAlwaysTripleGun)
        {
            // Cancels only when the whole set is running, matching the way StartInvke schedules
            // the set together.
            if (IsInvoking("CheckShoot") && IsInvoking("CheckBattaryUpDate") && IsInvoking("CheckGunValueUpDate"))
            {
                CancelInvoke("CheckBattaryUpDate");
                CancelInvoke("CheckGunValueUpDate");
                CancelInvoke("CheckShoot");
            }
        }
        else
        {
            if (IsInvoking("CheckShoot") && IsInvoking("CheckGunValueUpDate"))
            {
                CancelInvoke("CheckGunValueUpDate");
                CancelInvoke("CheckShoot");
            }
        }
    }

    void RobotStatusToDecision()
    {
        RobotStatus = RobotStatusEnum.Decision;
    }

    void CheckShoot()
    {
        // A failed roll makes the next shooting tick rest the robot.
        IsShoot = CheckProbability(GameCenter.ROBOT._ShootDate.ShootProbability);
    }

    void CheckBattaryUpDate()
    {
        if (CheckProbability(GameCenter.ROBOT._BattaryDate.BatteryPorbability))
        {
            ChangeBattery();
        }
    }
    void CheckGunValueUpDate()
    {
        if (CheckProbability(GameCenter.ROBOT._GunDate.GunValuePorbability))
        {
            ChangeGunvalue();
        }
    }

    void CheckRageUpDate()
    {
        if (CheckProbability(GameCenter.ROBOT._RageDate.RageProbability))
        {
            ChangeRage();
        }
    }

    void ChangeRage()
    {
        GameCenter.UserOnRage(_user.userId, true);
        // Rage checks pause while rage lasts, and RemoveRageStatus restarts them.
        CancelInvoke("CheckRageUpDate");
        Invoke("RemoveRageStatus", RageCoolingDuration);
    }

    void RemoveRageStatus()
    {
        GameCenter.UserOnRage(_user.userId, false);
        if (!IsInvoking("CheckRageUpDate"))
        {
            // The checks restart with no delay and a freshly drawn interval.
            InvokeRepeating("CheckRageUpDate", 0, RandomFloat(GameCenter.ROBOT._RageDate.RageMaxDuration));
        }
    }

    void ChangeBattery()
    {
        // Toggles between battery 0 and 1: any index other than 0 becomes 0.
        int index = 0;
        if (_user.batteryIndex == 0)
        {
            index = 1;
        }
        else
        {
            index = 0;
        }
        GameCenter.UserOnChangeBattery(_user.userId, index);
    }

    void ChangeGunvalue()
    {
        gunValueList = GameCenter.GD.GetWeaponGunValueList();
        // Moves one slot up or down the weapon's gun-value list. With five values and the player
        // on the last one, a step up gives index 5, which is pulled back to 4; a step down from 0
        // stays at 0.
        int nowIndex = Zalretec.Base.GetArrayIndex(gunValueList, _user.nowGunValue);
        bool isRandomPlus = CheckProbability(GameCenter.ROBOT._GunDate.GunRandomPorbability);

        int updataIndex = isRandomPlus ? nowIndex + 1 : nowIndex - 1;
        updataIndex = updataIndex < 0 ? 0 : updataIndex;
        updataIndex = updataIndex == gunValueList.Length ? updataIndex - 1 : updataIndex;
        SceneInfo info = GameCenter.NowSceneInfo;

        int tempGunValue = gunValueList[updataIndex];

        // The chosen value is then kept inside the current scene's minimum and maximum gun value.
        tempGunValue = Mathf.Max(info.minGunValue, tempGunValue);
        tempGunValue = Mathf.Min(info.maxGunValue, tempGunValue);
        _user.nowGunValue = tempGunValue;
    }

    void DoQuite()
    {
        _onQuit(_user.userId);
    }

    void DoRechange()
    {
        // Integer Random.Range returns 0 to 199. Index 5 comes from 199 only (1 in 200), 4 from
        // 191–198 (8), 3 from 171–190 (20), 2 from 141–170 (30), 1 from 91–140 (50) and 0 from
        // 0–90 (91).
        int getindex = Random.Range(0, 200);

        if (getindex > 198)
        {
            getindex = 5;
        }
        else if (getindex > 190)
        {
            getindex = 4;
        }
        else if (getindex > 170)
        {
            getindex = 3;
        }
        else if (getindex > 140)
        {
            getindex = 2;
        }
        else if (getindex > 90)
        {
            getindex = 1;
        }
        else
        {
            getindex = 0;
        }

        GameCenter.UserOnCoinChange(_user.userId, _user.coin + ListCoin[getindex]);
        RobotStatusChangeToShooting();
    }

    void ShootStatusUpdata()
    {
        if (RobotStatus == RobotStatusEnum.Shooting)
        {
            if (IsShoot)
            {
                // CheckCoinIsEnough also sets BulletValue, so it must run before the deduction
                // below.
                if (CheckCoinIsEnough())
                {
                    GameCenter.onRobotShoot(_user.userId, _user.nowGunValue);
                    GameCenter.UserOnCoinChange(_user.userId, _user.coin - BulletValue);
                }
                else
                {
                    // Out of coins: the next Update cancels the checks, and RobotDecision acts on
                    // the Decision chosen here.
                    RobotStatusToDecision();
                    if (CheckProbability(GameCenter.ROBOT._RechangeDate.RechangeProbability))
                    {
                        Decision = RobotDecisionEnum.Rechange;
                    }
                    else
                    {
                        Decision = RobotDecisionEnum.Quite;
                    }
                }
            }
            else
            {
                // IsShoot is false: the robot rests for a random time between RestDuration.x and
                // .y, then returns to Shooting.
                RobotStatus = RobotStatusEnum.Idle;
                Invoke("RobotStatusChangeToShooting", GetBetween(GameCenter.ROBOT._ShootDate.RestDuration.x, GameCenter.ROBOT._ShootDate.RestDuration.y));
            }
        }
    }
    void RobotStatusChangeToShooting()
    {
        RobotStatus = RobotStatusEnum.Shooting;
    }
    float GetBetween(float min, float max)
    {
        float value = Random.Range(min, max);
        return value;
    }

    float RandomFloat(int time)
    {
        // The integer overload excludes the maximum, so the result is a whole number from 1 to
        // time - 1.
        float value = Random.Range(1, time);
        return value;
    }

    bool CheckProbability(int probability)
    {
        // The roll is an integer from 0 to 98, so probability 30 is true for 30 of 99 values, and
        // 99 or more is always true.
        return Random.Range(0, 99) < probability ? true : false;
    }

    bool CheckCoinIsEnough()
    {
        bool flag = false;

        int rage = 1;
        if (_user.rage)
        {
            rage = 2;
        }

        // Example: battery ratio 2, scene ratio 1, gun value 100 and rage give 2 × 1 × 100 × 2 =
        // 400 coins per shot.
        BulletValue = _user.batteryInfo.gunRatio * GameCenter.NowSceneInfo.gunRatio * _user.nowGunValue * rage;

        flag = _user.coin >= BulletValue ? true : false;
        return flag;
    }
}

/*
 * Runs a scripted tutorial round of the fishing game. It creates a local player with fixed
 * starting data, spawns fish along paths and moves a guide state from Idle through NewGuide1 to
 * NewGuide7 as the player shoots, locks, upgrades and uses skills. Awake connects the fire
 * control, battery, skill manager, upgrade window and lock callback to this object, and Start
 * builds the player, seats them after one second and enters step 0. setType sets ngType and calls
 * checkNewGuideType, which shows that step's hint and sets canFire; msgHandle turns hit, lock,
 * rage and shoot events into the next step. Fish are stored in AllFishList under generated ids,
 * and the player's lock is kept in LockFishList and copied to nowLockFishIdList for the fish's own
 * lock check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Awake uses fireC, batteryC, skill, hitWindow and gameWindowControl directly, so these references
/// must be assigned before the scene starts.
/// </summary>
public class UINewGuide : MonoBehaviour
{
    public UIPlayTween buttonMenuArrow;
    public GameObject notifyBatteryUpgrade;
    public GameObject menuHolder;
    public GameObject btnArr;
    public GameObject[] menus;
    public UIButton buttonSelectBattery;
    public NGWindowControl gameWindowControl;
    public GameObject cardBackCollider;
    public NewGuideType ngType;
    public GameObject hitPoint;
    public UIButton hitC;
    public UISprite hitP;
    public HitWindowControl hitWindow;
    /// <summary>
    /// Counts shots fired in NewGuide3: shots 1 to 8 raise it to 8, and the ninth shot resets it
    /// and moves the guide to step 4.
    /// </summary>
    public int step2BulletNum = 0;
    /// <summary>
    /// Counts shots fired in NewGuide6: on the 30th shot it goes past 29, is reset to 0, and
    /// bFishCanDead is set.
    /// </summary>
    public int step4BulletNum = 0;
    /// <summary>
    /// Checked by onUserFire before every shot; checkNewGuideType sets it for each step and
    /// msgHandle clears it after the kill that ends a step.
    /// </summary>
    private bool canFire = false;
    private bool isPlayer;
    /// <summary>
    /// Set by startStep 0 and 1, and cleared when NewGuide1 starts or when the first fish is killed
    /// in Idle; this class only writes it.
    /// </summary>
    public bool sFishCanDead = false;
    public bool bFishCanDead = false;

    public GameDatabase GD;
    public GameSetting GS;

    public PathControl PATH;
    /// <summary>
    /// oneFishType, oneFishPath and oneFishCount feed every spawn from refreshFish, refreshFish1
    /// and toCreatFish; after the first kill in Idle, msgHandle switches them to one fish on
    /// another path.
    /// </summary>
    public string oneFishType = "F003";
    public string oneFishPath = "S103";
    public int oneFishCount = 3;
    /// <summary>
    /// One-shot request flag: Update clears it and spawns one batch with the current oneFish
    /// settings.
    /// </summary>
    public bool toCreatFish = false;

    public GameObject windowHolder;
    public NGWindowUpgrade windowUpgrade;
    //test用戶 
    public UserData user;

    /// <summary>
    /// With a single player this holds at most one entry, keyed by user.userId.
    /// </summary>
    public Dictionary<string, string> LockFishList = new Dictionary<string, string>();//我锁定鱼的列表key=id value=FishId

    public Dictionary<string, FishControl> AllFishList = new Dictionary<string, FishControl>();//所有鱼的列表

    public bool FishManagerRegisted = true;

    //炮台相关数据
    public NGBatteryControl[] batterys;
    public NGFireControl fireC;
    public NGBatteryControl batteryC;
    public NGSkillManager skill;
    public AnimationManager ani;

    /// <summary>
    /// Snapshot of LockFishList values that lockFish rebuilds after every change; onFishOnCheckLock
    /// searches this array instead of the dictionary.
    /// </summary>
    public string[] nowLockFishIdList = new string[] { };
    //player
    private bool pointerFollowFish = false;
    /// <summary>
    /// Always the last fish creatFish made; while pointerFollowFish is set, Update keeps
    /// followHitPoint on it.
    /// </summary>
    private GameObject followTarget= null;
    public GameObject followHitPoint;

    //提示
    public UILabel tipsLabel1;
    public UILabel tipsLabel2;
    public GameObject tipsHolder1;
    public GameObject tipsHolder2;

    //初始化状态
    public bool BatteryAllRegisted = false;

    public SceneInfo NowSceneInfo;
    /// <summary>
    /// Loaded from GD on the first gun value change and reused afterwards.
    /// </summary>
    int[] gunValueList = null;

    public FireStatus NowFireStatus;

    public bool SceneStartWithFormaiton;
    public float screenScaleX;
    public float screenScaleY;

    /// <summary>
    /// The database assets load first because RegistFireControl reads GS.BatteryFireRate and
    /// setUserInfo later reads GD.
    /// </summary>
    void Awake()
    {
        GD = Resources.Load("Database/GameDatabase") as GameDatabase;
        GS = Resources.Load("Database/GameSetting") as GameSetting;

        RegistFireControl(fireC);
        RegistBattery(batteryC);
        RegistUISkillManager(skill);
        RegistUIWindow();
        // onUserLockFish becomes the lock callback, so each automatic lock choice also updates
        // NowFireStatus.lockFishId.
        RegistFishManager(onUserLockFish);

        hitWindow.init(this);

        // Ratio of the real screen to the configured design size; for example a 1920 wide screen
        // with GS.ScreenWidth 1280 gives 1.5.
        screenScaleX = (float)Screen.width / GS.ScreenWidth;
        screenScaleY = (float)Screen.height / GS.ScreenHeight;

        // Bullet ids start at a random point in [0, GS.BulletIdMaxNumber) and then wrap in
        // GetBulletId.
        nowBulletId = UnityEngine.Random.Range(0, GS.BulletIdMaxNumber);
    }

    // Use this for initialization
    void Start()
    {

        // Replaces the dictionary, so any fish registered before Start are no longer tracked.
        AllFishList = new Dictionary<string, FishControl>();

        UIEventListener.Get(cardBackCollider).onClick = HideAllUserCard;

        UIEventListener.Get(buttonMenuArrow.gameObject).onClick = CheckMenuState;

        setUserInfo();
        // Invoke finds the method by name, so renaming playerInShip breaks the delayed seating.
        Invoke("playerInShip", 1f);

        // Step 0 sets Idle, shows the welcome hint and allows firing.
        setType(0);
    }

    /// <summary>
    /// Places the pointer and tip panels for guide steps 0 to 6; step 6 leaves for the lobby, and
    /// any other index does nothing.
    /// </summary>
    public void startStep(int index)
    {
        if (index == 0) {
            // Spawns a batch now and then every 8.5 seconds, until msgHandle cancels it on the
            // first kill in Idle.
            InvokeRepeating("refreshFish", 0f, 8.5f);
            sFishCanDead = true;
            tipsHolder1.SetActive(true);
            tipsLabel1.text = "点击屏幕向鱼儿开炮吧";
        } else if (index == 1) {
            sFishCanDead = true;
            tipsHolder1.SetActive(true);
        } else if (index == 2) {
            setHitPoint(2);
            hitWindow.pointHolder.transform.localPosition = new Vector3(880f, 150f, 0f);
            // Step 2 shows only the lock skill button, so lock is the only skill the player can
            // use here.
            skill.skillLock.gameObject.SetActive(true);
            skill.skillAuto.gameObject.SetActive(false);
            skill.skillRage.gameObject.SetActive(false);

            tipsHolder2.SetActive(true);
            tipsHolder2.transform.localPosition = new Vector3(-50f, 0f, 0f);
            tipsLabel2.text = "让你的炮台锁定大鱼";
        } else if (index == 3) {
            setHitPoint(1);
            hitWindow.pointHolder.transform.localPosition = new Vector3(-180f, -480f, 0f);
        } else if (index == 4) {
            setHitPoint(2);
            hitWindow.pointHolder.transform.localPosition = new Vector3(880f, -150f, 0f);

            tipsHolder2.SetActive(true);
            tipsHolder2.transform.localPosition = new Vector3(-50f, -300f, 0f);
            tipsLabel2.text = "让你的炮台威力大增";
        } else if (index == 5) {
            hitWindow.pointHolder.transform.localPosition = new Vector3(880f, 0f, 0f);

            tipsHolder2.transform.localPosition = new Vector3(-50f, -150f, 0f);
            tipsLabel2.text = "让你以高速连续发炮";
        } else if (index == 6) {
            GotoLobby();
        }
    }

    /// <summary>
    /// Maps steps 0 to 7 to NewGuideType values and applies each step's UI; any other value keeps
    /// ngType but still reruns checkNewGuideType.
    /// </summary>
    public void setType(int step)
    {
        if (step == 0) {
            ngType = NewGuideType.Idle;
            hitWindow.hitPointCanClose = true;
            menuHolder.gameObject.SetActive(false);
        } else if (step == 1) {
            ngType = NewGuideType.NewGuide1;
            hitWindow.pointHolder.SetActive(false);
            tipsHolder1.SetActive(false);
            sFishCanDead = false;

        } else if (step == 2) {
            ngType = NewGuideType.NewGuide2;
        } else if (step == 3) {
            ngType = NewGuideType.NewGuide3;
            hitWindow.pointHolder.SetActive(false);
            tipsHolder1.SetActive(true);
            tipsLabel1.text = "点击屏幕中的鱼锁定攻击";
            tipsHolder2.SetActive(false);
        } else if (step == 4) {
            ngType = NewGuideType.NewGuide4;
            // Stops the repeating spawn started when Idle ended, so no new fish arrive during the
            // upgrade step; NewGuide5 starts it again in checkNewGuideType.
            CancelInvoke("refreshFish1");
            followHitPoint.SetActive(false);
            menuHolder.gameObject.SetActive(true);
            tipsHolder1.SetActive(false);

        } else if (step == 5) {
            ngType = NewGuideType.NewGuide5;
            // checkNewGuideType then starts HitWindowControl, which sets this back to true after 3
            // seconds.
            hitWindow.hitWindowCanClose = false;
            gameWindowControl.holder.SetActive(false);
            menuHolder.gameObject.SetActive(false);

            hitWindow.pointHolder.SetActive(false);
            skill.skillLock.gameObject.SetActive(true);
            skill.skillAuto.gameObject.SetActive(false);
            skill.skillRage.gameObject.SetActive(true);

        } else if (step == 6) {
            ngType = NewGuideType.NewGuide6;
            skill.skillAuto.gameObject.SetActive(true);

            // Reuses startStep(5) to move the pointer and tip; neither is activated again here.
            startStep(5);

        } else if (step == 7) {
            ngType = NewGuideType.NewGuide7;
        }
        checkNewGuideType();
    }

    /// <summary>
    /// Builds the in-memory player; GD must already be loaded, because battery 0 and its weapon for
    /// gun value 1 are read from it.
    /// </summary>
    private void setUserInfo()
    {
        user = new UserData();
        user.userId = "10000";
        user.puid = "88888";
        user.gameid = "aaa";
        user.userNickname = "abcde";

        user.coin = 2000;
        user.diamond = 10;
        user.vipLevel = 0;
        user.totalCharge = 0;
        user.userAvatorId = 0;
        user.maxGunValue = 1;
        user.nowGunValue = 1;
        user.rage = false;
        user.LotteryFishHitCount = 0;
        user.LotteryFishHitLimit = 5;
        user.LotteryFishHitPrize = 0;
        user.batteryIndex = 0;
        user.level = 1;
        user.exp = 0;
        user.batteryInfo = GD.GetBatteryInfo(0);
        user.nowWeapon = GD.GetWeaponInfo(user.batteryInfo, 1);
    }

    /// <summary>
    /// Started by name from checkNewGuideType for every hint, so the hint window can be closed 3
    /// seconds after it opens.
    /// </summary>
    IEnumerator HitWindowControl()
    {
        yield return new WaitForSeconds(3.0f);
        hitWindow.hitWindowCanClose = true;
    }

    /// <summary>
    /// Started when the fish dies in NewGuide6; after 3 seconds it shows the final step.
    /// </summary>
    IEnumerator finishGuide()
    {
        yield return new WaitForSeconds(3.0f);
        setType(7);
    }

    /// <summary>
    /// Started on the first kill in Idle; after 3 seconds the guide jumps straight to step 2.
    /// </summary>
    IEnumerator lockGuide()
    {
        yield return new WaitForSeconds(3.0f);
        setType(2);
    }

    public void refreshFish()
    {
        creatFish(oneFishType, oneFishPath, oneFishCount);
    }

    /// <summary>
    /// Same body as refreshFish, but a separate name so CancelInvoke can stop each repeating spawn
    /// on its own.
    /// </summary>
    public void refreshFish1()
    {
        creatFish(oneFishType, oneFishPath, oneFishCount);
    }

    //处理新手引导消息
    public void msgHandle(NetMessageType type, params object[] list)
    {
        switch (type) {
            case NetMessageType.BulletHit:
                // For BulletHit, list[0] must hold the fish id; the other message types ignore
                // list.
                string fishId = list[0].ToString();

                // The fish dies and pays out on every hit, whatever the step; only the follow-up
                // actions depend on ngType.
                doFishDead(fishId);

                // The first kill in Idle stops the small-fish wave, switches spawning to one fish
                // every 30 seconds and schedules step 2, with firing off in the meantime.
                if (ngType == NewGuideType.Idle) {
                    sFishCanDead = false;
                    CancelInvoke("refreshFish");
                    tipsHolder1.SetActive(false);
                    followHitPoint.SetActive(false);
                    oneFishType = "F016";
                    oneFishPath = "L804";
                    oneFishCount = 1;
                    InvokeRepeating("refreshFish1", 0f, 30f);
                    StartCoroutine("lockGuide");
                    canFire = false;
                } else if (ngType == NewGuideType.NewGuide6) {
                    CancelInvoke("refreshFish1");
                    StartCoroutine("finishGuide");
                    canFire = false;
                }
                break;
            case NetMessageType.LockFish:
                if (ngType == NewGuideType.NewGuide2) {
                    setType(3);
                }
                break;
            case NetMessageType.RageFire:
                if (ngType == NewGuideType.NewGuide5) {
                    setType(6);
                }
                break;
            // Shoot is raised whenever the auto skill is toggled; in NewGuide6 it allows firing
            // again and hides the pointer and tip.
            case NetMessageType.Shoot:
                if (ngType == NewGuideType.NewGuide6) {
                    canFire = true;
                    hitWindow.pointHolder.SetActive(false);
                    tipsHolder2.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Unknown ids are ignored, so a repeated hit on a removed fish does nothing.
    /// </summary>
    void doFishDead(string fishId)
    {
        var fish = getFish(fishId);
        if (fish != null) {
            fish.OnDead();
            // The reward is fish value times the current gun value; for example value 5, gun 2 and
            // 100 coins give 110.
            changeUserCoin(fish.fishInfo.value * user.nowGunValue + user.coin);
            ani.ShowCoin(0, fish.transform.position, fish.fishInfo.value * user.nowGunValue, fish.fishType);
            if (fish.fishInfo.size == FishSizeType.Large) {
                ani.PlayFishDeadParticle(fish.transform.position, fish.fishType);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Lets any holder of this component request a spawn by setting toCreatFish.
        if (toCreatFish) {
            toCreatFish = false;
            creatFish(oneFishType, oneFishPath, oneFishCount);
        }
        if (pointerFollowFish && followTarget != null) {
            // The followed fish must have a BoxCollider; the pointer is placed at its bounds
            // center with z fixed at 10 and rotation reset.
            Vector3 center = followTarget.GetComponent<BoxCollider>().bounds.center;
            followHitPoint.transform.localPosition = new Vector3(center.x, center.y, 10);
            followHitPoint.transform.eulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// 创建鱼
    /// file://Database/FishPrefab 鱼的预设体容器
    /// file://Database/Resources/FishDatabase.asset 鱼的数据
    /// 鱼类型
    ///路径
    /// </summary>
    void creatFish(string fishType, string pathType, int count = 1)
    {
        // Creates count fish of one type; each is given a new id, set up with the removal,
        // off-screen, on-screen and lock-check callbacks, and added to AllFishList.
        for (int i = 0; i < count; i++) {

            var fishPrefab = GD.GetFishPrefab(fishType);
            GameObject fishObject = GameObject.Instantiate(fishPrefab);
            FishControl tFish = fishObject.GetComponent<FishControl>();

            //测试给鱼一个path 

            float mSpeedP = 0;
            // The loop index i is passed to the path lookup, so each fish in a batch can get its
            // own path entry; mSpeedP goes to OnInit with the fish's base speed.
            SWS.PathManager path = PATH.GetPath(pathType, out mSpeedP, i);

            // A GUID key keeps Dictionary.Add from throwing on a duplicate id.
            var tId = System.Guid.NewGuid().ToString();
            var fishInfo = GD.GetFishInfo(fishType);

            var fishSpeed = fishInfo.speed;

            tFish.OnInit(
                                tId,
                                path,
                                mSpeedP,
                                fishSpeed,
                                fishInfo,
                                0,
                                onFishRemove,
                                onFishOffScreen,
                                IsInScreen,
                                onFishOnCheckLock
                                );
            //存储到我的列表中
            AllFishList.Add(tId, tFish);


            followTarget = tFish.gameObject;

        }



    }

    /// <summary>
    /// The entry is dropped only after its GameObject is destroyed.
    /// </summary>
    void onFishRemove(string key)
    {
        if (AllFishList.ContainsKey(key)) {
            FishControl temp = AllFishList[key];
            if (temp.gameObject != null) {
                DestroyImmediate(temp.gameObject);
                AllFishList.Remove(key);
            }
        }
    }

    //当鱼 离开屏幕 取消与他相关的连线
    void onFishOffScreen(string fishId)
    {
        // Keys are collected first because removing from a Dictionary while enumerating it throws
        // InvalidOperationException.
        var killKeys = new List<string>();
        foreach (KeyValuePair<string, string> item in LockFishList) {
            var userId = item.Key;
            var curFId = item.Value;
            if (curFId == fishId) {
                killKeys.Add(userId);
            }
        }
        if (killKeys.Count > 0) {
            foreach (var item in killKeys) {
                LockFishList.Remove(item);
            }
        }
    }

    /// <summary>
    /// Lets each fish ask whether any lock points at it, using the snapshot array that lockFish
    /// keeps up to date.
    /// </summary>
    bool onFishOnCheckLock(string key)
    {
        return Zalretec.Base.GetArrayIndex(nowLockFishIdList, key) >= 0;
    }

    //自动引导测试
    IEnumerator Test()
    {
        yield return new WaitForSeconds(2.0f);
        // Shows hitPoint by growing it from a tenth of its size over 0.3 seconds with a back ease.
        iTween.ScaleFrom(hitPoint, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    IEnumerator HideMenu()
    {
        yield return new WaitForSeconds(2.0f);
        // Plays the arrow tween in reverse only if the menu is still at x 75 after 2 seconds.
        if (menuHolder.transform.localPosition == new Vector3(75f, 0f, 0f)) {
            buttonMenuArrow.Play(false);
        }
    }

    /// <summary>
    /// Unity's Vector3 == allows a tiny tolerance, so these position checks work on positions that
    /// are set rather than computed.
    /// </summary>
    public void CheckMenuState(GameObject go)
    {
        if (ngType == NewGuideType.NewGuide4) {
            if (menuHolder.transform.localPosition == new Vector3(-75f, 0f, 0f)) {
                hitWindow.pointHolder.transform.localPosition = new Vector3(-850f, 100f, 0f);
                btnArr.SetActive(false);
            }
        }

        if (menuHolder.transform.localPosition == new Vector3(-75f, 0f, 0f)) {
            // The staggered menu opening only starts from the -75 position.
            StartCoroutine("showMenu");
        }

    }

    public void CloseMenu()
    {
        if (menuHolder.transform.localPosition == new Vector3(-75f, 0f, 0f)) {
            for (int i = 0; i < menus.Length; i++) {
                // Scale is reset because ScaleFrom animates back to the current scale; if an
                // opening was cut short, the next one would otherwise end too small.
                menus[i].transform.localScale = Vector3.one;
                menus[i].gameObject.SetActive(false);
            }
        }
    }

    IEnumerator showMenu()
    {
        for (int i = 0; i < menus.Length; i++) {
            // Each item appears 0.1 seconds after the previous one.
            yield return new WaitForSeconds(0.1f);
            menus[i].gameObject.SetActive(true);
            iTween.ScaleFrom(menus[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        }
    }

    void playerInShip()
    {
        // The flag makes the join run only once, in seat 0.
        if (!isPlayer) {
            isPlayer = !isPlayer;
            batteryC.OnUserJoin(user, 0);
        }
    }

    void checkNewGuideType()
    {
        // Cleared first, so only the steps that set it again make the pointer follow a fish.
        pointerFollowFish = false;

        switch (ngType) {
            case NewGuideType.Idle:
                hitWindow.holder.SetActive(true);
                StartCoroutine("HitWindowControl");
                hitWindow.setText("欢迎来到新手场，现在点击或按住屏幕，向鱼儿开炮吧！");
                canFire = true;
                pointerFollowFish = true;
                break;
            case NewGuideType.NewGuide1:
                hitWindow.holder.SetActive(true);
                StartCoroutine("HitWindowControl");
                hitWindow.setText("哇，你收获了好多金币！你可以用收获的金币去捕获更多的鱼儿了！");
                canFire = true;
                pointerFollowFish = true;
                break;
            case NewGuideType.NewGuide2:
                hitWindow.holder.SetActive(true);
                StartCoroutine("HitWindowControl");
                hitWindow.setText("点击锁定道具，可以用来锁定大鱼喔！（再次点击可取消锁定）");
                canFire = false;
                break;
            case NewGuideType.NewGuide3:
                hitWindow.holder.SetActive(false);
                canFire = true;
                pointerFollowFish = true;
                break;
            case NewGuideType.NewGuide4:
                hitWindow.holder.SetActive(true);
                StartCoroutine("HitWindowControl");
                hitWindow.setText("大鱼不好捕获？试试升级炮台，可以赚取更多金币喔！");
                canFire = false;
                break;
            case NewGuideType.NewGuide5:
                hitWindow.holder.SetActive(true);
                StartCoroutine("HitWindowControl");
                hitWindow.setText("炮台升级完毕！试试用狂暴道具和自动道具快速捕获它吧！");
                canFire = false;
                // In NewGuide5, one target fish appears after 1 second and then every 30 seconds.
                InvokeRepeating("refreshFish1", 1f, 30f);
                break;
            case NewGuideType.NewGuide6:
                hitWindow.holder.SetActive(false);
                canFire = false;
                break;
            case NewGuideType.NewGuide7:
                hitWindow.holder.SetActive(true);
                StartCoroutine("HitWindowControl");
                hitWindow.setText("本次引导就到这里！让我给你加满2000金币，正式开始游戏吧！");
                break;
        }
    }

    void checkNotifySign()
    {
        // SetActive is only called when the sign's state differs from the stored flag.
        if (notifyBatteryUpgrade.activeSelf != GameCenter.NowUserNotifySign.notifyBatteryUpgrade) {
            notifyBatteryUpgrade.SetActive(GameCenter.NowUserNotifySign.notifyBatteryUpgrade);
        }
    }

    public void checkUpgradeTip()
    {
        // For example, a menu at x -75 puts the sign at the origin, and one at x 75 puts it at
        // (-75, 135).
        notifyBatteryUpgrade.transform.localPosition = menuHolder.transform.localPosition.x < 0 ? Vector3.zero : new Vector3(-75f, 135f, 0f);
    }

    public void GotoLobby()
    {
        GameCenter.UserOnFinishTutorialScene();
    }

    public void HideAllUserCard(GameObject go)
    {
        // After closing every card, the click is passed on to the fire control.
        foreach (var item in batterys) {
            item.HideUserCard();
        }
        cardBackCollider.SetActive(false);
        fireC.OnClick();
    }

    /// <summary>
    /// Maps the current step to its skill: lock in NewGuide2, rage in NewGuide5, auto in NewGuide6;
    /// UserOnUseSkill then raises the message that advances the guide.
    /// </summary>
    public void Onclick()
    {
        if (ngType == NewGuideType.NewGuide2) {
            UserOnUseSkill(SkillType.Lock, true);
        } else if (ngType == NewGuideType.NewGuide5) {
            UserOnUseSkill(SkillType.Rage, true);
        } else if (ngType == NewGuideType.NewGuide6) {
            UserOnUseSkill(SkillType.Auto, true);
        }
    }

    #region Battery

    /// <summary>
    /// The battery gets the gun value and lock-target callbacks together with this object.
    /// </summary>
    public void RegistBattery(NGBatteryControl battery)
    {
        battery.OnInit(
                              onUserChangeGunValue
                            , onBatteryCheckLockFish
                            , this
                            );

        if (battery != null) {
            BatteryAllRegisted = true;
        }
    }

    /// <summary>
    /// Moves to the next or previous entry in the configured gun value list. Example: list
    /// {1,2,3,5} with gun 2 and isPlus gives 3, which is accepted only if it is within both
    /// user.maxGunValue and NowSceneInfo.maxGunValue. At either end of the list, the -1 marker
    /// returns false.
    /// </summary>
    bool onUserChangeGunValue(bool isPlus, out int newGunValue)
    {
        // The out value is set at the start, so a rejected change still reports the current gun
        // value.
        newGunValue = user.nowGunValue;
        if (gunValueList == null) {
            gunValueList = GD.GetWeaponGunValueList();
        }
        int tIndex = Zalretec.Base.GetArrayIndex(gunValueList, user.nowGunValue);

        int minValue = tIndex > 0 ? gunValueList[tIndex - 1] : -1;
        int maxValue = tIndex < gunValueList.Length - 1 ? gunValueList[tIndex + 1] : -1;
        int tapValue = isPlus ? maxValue : minValue;

        bool result = false;
        if (tapValue == -1) {
            return result;
        }

        //按照当前的倍率 只会显示配置的几个倍率选项
        if (isPlus) {
            if (tapValue > user.maxGunValue) {
                return result;
            }
            if (tapValue > NowSceneInfo.maxGunValue) {
                return result;
            }
            result = true;
            newGunValue = tapValue;
            user.nowGunValue = tapValue;

        } else {
            if (tapValue < NowSceneInfo.minGunValue) {
                return result;
            }
            result = true;
            newGunValue = tapValue;
            user.nowGunValue = tapValue;
        }
        return result;
    }

    /// <summary>
    /// Gives the battery a target only while the lock skill is on; GetUserLockFish may choose and
    /// lock a new fish when none is held.
    /// </summary>
    bool onBatteryCheckLockFish(int registedIndex, out FishControl fish)
    {
        if (FishManagerRegisted == false && BatteryAllRegisted == false) {
            fish = null;
            return false;
        }

        var userId = user.userId;

        //锁定target发射
        if (NowFireStatus.isLockFish == false) {
            fish = null;
            return false;
        }

        fish = GetUserLockFish(userId);
        return fish == null ? false : true;
    }
    #endregion

    #region fishmanager

    //判断鱼在屏幕内
    public bool IsInScreen(Vector3 pos)
    {
        // Returns false once any coordinate is past its edge; positions exactly on an edge still
        // count as inside.
        if (pos.x > GS.screenEdge.maxRight || pos.x < GS.screenEdge.maxLeft || pos.y < GS.screenEdge.maxBack || pos.y > GS.screenEdge.maxForward) {
            return false;
        }
        return true;
    }

    //移除死亡鱼的回调
    NGFishManagerOnLockFishRemoved _newLockFish;

    /// <summary>
    /// The callback is called with the new fish id, or null, whenever GetUserLockFish picks a fresh
    /// target.
    /// </summary>
    public void RegistFishManager(NGFishManagerOnLockFishRemoved removelockfish)
    {
        _newLockFish = removelockfish;
        nowLockFishIdList = new string[] { };
    }

    public FishControl GetUserLockFish(string userId)
    {

        FishControl tFish = null;

        // A stored lock is returned as is; if that fish is gone from AllFishList, getFish gives
        // null and the entry stays.
        if (LockFishList.ContainsKey(userId)) {
            var fId = LockFishList[userId];
            tFish = getFish(fId);
        } else {
            tFish = getNextLockFish();

            //告诉炮台移除动画 再锁定新鱼
            _newLockFish(tFish != null ? tFish.id : null);
            lockFish(tFish != null ? tFish.id : null);
        }
        return tFish;
    }

    /// <summary>
    /// A valid target adds or replaces the player's entry; a null or unknown id removes it. The
    /// snapshot array is rebuilt either way.
    /// </summary>
    public FishControl lockFish(string fishId)
    {
        FishControl tTarget = fishId == null ? null : getFish(fishId);

        if (LockFishList.ContainsKey(user.userId)) {
            if (tTarget != null) {
                LockFishList[user.userId] = fishId;
            } else {
                LockFishList.Remove(user.userId);
            }
        } else if (tTarget != null) {
            LockFishList.Add(user.userId, fishId);
        }


        nowLockFishIdList = getLockFishList();

        return tTarget;
    }

    public string[] getLockFishList()
    {
        // Copies the locked fish ids in the dictionary's enumeration order.
        var fishIdList = new string[LockFishList.Count];

        var index = 0;
        foreach (var item in LockFishList.Values) {
            fishIdList[index] = item;
            index++;
        }

        return fishIdList;
    }

    public FishControl getFish(string key)
    {
        FishControl tFish = null;
        if (AllFishList.ContainsKey(key)) {
            tFish = AllFishList[key];
        }

        return tFish;
    }

    /// <summary>
    /// 查询 可以锁定 并且不是即将死亡的fish
    /// </summary>
    /// <returns></returns>
    public FishControl getNextLockFish()
    {
        FishControl tFish = null;
        int maxWeight = 0;


        foreach (KeyValuePair<string, FishControl> temp in AllFishList) {
            var fish = temp.Value;
            if (!fish.canLock || fish.isInScreen() == false || fish.isDeadFish) {
                continue;
            }

            //简单处理 直接查找 有过厉害的鱼优先的方式
            if (fish.lockWeight > maxWeight) {
                tFish = fish;
                maxWeight = fish.lockWeight;
            }
        }

        return tFish;
    }

    /// <summary>
    /// With no candidate nothing changes, so an existing lock stays in place.
    /// </summary>
    public void GetNextLockFish()
    {
        FishControl tFish = getNextLockFish();
        if (tFish != null) {
            lockFish(tFish.id);
            _newLockFish(tFish.id);
        }
    }

    /// <summary>
    /// Uses a square test of ±netSize on x and y and ignores z. Example: center (0,0) and netSize 1
    /// include a fish at (0.8,-1) but not one at (1.2,0). The hit fish comes first and is not added
    /// twice.
    /// </summary>
    public FishControl[] GetFishInNet(Vector3 centerPos, float netSize, FishControl hittedFish = null)
    {
        List<FishControl> result = new List<FishControl>();
        if (hittedFish != null) {
            result.Add(hittedFish);
        }

        foreach (KeyValuePair<string, FishControl> item in AllFishList) {
            var otherFish = item.Value;

            if (hittedFish != null && hittedFish.id == otherFish.id) {
                //不包括自身
                continue;
            }

            var targetPos = otherFish.transform.position;
            //计算是否在子弹的爆炸范围内
            if (targetPos.x >= centerPos.x - netSize && targetPos.x <= centerPos.x + netSize &&
                targetPos.y >= centerPos.y - netSize && targetPos.y <= centerPos.y + netSize) {
                result.Add(otherFish);
            }
        }
        return result.ToArray();
    }

    #endregion

    #region firecontrol


    /// <summary>
    /// 子弹发射相关
    /// </summary>
    /// <param name="fireControl"></param>

    public void RegistFireControl(NGFireControl fireControl)
    {
        fireControl.OnInit(onUserLockFish, onUserFire, onUserFireTorpedo, onUserRotate, this);


        // The status object is made only if none exists; the fields below are reset on every
        // registration.
        if (NowFireStatus == null) {
            NowFireStatus = new FireStatus();
        }
        NowFireStatus.rageDuration = 300f;
        NowFireStatus.autoDuration = 300f;
        NowFireStatus.lockDuration = -1;
        NowFireStatus.fireRate = GS.BatteryFireRate;
        NowFireStatus.isAutoFire = false;
        NowFireStatus.isLockFish = false;
        NowFireStatus.isRageFire = false;
        NowFireStatus.nextShoot = FireAmmoType.Bullet;
        NowUserBulletFireCount = 0;
    }

    //user fire 
    void onUserFire(Vector3 pos)
    {
        // Shots need canFire and fewer than 21 bullets in flight; RemoveBulletFromBulletList
        // lowers the count again.
        if (canFire) {
            if (NowUserBulletFireCount < 21) {
                //发射先判断是否可以发射
                var targetBulletId = GetBulletId();
                // May pick and lock a target when the lock skill is on and nothing is held.
                var target = GetUserLockFish(user.userId);//获取锁定的鱼
                int gunValue = user.nowGunValue;
                if (ngType == NewGuideType.NewGuide6) {
                    // In NewGuide6 only the coin charge doubles; batteryC.OnFire still gets the
                    // undoubled user.nowGunValue.
                    gunValue = gunValue * 2;
                }
                batteryC.OnFire(pos, user.nowGunValue, targetBulletId, target);

                // -= already lowers user.coin, and changeUserCoin stores that same value and
                // updates the battery; for example 2000 coins at gun 1 become 1999.
                changeUserCoin(user.coin -= gunValue);

                NowUserBulletFireCount++;

                if (ngType == NewGuideType.NewGuide3) {
                    if (step2BulletNum < 8) {
                        step2BulletNum++;
                    } else if (step2BulletNum == 8) {
                        step2BulletNum = 0;
                        setType(4);
                    }
                }

                if (ngType == NewGuideType.NewGuide6) {
                    step4BulletNum++;
                    if (step4BulletNum > 29) {
                        step4BulletNum = 0;
                        bFishCanDead = true;
                    }
                }
            }
        }
    }

    //user lock fish
    void onUserLockFish(string fishId)
    {
        // Null becomes "NULL", which is never a generated fish id, so lockFish removes the entry
        // and NowFireStatus.lockFishId is never null.
        fishId = fishId == null ? "NULL" : fishId;
        lockFish(fishId);
        NowFireStatus.lockFishId = fishId;
    }

    //user fire torpedo
    void onUserFireTorpedo(Vector3 pos)
    {
        Debug.Log("onUserFireTorpedo");
    }

    //save rotation


    public void onUserRotate(Vector3 pos)
    {
        batteryC.OnRotate(pos);
    }

    public bool IsUserUnderFireMaxCount()
    {
        // True while the bullets in flight are below the configured limit.
        return NowUserBulletFireCount < GS.UserMaxBulletCount;
    }

    /// <summary>
    /// 检查用户是否有足够的炮弹符合发射需求可以发射 
    /// </summary>
    /// <returns></returns>
    public bool IsUserBulletEnough()
    {
        bool result = false;
        // The required coins are gun value times rage, scene and battery ratios; for example gun 2
        // in rage with both other ratios at 1 needs 4 coins.
        int skillRatio = NowFireStatus.isRageFire ? 2 : 1;


        int sceneRatio = NowSceneInfo.gunRatio;
        int batteryRatio = user.batteryInfo.gunRatio;

        if (user.coin >= user.nowGunValue * skillRatio * sceneRatio * batteryRatio) {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Sets an absolute amount rather than adding a change, so callers pass the new total.
    /// </summary>
    public void changeUserCoin(int value)
    {
        user.coin = value;
        batteryC.OnCoinChange(value);
    }

    #endregion

    #region skill
    public SkillSettingInfo SkillLockSetting;
    public SkillSettingInfo SkillAutoSetting;
    public SkillSettingInfo SkillRageSetting;

    /// <summary>
    /// Loads each skill's settings from GS on first use and caches them; an unknown type returns
    /// null.
    /// </summary>
    public SkillSettingInfo GetSkillInfo(SkillType type)
    {
        SkillSettingInfo result = null;
        switch (type) {
            case SkillType.Lock:
                if (SkillLockSetting == null) {
                    SkillLockSetting = GS.GetSkillInfo(type);
                }
                result = SkillLockSetting;
                break;
            case SkillType.Auto:
                if (SkillAutoSetting == null) {
                    SkillAutoSetting = GS.GetSkillInfo(type);
                }
                result = SkillAutoSetting;
                break;
            case SkillType.Rage:
                if (SkillRageSetting == null) {
                    SkillRageSetting = GS.GetSkillInfo(type);
                }
                result = SkillRageSetting;
                break;
        }
        return result;
    }

    //子弹相关
    private int nowBulletId = 0;
    public int NowUserBulletFireCount = 0;

    /// <summary>
    /// Returns the current id and advances it, wrapping to 0 at the limit; with a limit of 1000, id
    /// 999 is followed by 0.
    /// </summary>
    public string GetBulletId()
    {
        int result = nowBulletId;
        nowBulletId++;
        if (nowBulletId >= GS.BulletIdMaxNumber) {
            nowBulletId = 0;
        }

        return result.ToString();
    }

    /// <summary>
    /// Turning the skill on tries to lock a fish at once; turning it off clears the lock through
    /// onUserLockFish(null). It always returns true.
    /// </summary>
    public bool UserOnUseSkillLock(bool skillLock)
    {
        user.lockFish = skillLock;
        NowFireStatus.isLockFish = skillLock;
        if (skillLock) { //根据 临时锁定fish 检查现在场上有没有鱼可以锁
            GetNextLockFish();
        } else {
            onUserLockFish(null);
        }

        skill.SetLock(skillLock ? SkillStatus.InUse : SkillStatus.Ready, true);
        return true;
    }

    public void UserOnUseSkillAuto(bool skillAuto)
    {

        NowFireStatus.isAutoFire = skillAuto;
        skill.SetAuto(skillAuto ? SkillStatus.InUse : SkillStatus.Ready, true);

        // When auto starts, the skill shows InUse and then OnCooldown right away, its count resets
        // to 0, and the fire control starts auto firing.
        if (skillAuto) {
            skill.SetAuto(SkillStatus.OnCooldown, true);
            //开启发射协程
            skill.skillAuto.OnSetCount(0);
            fireC.StartAutoFire();
        }
    }

    /// <summary>
    /// After applying the skill, raises the matching message so msgHandle can advance the guide;
    /// this happens for both start and cancel.
    /// </summary>
    public void UserOnUseSkill(SkillType type, bool isStart)
    {
        switch (type) {
            case SkillType.Lock:
                UserOnUseSkillLock(isStart);
                msgHandle(NetMessageType.LockFish);
                break;
            case SkillType.Auto:
                UserOnUseSkillAuto(isStart);
                msgHandle(NetMessageType.Shoot);
                break;
            case SkillType.Rage:
                UserOnRage(user.userId, isStart);
                msgHandle(NetMessageType.RageFire);
                break;
        }
    }

    public void UserOnRage(string userId, bool onRage)
    {
        //如果切换状态 触发回调
        if (onRage != user.rage) {
            batteryC.OnRageState(onRage);

            user.rage = onRage;
            NowFireStatus.isRageFire = onRage;


            skill.SetRage(onRage ? SkillStatus.InUse : SkillStatus.Ready, true);
            if (onRage) {
                skill.SetRage(SkillStatus.OnCooldown, true);
                //开启发射协程
                skill.skillRage.OnSetCount(0);
                fireC.StartRageFire();
            }
        }
    }

    public void RemoveBulletFromBulletList()
    {
        NowUserBulletFireCount--;

        // The count never goes below zero, even if more removals than shots are reported.
        if (NowUserBulletFireCount < 0) {
            NowUserBulletFireCount = 0;
        }
    }

    //公共操作方法
    #region System
    public void PutIntoPool(SystemPoolType type, Transform trans)
    {
        // Unknown pool types return null, and nothing is despawned.
        var poolName = getPoolName(type);
        if (poolName != null) {
            PathologicalGames.PoolManager.Pools[poolName].Despawn(trans);
        }
    }

    public Transform GetFromtoPool(SystemPoolType type, Transform trans)
    {
        var poolName = getPoolName(type);

        if (poolName != null) {
            // PoolManager.Pools is indexed by the pool name, so a pool with that name must exist.
            return PathologicalGames.PoolManager.Pools[poolName].Spawn(trans);
        }
        return null;
    }

    string getPoolName(SystemPoolType type)
    {
        string poolName = null;
        switch (type) {
            case SystemPoolType.FishPool:
                poolName = "FishPool";
                break;
            case SystemPoolType.BulletPool:
                poolName = "BulletPool";
                break;
            case SystemPoolType.ParticlePool:
                poolName = "ParticlePool";
                break;
            case SystemPoolType.AnimationPool:
                poolName = "AnimationPool";
                break;
            case SystemPoolType.UIPool:
                poolName = "UIPool";
                break;
        }

        return poolName;
    }
    #endregion
    #endregion

    #region windowcontrol

    /// <summary>
    /// skillManager 相关 整合了游戏逻辑的数据
    /// </summary>
    /// <param name="skillManager"></param>
    public void RegistUISkillManager(NGSkillManager skillManager)
    {
        skillManager.OnInit(
                onUserUseSkillTorpedo,
                onUserUseSkill,
                onUserCancelSkill
                , this
            );
    }

    private bool onUserUseSkillTorpedo(TorpedoType type)
    {
        //取消
        if (NowFireStatus.nextShoot == FireAmmoType.Torpedo) {
            NowFireStatus.nextShoot = FireAmmoType.Bullet;
            return true;
        } else if (user.GetOneTorpedoCount(type) > 0) {
            //鱼雷道具足够            
            NowFireStatus.nextShoot = FireAmmoType.Torpedo;
            NowFireStatus.torpedoType = type;
            return true;
        }
        return false;
    }

    private void onUserUseSkill(SkillType type)
    {
        UserOnUseSkill(type, true);
    }

    private void onUserCancelSkill(SkillType type)
    {
        UserOnUseSkill(type, false);
    }

    //外部窗口打开控制
    public void openWindow()
    {
        windowHolder.SetActive(true);
    }

    public void closeWindow()
    {
        windowHolder.SetActive(false);
    }

    //打开炮台升级界面
    public void openWindowUpgrade()
    {
        // In NewGuide4 the pointer moves to the first upgrade entry.
        if (ngType == NewGuideType.NewGuide4) {
            hitWindow.pointHolder.transform.localPosition = new Vector3(-560f, -240f, 0f);
        }
        openWindow();
        windowUpgrade.gameObject.SetActive(true);
        iTween.ScaleFrom(windowUpgrade.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        UpdateUpgradeItems();
    }

    public void UpdateUpgradeItems()
    {

        windowUpgrade.upgradeEffect.SetActive(false);

        int nextGunValueIndex = -1;
        // nextGunValueIndex is -1 when there is no further upgrade; itemsInfo needs at least as
        // many entries as windowUpgrade.items.
        var itemsInfo = GD.GetWeaponUpgradeInfoList(user.maxGunValue, out nextGunValueIndex);

        for (int i = 0; i < windowUpgrade.items.Length; i++) {
            // Example: with next index 2, items 0 and 1 get true for the last flag and item 2 is
            // marked as next; with -1, every item gets true.
            windowUpgrade.items[i].UpdateItem(itemsInfo[i], (i == nextGunValueIndex),
                                                                    (nextGunValueIndex == -1 || i < nextGunValueIndex)
                                                                    );
        }
    }

    public void RegistUIWindow()
    {
        gameWindowControl.OnInit(onUserUpgradeBattery, this);
    }

    public void onUserUpgradeBattery()
    {

        int gunVaule = GD.GetNextWeaponUpgradeGunValue(user.maxGunValue);
        UserOnBatteryUpgrade(gunVaule);
    }

    /// <summary>
    /// user.maxGunValue is raised first so the check in UserOnSetGunValue accepts the new value.
    /// </summary>
    public void UserOnBatteryUpgrade(int gunValue)
    {
        //重置持久化数据                
        user.maxGunValue = gunValue;
        gameWindowControl.OnRefresh(WindowType.UpgradeWindow);
        UserOnSetGunValue(gunValue);
        user.nowGunValue = gunValue;
        if (user.diamond > 0) {
            // Diamonds drop by gunValue - 1 only while some remain; for example 10 diamonds and an
            // upgrade to 3 leave 8.
            user.diamond -= gunValue - 1;
            batteryC.diamondLabel.text = user.diamond.ToString();
        }
    }

    public void UserOnSetGunValue(int gunValue)
    {
        if (gunValue <= user.maxGunValue && gunValue > 0) {
            batteryC.OnSetGunValue(gunValue);
        }
        // During NewGuide4, reaching gun 2 and then 3 moves the pointer along after 2 seconds
        // each.
        if (ngType == NewGuideType.NewGuide4) {
            if (gunValue == 2) {
                StartCoroutine("pointMove1");
            } else if (gunValue == 3) {
                StartCoroutine("pointMove2");
            }
        }
    }

    IEnumerator pointMove1()
    {
        yield return new WaitForSeconds(2.0f);
        hitWindow.pointHolder.transform.localPosition = new Vector3(-280f, -240f, 0f);
    }

    IEnumerator pointMove2()
    {
        yield return new WaitForSeconds(2.0f);
        hitWindow.pointHolder.transform.localPosition = new Vector3(0f, -240f, 0f);
    }

    /// <summary>
    /// Type 0 shows both markers, 1 only hitP and 2 only hitC; any other value leaves them as they
    /// are, though pointHolder is still shown.
    /// </summary>
    void setHitPoint(int type)
    {
        hitWindow.pointHolder.SetActive(true);
        switch (type) {
            case 0:
                hitC.gameObject.SetActive(true);
                hitP.gameObject.SetActive(true);
                break;
            case 1:
                hitC.gameObject.SetActive(false);
                hitP.gameObject.SetActive(true);
                break;
            case 2:
                hitC.gameObject.SetActive(true);
                hitP.gameObject.SetActive(false);
                break;
        }
    }

    #endregion

}

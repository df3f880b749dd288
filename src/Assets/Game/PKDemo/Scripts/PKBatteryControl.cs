/*
 * Drives one seat's cannon in the PK demo. It switches the seat between an empty waiting view and
 * an occupied view, and shows the occupant's coins, diamonds, level and chat. It also swaps the
 * cannon prefab when the battery or gun value changes, and fires pooled bullets. OnInit must run
 * first, because Update, OnUserJoin and firing all read the callbacks and the PKDemoControl it
 * stores. Each frame the lock-check callback may pick a fish, and the muzzle then tracks that
 * fish's collider center. Bullets receive the controller's pool, net and screen callbacks plus
 * bulletHitFish, through which only the main user's seat rolls a random kill and sends a BulletHit
 * message.
 */
using UnityEngine;
using System.Collections;


public class PKBatteryControl : MonoBehaviour
{
    /// <summary>
    /// Seats with registIndex above 1 are handled as the opposite side: the player panel parks
    /// upward and bullets are turned a further 180 degrees.
    /// </summary>
    public int registIndex;                 //炮台控制器注册时所用的id索引

    /// <summary>
    /// Index 0 marks the local main user; values above 1 take the opposite-side branches in
    /// caculateBatteryDirection.
    /// </summary>
    private int shipIndex;                  //用户所在船的索引

    /// <summary>
    /// Set only by OnInit. Update does nothing until it is true, because the lock-check callback is
    /// stored there.
    /// </summary>
    private bool isInited;                  //炮台是否初始化

    public Animator gunAnimator;            //炮台对象
    public UISprite shipBgr;                //船的底图对象
    public TweenAlpha gunFireTa;            //开火的动画

    public GameObject waitJoin;             
    public GameObject userHolder;
    public GameObject muzzle;
    public GameObject buttonHolder;         //炮台加减号所在的容器
    public UISprite vipTag;                 //军衔显示
    public UILabel coinLabel;               //金币显示
    public UILabel diamondLabel;            //钻石显示
    public UILabel nameLabel;               //昵称显示
    public UILabel gunValueLabel;           //炮台当前倍数
    public LockBarControl lockBarControl;   //锁定鱼条的控制器对象
    public GameObject rageEffect;           //炮台愤怒状态的显示
    public ParticleSystem changeGunEffect;  //换炮动画在此处实现
    public GameObject ratioHolder;          //炮倍数显示的容器
    public UILabel gunRatioLable;           //炮台显示的倍数

    public GameObject deskTag;              //显示抢座位提示

    public GameObject pvpHolder;                //PVP信息显示容器
    public UILabel pvpBulletLabel;              //pvp子弹数
    public UILabel pvpScoreLabel;               //pvp积分

    public GameObject chatHolder;          
    public UISprite chatBgr;                
    public UILabel chatLabel;               

    public UIBingo bingo;                       
    public UILevelControl levelControl;         
    public UILevelUpEffect levelEffect;         
    public UIUserCard userCard;                 

    private Transform bullet;                   //子弹对象
    private Transform bulletRage;               //蜂暴子弹对象
    /// <summary>
    /// Bound in degrees for the muzzle rotation; caculateBatteryDirection clamps every result into
    /// [-maxAngle, maxAngle].
    /// </summary>
    private float maxAngle = 90f;               //炮台左右摆动的最大值

    private BatteryInfo nowBatteryInfo;         //炮台当前使用的炮台信息，即当前炮台属于哪一种类型
    private WeaponInfo nowWeaponInfo;           //炮台当前使用的炮信息，即当前炮属于哪一种类型的武器

    /// <summary>
    /// Written every frame by Update through the lock-check out parameter, and also by OnLockFish.
    /// OnRotate leaves the muzzle alone while it is non-null.
    /// </summary>
    private FishControl lockFish;                //当前自动锁定的鱼
    private bool isLockFish;                    //当前是否锁定鱼
    private bool nowRageState = false;          //当前炮台是否处于暴怒状态

    /// <summary>
    /// True between OnUserJoin and OnUserLeft, so an empty seat never runs the lock tracking in
    /// Update.
    /// </summary>
    private bool gameReadyToPlay = false;       //是否已经准备好接受一切输入
    private event PKBatteryOnChangeGunValueDelegate _ChangeGunValue;    //改变炮倍数
    private event PKBatteryOnCheckLockFish _checkLockFish;              //炮台遍历所有鱼，检查是否有自动锁定目标

    private UserData userDate;                  //用户信息
    private bool isSelfMainUser = false;        //自己是否为主用户

    public LevelMaxDefineInfo MaxLevelDefine;   //等级上限信息

    private PKDemoControl uiNewGuide;              //处理所有游戏逻辑
    private void Awake()
    {
        // The cap values are filled in Awake so they exist before OnUserJoin passes MaxLevelDefine
        // to levelControl.OnInit.
        MaxLevelDefine = default(LevelMaxDefineInfo);
        MaxLevelDefine.bounsMaxExp = 70000000;
        MaxLevelDefine.maxLevel = 99;
    }

    // Use this for initialization
    void Start()
    {
        // Every seat starts in the waiting state, with the player panel parked away from its
        // resting position.
        OnUserLeft();
    }

    // Update is called once per frame
    void Update()
    {
        if (isInited && gameReadyToPlay)
        {
            // The callback decides the target. Its out value replaces lockFish on every frame,
            // including frames where no fish is found.
            isLockFish = _checkLockFish(registIndex, out lockFish);

            if (isLockFish)
            {
                // Aims at the center of the fish's BoxCollider bounds, projected through the main
                // camera into screen space so it can be compared with the muzzle's screen
                // position.
                Vector3 fpos = lockFish.gameObject.GetComponent<BoxCollider>().bounds.center;
                Vector2 p = Camera.main.WorldToScreenPoint(fpos);
                muzzle.transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(p));

                lockBarControl.setLockFish(lockFish);
            }
            else
            {
                lockBarControl.setLockFish(null);
            }
        }
    }

    /// <summary>
    /// 初始化炮台的回调和逻辑控制器
    /// </summary>
    /// <param name="changeGunValue">改变炮倍数的回调</param>
    /// <param name="checkLockFish">检查锁定目标的回调</param>
    /// <param name="ng">游戏逻辑控制器</param>
    public void OnInit(PKBatteryOnChangeGunValueDelegate changeGunValue, PKBatteryOnCheckLockFish checkLockFish, PKDemoControl ng)
    {
        isInited = true;
        _ChangeGunValue = changeGunValue;
        _checkLockFish = checkLockFish;
        uiNewGuide = ng;
    }

    /// <summary>
    /// 有新的用户加入时，设置相关信息
    /// </summary>
    /// <param name="user">加入者UserData</param>
    /// <param name="index">加入者所在的船index,服务器机器默认 1000</param>
    public void OnUserJoin(UserData user, int index)
    {
        // userDate has to be stored before OnSetBattery below, which reads userDate.nowGunValue to
        // pick the weapon.
        shipIndex = index;
        userDate = user;
        waitJoin.SetActive(false);
        userHolder.SetActive(true);

        // Slides the panel from the ±280 offset set in OnUserLeft back to its local origin over
        // half a second.
        TweenPosition.Begin(userHolder, 0.5f, Vector3.zero);

        nameLabel.text = user.userNickname;
        coinLabel.text = user.coin.ToString();
        diamondLabel.text = user.diamond.ToString();
        gunValueLabel.text = user.nowGunValue.ToString();
        OnSetBattery(user.batteryInfo);

        // Reads uiNewGuide, so OnInit must have run before a user can join.
        levelControl.OnInit(uiNewGuide.GD.levelUpgradeInfoes, user.level, user.exp, MaxLevelDefine);
        vipTag.spriteName = "VIP" + user.vipLevel.ToString();

        buttonHolder.SetActive(true);

        shipBgr.spriteName = "Usership1";

        deskTag.SetActive(true);
        // The seat hint stays visible for three seconds, until hideDeskTag hides it.
        StartCoroutine(hideDeskTag());

        // The ratio badge appears only when the scene's gun ratio exceeds 1; a ratio of 3 makes
        // the label read "x3".
        ratioHolder.SetActive(uiNewGuide.NowSceneInfo.gunRatio > 1);
        gunRatioLable.text = uiNewGuide.NowSceneInfo.gunRatio > 1 ? "x" + uiNewGuide.NowSceneInfo.gunRatio : string.Empty;

        // Clicking the ship base toggles the user card through ShowUserCard.
        UIEventListener.Get(shipBgr.gameObject).onClick = ShowUserCard;
        shipBgr.MakePixelPerfect();

        gameReadyToPlay = true;

        // This flag is assigned last, so the OnSetBattery call above still sees its previous value
        // when deciding whether to play the change-gun effect.
        isSelfMainUser = shipIndex == 0;
    }

    /// <summary>
    /// 有用户离开时，改变显示界面
    /// </summary>
    public void OnUserLeft()
    {
        waitJoin.SetActive(true);

        userHolder.SetActive(false);

        // Seats with registIndex above 1 park the panel at y = 280 and the others at y = -280;
        // OnUserJoin tweens it back to zero.
        userHolder.transform.localPosition = new Vector3(0, registIndex > 1 ? 280 : -280, 0);

        rageEffect.SetActive(false);
        bingo.closeBingo();

        if (deskTag != null)
        {
            StopCoroutine("hideDeskTag");
            deskTag.SetActive(false);
        }

        if (gunRatioLable != null)
        {
            ratioHolder.SetActive(false);
            gunRatioLable.text = string.Empty;
        }

        // Switches off the per-frame lock tracking in Update for the now empty seat.
        gameReadyToPlay = false;
    }

    /// <summary>
    /// 金币改变
    /// </summary>
    public void OnCoinChange(int coin)
    {
        coinLabel.text = coin.ToString();
    }

    /// <summary>
    /// 钻石改变
    /// </summary>
    public void OnDiamondChange(int diamond)
    {
        diamondLabel.text = diamond.ToString();
    }

    /// <summary>
    /// 军衔等级改变
    /// </summary>
    public void OnVipChange(int level)
    {
        vipTag.spriteName = "VIP" + level.ToString();
    }

    /// <summary>
    /// 锁定鱼
    /// </summary>
    /// <param name="fish"></param>
    public void OnLockFish(FishControl fish)
    {
        // A null fish is ignored, so this method never clears an existing lock.
        if (fish != null)
        {
            lockFish = fish;
            lockBarControl.setLockFish(fish);
        }
    }

    /// <summary>
    /// 切换状态
    /// </summary>
    /// <param name="onRage"></param>
    public void OnRageState(bool onRage)
    {
        // Only a real change of state touches the label color and the effect; repeated calls with
        // the same value do nothing. The stored flag also selects the rage bullet in createBullet.
        if (nowRageState != onRage)
        {
            if (onRage)
            {
                gunValueLabel.color = Color.red;
                rageEffect.SetActive(true);
            }
            else
            {
                gunValueLabel.color = Color.white;
                rageEffect.SetActive(false);
            }

            nowRageState = onRage;
        }
    }

    /// <summary>
    /// 设置倍数
    /// </summary>
    /// <param name="value"></param>
    public void OnSetGunValue(int value)
    {
        // The weapon is chosen from the stored user's nowGunValue; the value argument only sets
        // the displayed multiple.
        WeaponInfo info = uiNewGuide.GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(userDate.nowGunValue));
        ChangeBattery(info);
        gunValueLabel.text = value.ToString();
    }


    /// <summary>
    /// 炮开火
    /// </summary>
    /// <param name="pos">方向</param>
    /// <param name="gunValue">倍数</param>
    /// <param name="bulletId">子弹Id</param>
    /// <param name="_lockFish">锁定的目标</param>
    public void OnFire(Vector3 pos, int gunValue, string bulletId, FishControl _lockFish = null)
    {
        // The coroutine is started by name, so stopping it by the same name first restarts the
        // recoil animation on rapid fire instead of stacking runs.
        StopCoroutine("fireAnimation_0");
        StartCoroutine("fireAnimation_0");
       

        float battleryDir;

        // Without a lock target, the given screen position sets the angle. With a target, the
        // fish's collider center in screen space sets it, as in Update.
        if (_lockFish == null)
        {
            battleryDir = caculateBatteryDirection(pos);
        }
        else
        {
            Vector3 fpos = _lockFish.gameObject.GetComponent<BoxCollider>().bounds.center;
            Vector2 p = Camera.main.WorldToScreenPoint(fpos);
            battleryDir = caculateBatteryDirection(p);
        }

        muzzle.transform.localEulerAngles = new Vector3(0, 0, battleryDir);
        
        // The bullet is locked exactly when a target fish was passed, and it always leaves from
        // barrel index 0.
        createBullet(battleryDir, _lockFish != null, _lockFish, bulletId);

        // Runs after the bullet is created, so a prefab swap here does not affect the shot just
        // fired.
        OnSetGunValue(gunValue);       //炮的倍数有时会强制进行修改
    }

    /// <summary>
    /// 炮开火
    /// </summary>
    /// <param name="pos">方向</param>
    /// <param name="torpedoType">鱼雷类型,未实现</param>
    /// <param name="torpedoSign">鱼雷模型的特征码，具体参照TorpedoMsg的 info，通过info，我们可以映射模型路径</param>
    public void OnFireTorpedo(Vector3 pos, TorpedoType torpedoType, string torpedoSign)
    {
        
    }

    /// <summary>
    /// 火炮旋转
    /// </summary>
    /// <param name="pos"></param>
    public void OnRotate(Vector3 pos)
    {
        // A stored lock target takes precedence over pointer movement.
        if (lockFish == null)
            muzzle.transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(pos));
    }

    /// <summary>
    /// 聊天
    /// </summary>
    /// <param name="desc"></param>
    public void OnChat(string desc)
    {
        chatHolder.SetActive(true);

        chatLabel.text = desc;
        iTween.ScaleFrom(chatHolder, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

        // Stopping all coroutines cancels an earlier hideChat, so a new message gets its full six
        // seconds. It also stops any running fire, flash or seat-hint coroutines on this seat.
        StopAllCoroutines();

        StartCoroutine(hideChat());
    }
    IEnumerator hideChat()
    {
        yield return new WaitForSeconds(6f);
        chatHolder.SetActive(false);
    }

    /// <summary>
    /// 设置炮台
    /// </summary>
    /// <param name="battery"></param>
    public void OnSetBattery(BatteryInfo battery)
    {
        // Stores the battery, then picks the weapon for the user's current gun value, so userDate
        // must already be set.
        nowBatteryInfo = battery;
        WeaponInfo info = uiNewGuide.GD.GetWeaponInfo(battery.GetWeaponInfoId(userDate.nowGunValue));
        nowWeaponInfo = info;
        //根据Resouces中的设置设定炮台的预制件
        Transform batteryShipChild = gunAnimator.transform.parent;
        // The old cannon object is destroyed and the weapon prefab is instantiated under the same
        // parent, so gunAnimator must reference a live object before this call.
        Destroy(gunAnimator.gameObject);

        gunAnimator = Instantiate(info.prefab).GetComponent<Animator>();
        // The local transform is reset after parenting, so the prefab sits at the weapon's
        // startPos without inheriting rotation or scale.
        gunAnimator.transform.parent = batteryShipChild;
        gunAnimator.transform.localEulerAngles = Vector3.zero;
        gunAnimator.transform.localScale = Vector3.one;
        gunAnimator.transform.localPosition = info.startPos;

        //设置子弹对象
        bullet = info.bullet;
        bulletRage = info.rageBullet;

        // The pop-in from one-third scale and the particle burst play only for the main user, and
        // not while an earlier burst is still playing.
        if (isSelfMainUser && !changeGunEffect.isPlaying)
        {
            iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one / 3, "time", 0.15f, "easetype", iTween.EaseType.linear));
            changeGunEffect.Play();
        }
    }


    /// <summary>
    /// 根据炮台的倍数，设置炮台的类型
    /// </summary>
    /// <param name="info"></param>
    public void ChangeBattery(WeaponInfo info)
    {
        //只有倍数对应的额炮台跟炮台上的不同，则改变
        if (nowWeaponInfo != info)
        {
            // Rebuilds the cannon the same way OnSetBattery does, but only when the weapon for the
            // new multiple differs from the current one, and without the change effect.
            nowWeaponInfo = info;
            //根据Resouces中的设置设定炮台的预制件
            Transform batteryShipChild = gunAnimator.transform.parent;
            Destroy(gunAnimator.gameObject);

            gunAnimator = Instantiate(info.prefab).GetComponent<Animator>();
            gunAnimator.transform.parent = batteryShipChild;
            gunAnimator.transform.localEulerAngles = Vector3.zero;
            gunAnimator.transform.localScale = Vector3.one;
            gunAnimator.transform.localPosition = info.startPos;

            //设置子弹对象
            bullet = info.bullet;
            bulletRage = info.rageBullet;
        }
    }

    /// <summary>
    /// 更新pvp
    /// </summary>
    public void UpdatePvpSelfInfo(int pvpBullet, int pvpScore)
    {
        if (!pvpHolder.activeSelf)
        {
            pvpHolder.SetActive(true);
        }

        // Negative bullet counts are shown as "0". The holder is switched on by the first update.
        pvpBulletLabel.text = pvpBullet >= 0 ? pvpBullet.ToString() : "0";
        pvpScoreLabel.text = pvpScore.ToString();
    }

    /// <summary>
    /// 修改子弹倍数
    /// </summary>
    /// <param name="isPlus">true 为增加，false为减少</param>
    void changeGunValue(bool isPlus)
    {
        // temp starts at the current value, so with no callback registered the current weapon is
        // simply reapplied. With a callback, its out value replaces temp, and a false return
        // leaves everything unchanged.
        int temp = uiNewGuide.user.nowGunValue;
        if (_ChangeGunValue == null || (_ChangeGunValue != null && _ChangeGunValue(isPlus, out temp)))
        {
            WeaponInfo info = uiNewGuide.GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(temp));
            ChangeBattery(info);
            gunValueLabel.text = temp.ToString();

            if (isSelfMainUser && !changeGunEffect.isPlaying)
            {
                iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one / 2, "time", 0.15f, "easetype", iTween.EaseType.linear));
                changeGunEffect.Play();
            }
        }
    }

    /// <summary>
    /// 炮台开火倍数增大
    /// </summary>
    public void AddGunValue()
    {
    }

    /// <summary>
    /// 炮台开火倍数减小
    /// </summary>
    public void MinusGunValue()
    {
        changeGunValue(false);
    }

    /// <summary>
    /// 创建子弹
    /// </summary>
    /// <param name="angel">发射的角度</param>
    /// <param name="isLock">是否锁定目标</param>
    /// <param name="_lockFish">锁定的目标</param>
    /// <param name="bulletId">子弹Id</param>
    /// <param name="bulletIndex">发射子弹的序号，双管或者3管</param>
    void createBullet(float angel, bool isLock, FishControl _lockFish, string bulletId, int bulletIndex = 0)
    {
        // While nowRageState is true the pool supplies the rage bullet prefab; otherwise it
        // supplies the normal one.
        Transform newBullet = uiNewGuide.GetFromtoPool(SystemPoolType.BulletPool, nowRageState ? bulletRage : bullet);

        Quaternion q = new Quaternion();
        Vector3 direction = Vector3.up;

        newBullet.localEulerAngles = new Vector3(0, 0, angel);

        // Opposite-side seats fire downward: the base vector is flipped and the sprite is turned a
        // further 180 degrees. At an angle of 30, such a bullet gets a local z rotation of 210.
        if (registIndex > 1)
        {
            direction = -direction;
            newBullet.localEulerAngles = new Vector3(0, 0, angel + 180);
        }

        q.eulerAngles = new Vector3(0f, 0f, angel);
        // Rotating the base vector by the same z angle makes the bullet travel along the muzzle;
        // an angle of 0 keeps it straight up, or straight down when flipped.
        direction = q * direction;

        newBullet.position = caculateBulletStartPos(bulletIndex);

        WeaponInfo info = uiNewGuide.GD.GetWeaponInfo();

        // The bullet receives the controller's net, screen-check and pool methods, plus
        // bulletHitFish as its hit callback.
        newBullet.GetComponent<BulletControl>().init(direction.normalized, info.speed, isLock, _lockFish, bulletId,
            info.netSize, nowBatteryInfo.index, uiNewGuide.GetFishInNet, bulletHitFish, uiNewGuide.IsInScreen, uiNewGuide.GetFromtoPool, uiNewGuide.PutIntoPool);
    }

    /// <summary>
    /// 子弹攻击到鱼
    /// </summary>
    /// <param name="fishId"></param>
    /// <param name="bulletId"></param>
    void bulletHitFish(string fishId, string bulletId)
    {
        // Only the main user's seat settles hits; bullets from other seats trigger no roll and no
        // message.
        if (isSelfMainUser)
        {
            uiNewGuide.RemoveBulletFromBulletList();
            // A null fishId still removes a bullet from the list but skips the kill roll.
            if (fishId != null && isFishDead(fishId))
            {
                uiNewGuide.msgHandle(NetMessageType.BulletHit, fishId);
            }
        }
    }

    bool isFishDead(string fishId)
    {
        FishControl fish = uiNewGuide.getFish(fishId);
        string id = fish.fishInfo.id;
        // Random.Range with ints excludes the upper bound. Fish "F005" therefore gets a rate from
        // 50 to 119, and every other fish a rate from 2 to 9.
        int dead_rate = 0;
        if (id == "F005")
        {
            dead_rate = Random.Range(50, 120);
        }
        else
        {
            dead_rate = Random.Range(2, 10);
        }
        // The drawn rate is also written to the controller's fishDeadRate.
        uiNewGuide.fishDeadRate = dead_rate;
        
        // The fish dies when a draw in [0, rate) comes up 0; for example, a rate of 4 gives a
        // one-in-four chance.
        bool isDead = (Random.Range(0, dead_rate) == 0) ? true : false;
        return isDead;
    }
    /// <summary>
    /// 计算子弹开始发射时，动画算出的位置
    /// </summary>
    /// <param name="bulletIndex">发射的是哪一个</param>
    /// <returns></returns>
    Vector3 caculateBulletStartPos(int bulletIndex)
    {
        Vector3 startPos;

        // Barrel 0 sits on the muzzle axis at firePos. Barrel 1 is 80 units left and 20 lower, and
        // any other index is 80 units right and 20 lower, all in muzzle-local space.
        if (bulletIndex == 0)
        {
            startPos = muzzle.transform.TransformPoint(new Vector3(0, nowWeaponInfo.firePos, 0));

        }
        else if (bulletIndex == 1)
        {
            startPos = muzzle.transform.TransformPoint(new Vector3(-80, nowWeaponInfo.firePos - 20, 0));
        }
        else
        {
            startPos = muzzle.transform.TransformPoint(new Vector3(80, nowWeaponInfo.firePos - 20, 0));
        }

        // The point is projected with the UI camera, then unprojected with the main camera at a
        // depth of 20 units. This places the bullet in the main camera's world, where the fish
        // colliders are measured.
        Vector3 t = UICamera.mainCamera.WorldToScreenPoint(startPos);

        //根据Panel的透视关系，计算出参数2点屏幕坐标在世界中对应的坐标的坐标设置
        Vector3 fixedWorldPos = Camera.main.ScreenToWorldPoint(t + Vector3.forward * 20f);

        return fixedWorldPos;
    }

    /// <summary>
    /// 炮台发射角度转化为屏幕坐标
    /// </summary>
    /// <param name="touchPos"></param>
    /// <returns></returns>
    float caculateBatteryDirection(Vector3 touchPos)
    {
        // Both points are compared in screen space: the muzzle is projected through the UI camera,
        // and the target arrives already as a screen position.
        Vector3 t = UICamera.mainCamera.WorldToScreenPoint(muzzle.transform.position);
        
        // Horizontal offset over vertical offset, so Atan gives the angle from vertical. A target
        // level with the muzzle divides by zero and yields ±infinity, which Atan turns into ±90
        // degrees.
        float b = (touchPos.x - t.x) / (touchPos.y - t.y);
        //角度算出来为 -90 ~ 90之间
        float i = Mathf.Atan(b);
        //deg 为游戏场景里的 角度
        float deg = i * 180f / 3.1415926f;
        // Negated because a positive z rotation turns counterclockwise. Example: with the muzzle
        // at (500,100) and a touch at (600,200), b is 1, giving 45 degrees, then -45, which tilts
        // the barrel right.
        deg = -deg;
		//重修设置参数
        if (GameCenter.ShipNowUserIndex <= 1)
        {
            //1、2船
            if (shipIndex <= 1)
            {
                // For near-side ships, a target below the muzzle shifts the angle by 180 degrees.
                // A touch at (600,0) from (500,100) gives 45, then 45 - 180 = -135, which is later
                // clamped to -90.
                if (touchPos.y < t.y)
                {
                    if (touchPos.x < t.x)
                    {
                        deg += 180f;
                    }
                    else
                    {
                        deg -= 180f;
                    }
                }
            }
            else if (shipIndex > 1)
            {
                // Far-side ships shift only when the target is above the muzzle, because their
                // barrels point the other way.
                if (touchPos.y > t.y)
                {
                    if (touchPos.x < t.x)
                    {
                        deg -= 180f;
                    }
                    else
                    {
                        deg += 180f;
                    }
                }
            }
        }
        else
        {
            //3 , 4船
            if (shipIndex > 1)
            {
                // When GameCenter.ShipNowUserIndex is above 1, the above/below tests for the two
                // ship groups are swapped.
                if (touchPos.y < t.y)
                {
                    if (touchPos.x < t.x)
                    {
                        deg += 180f;
                    }
                    else
                    {
                        deg -= 180f;
                    }
                }
            }
            else if (shipIndex <= 1)
            {
                if (touchPos.y > t.y)
                {
                    if (touchPos.x < t.x)
                    {
                        deg -= 180f;
                    }
                    else
                    {
                        deg += 180f;
                    }
                }
            }
        }

        // Final clamp: anything past ±maxAngle, such as -135, is pinned to the limit.
        if (deg >= maxAngle)
        {
            deg = maxAngle;
        }
        else if (deg <= -maxAngle)
        {
            deg = -maxAngle;
        }
        return deg;
    }

    #region 开火动画
    void resetFireAnimationToBegin(int index)
    {
        if (gunFireTa != null)
        {
            // Resets the flash to transparent and fades it to opaque in 0.1 s; gunFireAnimation
            // fades it back out after another 0.1 s.
            gunFireTa.value = 0f;
            TweenAlpha.Begin(gunFireTa.gameObject, 0.1f, 1f, 0f);
            StartCoroutine(gunFireAnimation(gunFireTa));
        }
        if (gunAnimator != null)
        {
            gunAnimator.Play("Base Layer.fapao", 0, 0);
            // Update(0) applies the restarted fapao state at once, so the normalizedTime check in
            // fireAnimation_0 reads the new clip rather than the previous state.
            gunAnimator.Update(0);
        }
    }

    IEnumerator gunFireAnimation(TweenAlpha ta)
    {
        yield return new WaitForSeconds(0.1f);
        TweenAlpha.Begin(ta.gameObject, 0.1f, 0f, 0f);
    }

    IEnumerator fireAnimation_0()
    {
        int index = 0;
        resetFireAnimationToBegin(index);
        // Waits until the fire clip has played through once, then returns the cannon to the wait
        // state.
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        gunAnimator.Play("Base Layer.wait");
    }

    IEnumerator fireAnimation_1()
    {
        int index = 1;
        resetFireAnimationToBegin(index);
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        gunAnimator.Play("Base Layer.wait");
    }

    IEnumerator fireAnimation_2()
    {
        int index = 2;
        resetFireAnimationToBegin(index);
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        gunAnimator.Play("Base Layer.wait");
    }

    IEnumerator fireAnimation_3()
    {
        int index = 3;
        resetFireAnimationToBegin(index);
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        gunAnimator.Play("Base Layer.wait");
    }


    #endregion

    #region 通用效果

    /// <summary>
    /// 隐藏下方提示，抢座位很重要
    /// </summary>
    /// <returns></returns>
    IEnumerator hideDeskTag()
    {
        yield return new WaitForSeconds(3f);
        deskTag.SetActive(false);
    }

    /// <summary>
    /// 鱼被打死，引起连锁反应后，子弹损失金币的结算
    /// </summary>
    /// <param name="coin"></param>
    /// <param name="torpedoId"></param>
    public void ShowBingo(int coin, string torpedoId = null)
    {
        // The false flag marks a normal settlement; ShowTorpedoBingo passes true for torpedo
        // results.
        bingo.showBingo(coin, torpedoId, false);
    }

    /// <summary>
    /// 显示鱼雷的结算
    /// </summary>
    /// <param name="coin"></param>
    public void ShowTorpedoBingo(int coin)
    {
        bingo.showBingo(coin, null, true);
    }

    #endregion

    #region 用户等级信息
    public void OnUserLevelUp(int level, long exp, IdWithCount[] iwc)
    {
        levelControl.OnLevelUp(level, exp);
        // The card is refreshed from the stored userDate, and the level-up effect plays only on
        // the main user's seat.
        userCard.SetUserInfo(userDate);
        if (isSelfMainUser)
        {
            levelEffect.ShowEffect(level, iwc);
        }
    }

    public void OnUserLevelProgress(long newExp)
    {
        levelControl.OnProgress(newExp);
    }
    #endregion

    #region User Card
    public void ShowUserCard(GameObject go)
    {
        // Toggles the card: if the holder is hidden, it is refreshed from the current userDate and
        // shown; otherwise it is hidden.
        if (!userCard.holder.activeSelf)
        {
            userCard.SetUserInfo(userDate);
            userCard.ShowCard();
        }
        else
        {
            HideUserCard();
        }
    }

    public void HideUserCard()
    {
        userCard.HideCard();
    }

    public void OnUserGetHelpCoin()
    {
        GameCenter.onUserGetHelpCoin();
    }

    #endregion
}

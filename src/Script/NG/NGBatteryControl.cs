/*
 * Runs one player's cannon seat: it shows the player's name, coins, diamonds, level and gun value,
 * aims the muzzle and fires pooled bullets. When the gun value maps to a different weapon, it
 * destroys the gun model and builds a new one. OnInit supplies the callbacks and the UINewGuide
 * that nearly every later method reads, so it must run first. OnUserJoin fills the seat and
 * enables per-frame aiming, and OnUserLeft (also run from Start) empties it again. OnFire aims,
 * spawns a bullet whose hits come back through bulletHitFish, and then syncs the gun value. The
 * weapon, bullet prefabs and rage flag are shared state that these methods update.
 */
using UnityEngine;
using System.Collections;

public class NGBatteryControl : MonoBehaviour {
    /// <summary>
    /// Seat slot. Values above 1 are treated as top seats: the user panel is parked at y +280
    /// instead of -280, and bullets are flipped 180 degrees in createBullet.
    /// </summary>
    public int registIndex;
    /// <summary>
    /// Set by OnUserJoin. Index 0 marks the main user, and caculateBatteryDirection splits seats
    /// into 0-1 and above 1.
    /// </summary>
    private int shipIndex;
    /// <summary>
    /// Clamp, in degrees either side of straight ahead, applied to every muzzle angle
    /// caculateBatteryDirection returns.
    /// </summary>
    float maxAngle = 90.0f;

    /// <summary>
    /// Set only by OnInit. Update checks it because _checkLockFish is invoked there without a null
    /// check.
    /// </summary>
    private bool isInited = false;

    //Prefabs
    public Animator gunAnimator;

    //UI Object
    public UISprite shipBgr;
    /// <summary>
    /// Muzzle-flash alpha tween, pulsed on each shot by resetFireAnimationToBegin.
    /// </summary>
    public TweenAlpha gunFireTa;
    public GameObject waitJoin, userHolder, muzzle, buttonHolder;
    public UISprite vipTag;
    public UILabel coinLabel, diamondLabel;
    public UILabel nameLabel;
    public UILabel gunValueLabel;
    public LockBarControl lockBarControl;
    public GameObject rageEffect;
    public ParticleSystem changeGunEffect;
    public GameObject ratioHolder;
    public UILabel gunRatioLable;
    public GameObject deskTag;

    //pvp ui object
    public GameObject pvpHolder;
    public UILabel pvpBulletLabel;
    public UILabel pvpScoreLabel;
    //Chat
    public GameObject chatHolder;
    public UISprite chatBgr;
    public UILabel chatLabel;
    public UIBingo bingo;
    public UILevelControl levelControl;
    public UILevelUpEffect levelEffect;
    public UIUserCard userCard;

    //Instance object
    Transform bullet, bulletRage;
    /// <summary>
    /// Set by OnSetBattery. OnSetGunValue, changeGunValue and createBullet dereference it, so a
    /// battery must be set before firing or changing gun value.
    /// </summary>
    BatteryInfo nowBatteryInfo;
    WeaponInfo nowWeaponInfo;
    FishControl lockFish;
    /// <summary>
    /// nowRageState chooses the rage bullet prefab. gameReadyToPlay gates Update's aiming and is
    /// toggled by join and leave.
    /// </summary>
    bool isLockFish, nowRageState, gameReadyToPlay;
    /// <summary>
    /// Assigned in OnUserJoin before OnSetBattery, which reads its nowGunValue.
    /// </summary>
    UserData userDate;
    bool isSelfMainUser;

    public LevelMaxDefineInfo MaxLevelDefine;

    UINewGuide uiNewGuide;

    event NGBatteryOnChangeGunValueDelegate _ChangeGunValue;
    event NGBatteryOnCheckLockFish _checkLockFish;
    void Awake() {
        // Fixed limits handed to levelControl.OnInit on every join.
        MaxLevelDefine = new LevelMaxDefineInfo();
        MaxLevelDefine.bounsMaxExp = 70000000;
        MaxLevelDefine.maxLevel = 99;
    }

    /// <summary>
    /// Every seat starts empty, showing the wait-to-join object.
    /// </summary>
    void Start() { OnUserLeft(); }

    void Update() {
        if (isInited && gameReadyToPlay) {
            // The callback both reports whether this seat has a lock and writes the locked fish
            // into lockFish, every frame.
            isLockFish = _checkLockFish(registIndex, out lockFish);
            if (isLockFish) {
                // The fish's collider centre is converted to screen space to match the coordinates
                // caculateBatteryDirection expects.
                var _temp = lockFish.gameObject.GetComponent<BoxCollider>().bounds.center;
                var _targetPos = Camera.main.WorldToScreenPoint(_temp);
                muzzle.transform.localEulerAngles = new Vector3(0.0f, 0.0f, caculateBatteryDirection(_targetPos));
                lockBarControl.setLockFish(lockFish);
            } else {
                lockBarControl.setLockFish(null);
            }
        }
    }

    public void OnInit(NGBatteryOnChangeGunValueDelegate changeGunValue, NGBatteryOnCheckLockFish checkLockFish, UINewGuide ng) {
        isInited = true;
        _ChangeGunValue = changeGunValue;
        _checkLockFish = checkLockFish;
        uiNewGuide = ng;
    }

    public void OnUserJoin(UserData user, int index) {
        shipIndex = index;
        userDate = user;
        waitJoin.SetActive(false);
        userHolder.SetActive(true);
        TweenPosition.Begin(userHolder, 0.5f, Vector3.zero);

        nameLabel.text = user.userNickname;
        coinLabel.text = user.coin.ToString();
        diamondLabel.text = user.diamond.ToString();
        gunValueLabel.text = user.nowGunValue.ToString();
        OnSetBattery(user.batteryInfo);
        // Dereferences uiNewGuide, so OnInit must have run before a user joins.
        levelControl.OnInit(uiNewGuide.GD.levelUpgradeInfoes, user.level, user.exp, MaxLevelDefine);
        vipTag.spriteName = "VIP" + user.vipLevel.ToString();

        buttonHolder.SetActive(true);
        shipBgr.spriteName = "Usership1";
        deskTag.SetActive(true);
        StartCoroutine(hideDeskTag());
        // The ratio badge appears only for ratios above 1. For example, a ratio of 3 shows "x3",
        // and a ratio of 1 hides it with an empty label.
        ratioHolder.SetActive(uiNewGuide.NowSceneInfo.gunRatio > 1);
        gunRatioLable.text = uiNewGuide.NowSceneInfo.gunRatio > 1 ? "x" + uiNewGuide.NowSceneInfo.gunRatio : string.Empty;

        UIEventListener.Get(shipBgr.gameObject).onClick = ShowUserCard;
        shipBgr.MakePixelPerfect();
        // From here on, Update aims at the locked fish each frame.
        gameReadyToPlay = true;

        // This is assigned after OnSetBattery has run above, so the gun-change effect during a
        // join uses the value from the seat's previous join (false on the first).
        isSelfMainUser = shipIndex == 0;
    }

    public void OnUserLeft() {
        waitJoin.SetActive(true);
        userHolder.SetActive(false);

        // The panel is parked off-screen at this offset, and OnUserJoin tweens it back to zero.
        userHolder.transform.localPosition = new Vector3(0.0f, registIndex > 1 ? 280 : -280, 0.0f);
        rageEffect.SetActive(false);
        bingo.closeBingo();
        if (deskTag != null) {
            StopCoroutine("hideDeskTag");
            deskTag.SetActive(false);
        }

        if (gunRatioLable != null) {
            ratioHolder.SetActive(false);
            gunRatioLable.text = string.Empty;
        }

        gameReadyToPlay = false;
    }

    public void OnCoinChange(int coin) { coinLabel.text = coin.ToString(); }

    public void OnDiamondChange(int diamond) { diamondLabel.text = diamond.ToString(); }

    public void OnVipChange(int level) { vipTag.spriteName = "VIP" + level.ToString(); }

    /// <summary>
    /// A null fish is ignored, so no lock is cleared here. Update clears it through the lock-check
    /// callback.
    /// </summary>
    public void OnLockFish(FishControl fish) {
        if (fish != null) {
            lockFish = fish;
            lockBarControl.setLockFish(fish);
        }
    }

    public void OnRageState(bool onRage) {
        // Acts only on a change of state, so repeated calls with the same value do nothing.
        if (nowRageState != onRage) {
            if (onRage) {
                gunValueLabel.color = Color.red;
                rageEffect.SetActive(true);
            } else {
                gunValueLabel.color = Color.white;
                rageEffect.SetActive(false);
            }

            nowRageState = onRage;
        }
    }

    public void OnSetGunValue(int value) {
        // The gun value is mapped to a weapon id through the current battery. ChangeBattery
        // rebuilds the model only if that weapon differs.
        var _weaponInfo = uiNewGuide.GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(value));
        ChangeBattery(_weaponInfo);
        gunValueLabel.text = value.ToString();
    }

    public void OnFire(Vector3 pos, int gunValue, string bulletId, FishControl _lockFish = null) {
        // Stopping by name before restarting keeps at most one fire-animation coroutine running.
        StopCoroutine("fireAnimation_0");

        StartCoroutine("fireAnimation_0");

        float _temp;
        // A locked fish overrides the touch position as the aim target.
        if (_lockFish == null) {
            _temp = caculateBatteryDirection(pos);
        } else {
            var _lock = _lockFish.gameObject.GetComponent<BoxCollider>().bounds.center;
            var _targetPos = Camera.main.WorldToScreenPoint(_lock);
            _temp = caculateBatteryDirection(_targetPos);
        }

        muzzle.transform.localEulerAngles = new Vector3(0.0f, 0.0f, _temp);
        // The bullet is created before OnSetGunValue, so it uses the prefabs and firePos of the
        // weapon held before this shot's gun value is applied. The sound below uses the updated
        // weapon.
        createBullet(_temp, _lockFish != null, _lockFish, bulletId);
        OnSetGunValue(gunValue);
        SoundManager.getInstance().PlayFireSound(nowWeaponInfo.fireSound);
    }

    public void OnFireTorpedo(Vector3 pos, TorpedoType torpedoType, string torpedoSign) {
    }

    /// <summary>
    /// lockFish is refreshed by Update each frame once the seat is ready, so manual rotation is
    /// suppressed while a lock exists.
    /// </summary>
    public void OnRotate(Vector3 pos) { if (lockFish == null) muzzle.transform.localEulerAngles = new Vector3(0.0f, 0.0f, caculateBatteryDirection(pos)); }

    public void OnChat(string desc) {
        chatHolder.SetActive(true);
        chatLabel.text = desc;
        // The bubble pops in from a tenth of its size with an overshooting ease.
        iTween.ScaleFrom(chatHolder, iTween.Hash("scale", Vector3.one / 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        // Restarting the timer makes the 6-second hide count from the latest message.
        StopCoroutine("hideChat");
        StartCoroutine("hideChat");
    }

    IEnumerator hideChat() {
        yield return new WaitForSeconds(6.0f);
        chatHolder.SetActive(false);
    }

    /// <summary>
    /// Unlike ChangeBattery, this always rebuilds the gun even when the weapon is unchanged. It
    /// uses userDate's current gun value, so userDate must be set.
    /// </summary>
    public void OnSetBattery(BatteryInfo battery) {
        nowBatteryInfo = battery;
        var _weaponInfo = uiNewGuide.GD.GetWeaponInfo(battery.GetWeaponInfoId(userDate.nowGunValue));
        nowWeaponInfo = _weaponInfo;
        var _parent = gunAnimator.transform.parent;
        // The old model is destroyed, and the new instance takes its parent, reset to zero
        // rotation, unit scale and the weapon's start position.
        Destroy(gunAnimator.gameObject);

        gunAnimator = Instantiate(_weaponInfo.prefab).GetComponent<Animator>();
        gunAnimator.transform.parent = _parent;
        gunAnimator.transform.localEulerAngles = Vector3.zero;
        gunAnimator.transform.localScale = Vector3.one;
        gunAnimator.transform.localPosition = _weaponInfo.startPos;
        bullet = _weaponInfo.bullet;
        bulletRage = _weaponInfo.rageBullet;
        // The pop-in effect, from a third of full size, is shown only for the main user and not
        // while the effect is already playing.
        if (isSelfMainUser && !changeGunEffect.isPlaying) {
            iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one / 3.0f, "time", 0.15f, "easetype", iTween.EaseType.linear));
            changeGunEffect.Play();
        }
    }

    public void ChangeBattery(WeaponInfo info) {
        // The comparison is by reference, so the same WeaponInfo keeps the existing model and its
        // animation state.
        if (nowWeaponInfo != info) {
            nowWeaponInfo = info;
            var _parent = gunAnimator.transform.parent;
            Destroy(gunAnimator.gameObject);
            gunAnimator = Instantiate(info.prefab).GetComponent<Animator>();
            gunAnimator.transform.parent = _parent;
            gunAnimator.transform.localEulerAngles = Vector3.zero;
            gunAnimator.transform.localScale = Vector3.one;
            gunAnimator.transform.localPosition = info.startPos;
            bullet = info.bullet;
            bulletRage = info.rageBullet;
        }
    }

    public void UpdatePvpSelfInfo(int pvpBullet, int pvpScore) {
        if (!pvpHolder.activeSelf) {
            pvpHolder.SetActive(true);
        }
        // Negative bullet counts are displayed as "0".
        pvpBulletLabel.text = pvpBullet >= 0 ? pvpBullet.ToString() : "0";
        pvpScoreLabel.text = pvpScore.ToString();
    }

    /// <summary>
    /// Without a callback, the user's current gun value is reapplied unconditionally. With one, the
    /// callback decides and writes the new value, and false leaves everything as is.
    /// </summary>
    void changeGunValue(bool isPlus) {
        var _targetGunValue = uiNewGuide.user.nowGunValue;
        if (_ChangeGunValue == null || (_ChangeGunValue != null && _ChangeGunValue(isPlus, out _targetGunValue))) {
            var _weaponInfo = uiNewGuide.GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(_targetGunValue));
            ChangeBattery(_weaponInfo);
            gunValueLabel.text = _targetGunValue.ToString();

            if (isSelfMainUser && !changeGunEffect.isPlaying) {
                iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash("scale", Vector3.one / 2.0f, "time", 0.15f, "easetype", iTween.EaseType.linear));
                changeGunEffect.Play();
            }
        }
    }

    /// <summary>
    /// This does not change the gun value. It only opens the upgrade window, and only while the
    /// guide type is NewGuide4.
    /// </summary>
    public void AddGunValue() {
        if (uiNewGuide.ngType == NewGuideType.NewGuide4) uiNewGuide.openWindowUpgrade();
    }

    public void MinusGunValue() { changeGunValue(false); }

    /// <summary>
    /// The direction is Vector3.up rotated by angel about z. For example, angel 30 on seat 0 tilts
    /// up 30 degrees counter-clockwise with the sprite at z 30. On seat 2 the vector starts as
    /// down, giving the opposite direction, and the sprite sits at z 210.
    /// </summary>
    void createBullet(float angel, bool isLock, FishControl _lockFish, string bulletId, int bulletIndex = 0) {
        Transform _targetBullet;
        // The bullet comes from the pool, using the rage prefab while rage is active.
        _targetBullet = uiNewGuide.GetFromtoPool(SystemPoolType.BulletPool, nowRageState ? bulletRage : bullet);
        Quaternion _tempQ;
        _tempQ = new Quaternion();
        var _tempV = Vector3.up;
        _targetBullet.localEulerAngles = new Vector3(0.0f, 0.0f, angel);
        if (registIndex > 1) {
            _tempV = -_tempV;
            _targetBullet.localEulerAngles = new Vector3(0.0f, 0.0f, angel + 180f);
        }
        _tempQ.eulerAngles = new Vector3(0.0f, 0.0f, angel);
        _tempV = _tempQ * _tempV;
        _targetBullet.position = caculateBulletStartPos(bulletIndex);
        // Speed and net size come from the parameterless GetWeaponInfo lookup, not from
        // nowWeaponInfo.
        var _weaponInfo = uiNewGuide.GD.GetWeaponInfo();
        _targetBullet.GetComponent<BulletControl>().init(_tempV.normalized, _weaponInfo.speed, isLock, _lockFish, bulletId, _weaponInfo.netSize, nowBatteryInfo.index, uiNewGuide.GetFishInNet, bulletHitFish, uiNewGuide.IsInScreen, uiNewGuide.GetFromtoPool, uiNewGuide.PutIntoPool);
    }

    /// <summary>
    /// Only the main user's seat acts on hits: it removes a bullet from the list, and if a fish was
    /// hit and isFishDead says it dies, it sends a BulletHit message. A null fishId skips the
    /// message.
    /// </summary>
    void bulletHitFish(string fishId, string bulletId) {
        if (isSelfMainUser) {
            uiNewGuide.RemoveBulletFromBulletList();
            if (fishId != null && isFishDead(fishId)) uiNewGuide.msgHandle(NetMessageType.BulletHit, fishId);
        }
    }

    /// <summary>
    /// bFishCanDead grants one guaranteed kill and is cleared when used. Otherwise, when
    /// sFishCanDead is set, the chance is 1 in value. For example, value 10 draws 0 to 9 from the
    /// exclusive integer Random.Range, giving 10 percent, while a value of 1 always kills.
    /// Otherwise the fish survives.
    /// </summary>
    bool isFishDead(string fishId) {
        var _fish = uiNewGuide.getFish(fishId);
        // Drawn before the flags are checked, so getFish must find the fish even when the result
        // is not used.
        var _dabu = Random.Range(0, _fish.fishInfo.value) == 0 ? true : false;

        if (uiNewGuide.bFishCanDead) {
            uiNewGuide.bFishCanDead = false;
            return true;
        } else if (uiNewGuide.sFishCanDead) {
            return _dabu;
        }
        return false;
    }

    Vector3 caculateBulletStartPos(int bulletIndex) {
        Vector3 _temp;
        // Index 0 fires from the muzzle centre. Index 1 fires 80 units left and index 2 or more 80
        // units right, both 20 units lower.
        if (bulletIndex == 0) {
            _temp = muzzle.transform.TransformPoint(new Vector3(0.0f, nowWeaponInfo.firePos, 0.0f));
        } else if (bulletIndex == 1) {
            _temp = muzzle.transform.TransformPoint(new Vector3(-80.0f, nowWeaponInfo.firePos - 20, 0.0f));
        } else {
            _temp = muzzle.transform.TransformPoint(new Vector3(80.0f, nowWeaponInfo.firePos - 20, 0.0f));
        }
        // The point is converted from UI-camera space through screen space into the main camera's
        // world, 20 units in front of it, so the bullet lives in the game scene.
        var _transform = UICamera.mainCamera.WorldToScreenPoint(_temp);
        _temp = Camera.main.ScreenToWorldPoint(_transform + Vector3.forward * 20.0f);
        return _temp;
    }

    /// <summary>
    /// The angle is the negated atan of dx/dy in degrees. For example, a touch 100 right and 100
    /// above the muzzle gives atan(1) = 45, returned as -45, which tilts clockwise to the right.
    /// When dy is 0 the ratio is infinite, atan gives 90, and the clamp holds it there.
    /// </summary>
    float caculateBatteryDirection(Vector3 touchPos) {
        Vector3 _temp = UICamera.mainCamera.WorldToScreenPoint(muzzle.transform.position);
        float _angleX = touchPos.x - _temp.x;
        float _angleY = touchPos.y - _temp.y;
        float mangle = _angleX / _angleY;
        float _convAngle = Mathf.Atan(mangle);
        float _degAngle = _convAngle * 180 / 3.1415926f;
        _degAngle = -_degAngle;

        // Which seats count as bottom depends on the main ship's index. When the target is behind
        // the seat, 180 degrees is added or removed. For example, down-left gives -45 + 180 = 135,
        // which the clamp reduces to 90, so the muzzle points along the edge on that side.
        if (GameCenter.ShipNowUserIndex <= 1) {
            if (shipIndex <= 1 && touchPos.y < _temp.y) {
                if (touchPos.x < _temp.x) {
                    _degAngle += 180.0f;
                } else {
                    _degAngle -= 180.0f;
                }
            } else if (shipIndex > 1 && touchPos.y > _temp.y) {
                if (touchPos.x < _temp.x) {
                    _degAngle -= 180.0f;
                } else {
                    _degAngle += 180.0f;
                }
            }
        } else {
            if (shipIndex > 1 && touchPos.y < _temp.y) {
                if (touchPos.x < _temp.x) {
                    _degAngle += 180.0f;
                } else {
                    _degAngle -= 180.0f;
                }
            } else if (shipIndex <= 1 && touchPos.y > _temp.y) {
                if (touchPos.x < _temp.x) {
                    _degAngle -= 180.0f;
                } else {
                    _degAngle += 180.0f;
                }
            }
        }

        // Limits the muzzle to plus or minus maxAngle, that is, no further than horizontal.
        if (_degAngle >= maxAngle) {
            _degAngle = maxAngle;
        } else if (_degAngle <= -maxAngle) {
            _degAngle = -maxAngle;
        }

        return _degAngle;
    }

    void resetFireAnimationToBegin(int index) {
        if (gunFireTa != null) {
            // The flash fades in over 0.1 seconds, and gunFireAnimation fades it back out after
            // 0.1 seconds.
            gunFireTa.value = 0;
            TweenAlpha.Begin(gunFireTa.gameObject, 0.1f, 1, 0);
            StartCoroutine(gunFireAnimation(gunFireTa));
        }

        if (gunAnimator != null) {
            // The fire state restarts from time 0, and Update(0) applies it at once so the
            // caller's wait loop does not read the finished state of the previous shot.
            gunAnimator.Play(Animator.StringToHash("Base Layer.fapao"), 0, 0.0f);
            gunAnimator.Update(0f);
        }
    }

    IEnumerator gunFireAnimation(TweenAlpha ta) {
        yield return new WaitForSeconds(0.1f);
        TweenAlpha.Begin(ta.gameObject, 0.1f, 0, 0);
    }

    IEnumerator fireAnimation_0() {
        int index = 0;
        resetFireAnimationToBegin(index);
        // Waits until the fire animation's normalized time reaches 1, then returns to the idle
        // state.
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
            yield return null;
        }
        gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
    }

    IEnumerator fireAnimation_1() {
        int index = 1;
        resetFireAnimationToBegin(index);
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
            yield return null;
        }
        gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
    }

    IEnumerator fireAnimation_2() {
        int index = 2;
        resetFireAnimationToBegin(index);
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
            yield return null;
        }
        gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
    }

    IEnumerator fireAnimation_3() {
        int index = 3;
        resetFireAnimationToBegin(index);
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
            yield return null;
        }
        gunAnimator.Play(Animator.StringToHash("Base Layer.wait"));
    }

    IEnumerator hideDeskTag() {
        // The desk tag shown on join hides after 3 seconds.
        yield return new WaitForSeconds(3.0f);
        deskTag.SetActive(false);
    }

    public void ShowBingo(int coin, string torpedoId = null) { bingo.showBingo(coin, torpedoId); }

    /// <summary>
    /// The extra true flag marks this as the torpedo variant of the bingo display.
    /// </summary>
    public void ShowTorpedoBingo(int coin) { bingo.showBingo(coin, null, true); }

    public void OnUserLevelUp(int level, long exp, IdWithCount[] iwc) {
        levelControl.OnLevelUp(level, exp);
        // Refreshes the card with userDate. The level effect plays only on the main user's seat.
        userCard.SetUserInfo(userDate);
        if (isSelfMainUser) levelEffect.ShowEffect(level, iwc);
    }

    public void OnUserLevelProgress(long newExp) { levelControl.OnProgress(newExp); }

    public void ShowUserCard(GameObject go) {
        // Clicking the ship toggles the card: it is filled and shown when hidden, and hidden when
        // open.
        if (!userCard.holder.activeSelf) {
            userCard.SetUserInfo(userDate);
            userCard.ShowCard();
        } else {
            HideUserCard();
        }
    }

    public void HideUserCard() { userCard.HideCard(); }

    public void OnUserGetHelpCoin() { GameCenter.onUserGetHelpCoin(); }
}

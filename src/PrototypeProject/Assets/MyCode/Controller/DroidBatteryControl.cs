/*
 * Drives one seat's cannon and its UI in a fish-shooting scene: it shows the joined user's name,
 * coins, level or PK state, aims the muzzle, swaps gun models and spawns pooled bullets. OnInit
 * must run first, storing DC, its GD and the two delegates. OnUserJoin then fills the seat and
 * sets gameReadyToPlay, after which Update polls the lock-fish delegate every frame to aim the
 * muzzle. OnUserLeft clears the seat and stops that polling. Gun-value steps ask the change
 * delegate for approval before the weapon model is swapped, and bullet hits come back through
 * bulletHitFish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Asked before a gun-value step. Returning false cancels the change, and nowGunValue carries the
/// value to show when it succeeds.
/// </summary>
public delegate bool BatteryOnChangeGunValueDelegate(bool isPlus,out int nowGunValue);
/// <summary>
/// Reports whether the seat at registIndex has a locked fish and hands that fish back through
/// lockFish.
/// </summary>
public delegate bool BatteryOnCheckLockFish(int registIndex,out FishControl lockFish);

public class DroidBatteryControl : MonoBehaviour {
    private DroidControl DC;
    private GameDatabase GD;
    private bool isPKScene;

    /// <summary>
    /// Seat slot set from the inspector. Values above 1 mark seats whose bullets fly flipped and
    /// whose empty user panel rests at +280.
    /// </summary>
    public int registIndex;
    /// <summary>
    /// Slot index given to OnUserJoin. Together with registIndex it picks the highlighted seat
    /// layout; it also picks the branch in caculateBatteryDirection.
    /// </summary>
    private int shipIndex;
    private bool isInited = false;

    public Animator gunAnimator;
    public UISprite shipBgr;
    public TweenAlpha gunFireTa;

    public GameObject waitJoin;
    public GameObject userHolder;
    public GameObject muzzle;
    public GameObject buttonHolder;

    public UISprite vipTag;
    public UISprite[] rankFrame;
    public UILabel coinLabel;
    public UILabel pkCoinLabel;
    public UILabel diamondLabel;
    public UILabel nameLabel;
    public UILabel gunValueLabel;

    public LockBarControl lockBarControl;
    public GameObject rageEffect;
    public ParticleSystem changeGunEffect;

    public GameObject ratioHolder;
    public UILabel gunRatioLable;

    public GameObject deskTag;
    public GameObject pkDeskTag;

    public GameObject pvpHolder;
    public UILabel pvpBulletLabel;
    public UILabel pvpScoreLabel;

    public GameObject chatHolder;
    public UISprite chatBgr;
    public UILabel chatLabel;

    public GameObject relifeHolder;
    public UILabel relifeCountLabel;

    public UIBingo bingo;
    public UILevelControl levelControl;
    public UILevelUpEffect levelEffect;

    public UIPKStateControl pkStateControl;
    public ParticleSystem plusHPEffect;
    public ParticleSystem minusHPEffect;
    public GameObject lessHpEffect;

    public UIUserCard userCard;

    public GameObject pveStateHolder;
    public GameObject pkStateHolder;
    public GameObject pkDead;
    public GameObject waitPKEnd;
    public UILabel pkHPChangeLabel;

    public UISkillBufferControl buffControl;

    private event BatteryOnChangeGunValueDelegate _ChangeGunValue;
    private event BatteryOnCheckLockFish _checkLockFish;

    private Transform bullet;
    private Transform bulletRage;

    /// <summary>
    /// Limit in degrees for the muzzle angle, applied as both +90 and -90.
    /// </summary>
    private float maxAngle = 90f;

    private BatteryInfo nowBatteryInfo;
    private WeaponInfo nowWeaponInfo;

    /// <summary>
    /// Written both by the lock delegate in Update and by OnLockFish. OnRotate only turns the
    /// muzzle while this is null.
    /// </summary>
    private FishControl lockFish;
    private bool isLockFish;
    private bool nowRageState = false;
    private bool gameReadyToPlay = false;
    
    private UserData userDate;
    private bool isSelfMainUser;

    private LevelMaxDefineInfo maxLevelDefine;

    /// <summary>
    /// Energy from the previous OnEnergyChange call. It is compared by integer part.
    /// </summary>
    private float lastEnergy = 0f;

    /// <summary>
    /// Builds the level cap data that OnUserJoin hands to levelControl in non-PK scenes, so
    /// OnUserJoin relies on Start having run.
    /// </summary>
    void  Start() {
        maxLevelDefine = new LevelMaxDefineInfo();
        maxLevelDefine.bounsMaxExp = 304458287;
        maxLevelDefine.isOpenBones = true;
        maxLevelDefine.maxLevel = 200;
    }

    /// <summary>
    /// Acts only after both OnInit and OnUserJoin. A locked fish with a collider turns the muzzle
    /// toward the collider centre, converted to a screen point to match caculateBatteryDirection's
    /// input. Otherwise the lock bar is cleared.
    /// </summary>
    void Update() {
        if (isInited && gameReadyToPlay) {
            isLockFish = _checkLockFish.Invoke(registIndex, out lockFish);
            if (isLockFish && lockFish != null && lockFish.MainBoxCollider != null) {
                var wp = lockFish.MainBoxCollider.bounds.center;
                Vector2 sp = Camera.main.WorldToScreenPoint(wp);
                muzzle.transform.localEulerAngles = new Vector3(0,0,caculateBatteryDirection(sp));
                lockBarControl.setLockFish(lockFish);           
            }
            else {
                lockBarControl.setLockFish(null);
            }
        }
    }

    /// <summary>
    /// Must come before OnUserJoin, which reads GD, DC.joinShipInfo and the delegates stored here.
    /// </summary>
    public void OnInit(DroidControl dc,bool isPK,BatteryOnChangeGunValueDelegate changeGunValue,BatteryOnCheckLockFish checkLockFish){
        DC = dc;
        GD = DC.GD;
        isPKScene = isPK;
        isInited = true;
        _ChangeGunValue = changeGunValue;
        _checkLockFish = checkLockFish;
    }

    /// <summary>
    /// userDate is stored before OnSetBattery because that call picks the weapon from
    /// userDate.nowGunValue. Every rank frame gets the frame for the user's pkScore. PVE seats show
    /// coins, diamonds and level, while PK seats show coins and start at full HP and zero energy.
    /// </summary>
    public void OnUserJoin(UserData user, int index) {
        shipIndex = index;
        userDate = user;
        waitJoin.SetActive(false);
        userHolder.SetActive(true);
        TweenPosition.Begin(userHolder, 0.5f, Vector3.zero);
        nameLabel.text = user.userNickname;
        gunValueLabel.text = user.nowGunValue.ToString();
        gunValueLabel.color = Color.white; 
        OnSetBattery(user.batteryInfo);
        foreach (UISprite us in rankFrame) {
            us.spriteName = GD.GetPKScoreTitleInfo(user.pkScore).titleFrameName;
        }

        pveStateHolder.SetActive(!isPKScene);
        pkStateHolder.SetActive(isPKScene);
        if (!isPKScene) {
            coinLabel.text = user.coin.ToString();
            diamondLabel.text = user.diamond.ToString();
            levelControl.OnInit(GD.levelUpgradeInfoes, user.level, user.exp, maxLevelDefine);
        }
        else {
            pkCoinLabel.text = user.coin.ToString();

            OnHpChange(1f);
            OnEnergyChange(0f);
        }
        // Slots 0 or 2 with registIndex 0, or slots 1 or 3 with registIndex 1, get the control
        // buttons, the Usership1 background, a desk tag hidden after 3 seconds and the ratio
        // badge. Any other pairing gets Usership2 with the buttons hidden.
        if ((shipIndex == 0 || shipIndex == 2) && registIndex == 0) {
            buttonHolder.SetActive(true);
            shipBgr.spriteName = "Usership1";
            deskTag.SetActive(true);
            if (pkDeskTag != null)
                pkDeskTag.SetActive(true);
            StartCoroutine(hideDeskTag());

            // The badge shows only when gunRatio exceeds 1, so a ratio of 3 reads x3. A ratio of 1
            // or less leaves the badge hidden and its text empty.
            ratioHolder.SetActive(DC.joinShipInfo.gunRatio > 1);
            gunRatioLable.text = DC.joinShipInfo.gunRatio > 1 ? "x" + DC.joinShipInfo.gunRatio : string.Empty;
        }
        else if ((shipIndex == 1 || shipIndex == 3) && registIndex == 1) {
            buttonHolder.SetActive(true);
            shipBgr.spriteName = "Usership1";
            deskTag.SetActive(true);
            if (pkDeskTag != null)
                pkDeskTag.SetActive(true);
            StartCoroutine(hideDeskTag());

            ratioHolder.SetActive(DC.joinShipInfo.gunRatio > 1);
            gunRatioLable.text = DC.joinShipInfo.gunRatio > 1 ? "x" + DC.joinShipInfo.gunRatio : string.Empty;
        }
        else {
            buttonHolder.SetActive(false);

            shipBgr.spriteName = "Usership2";
            if (pkDeskTag != null)
                pkDeskTag.SetActive(false);
        }


        // Tapping the ship background toggles the user card. gameReadyToPlay is set last so that
        // Update starts aiming only once the seat is filled.
        UIEventListener.Get(shipBgr.gameObject).onClick = ShowUserCard;
        shipBgr.MakePixelPerfect();
        gameReadyToPlay = true;
    }

    /// <summary>
    /// Moves the user panel back to -280, or to +280 when registIndex is above 1, so the next
    /// OnUserJoin tween slides it in from that edge. Clearing gameReadyToPlay stops Update's
    /// polling.
    /// </summary>
    public void OnUserLeft() {
        HideUserCard();
        waitJoin.SetActive(true);
        userHolder.SetActive(false);
        userHolder.transform.localPosition = new Vector3(0, registIndex > 1 ? 280 : -280, 0);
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

    public void OnCoinChange(int coin) {
        if (!isPKScene)
            coinLabel.text = coin.ToString();
        else
            pkCoinLabel.text = coin.ToString();

    }

    public void OnDiamondChange(int diamond) {
        diamondLabel.text = diamond.ToString();
    }

    public void OnVipChange(int level) {
        vipTag.spriteName = "VIP" + level.ToString();
    }

    /// <summary>
    /// A null fish is ignored, so this never clears a lock; clearing happens through Update's
    /// polling.
    /// </summary>
    public void OnLockFish(FishControl fish) {
        if (fish != null) {
            lockFish = fish;
            lockBarControl.setLockFish(fish);
        }
    }

    /// <summary>
    /// Acts only on a real change of state. The stored flag also makes createBullet pick the rage
    /// bullet prefab.
    /// </summary>
    public void OnRageState(bool onRage) {
        if (nowRageState != onRage) {
            if (onRage) {
                gunValueLabel.color = Color.red;
                rageEffect.SetActive(true);
            }
            else {
                gunValueLabel.color = Color.white;
                rageEffect.SetActive(false);
            }
            nowRageState = onRage;
        }
    }

    /// <summary>
    /// The weapon model is chosen from userDate.nowGunValue, while the label shows value.
    /// ChangeBattery skips the rebuild when that weapon is already shown.
    /// </summary>
    public void OnSetGunValue(int value) {
        var wi = GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(userDate.nowGunValue));
        ChangeBattery(wi);
        gunValueLabel.text = value.ToString();
    }

    /// <summary>
    /// Restarts the fire animation by name so that each shot replays it. The shot aims at the touch
    /// position, or at the locked fish's collider centre when one is given.
    /// </summary>
    public void OnFire(Vector3 pos, int gunValue, string bulletId, FishControl _lockFish = null) {

        StopCoroutine("fireAnimation_0");
        StartCoroutine("fireAnimation_0");

        float angel = 0;
        if (_lockFish == null) {
            angel = caculateBatteryDirection(pos);
        }
        else {
            var wp = _lockFish.MainBoxCollider.bounds.center;
            Vector2 sp = Camera.main.WorldToScreenPoint(wp);
            angel = caculateBatteryDirection(sp);
        }

        muzzle.transform.localEulerAngles = new Vector3(0, 0, angel);
        createBullet(angel, _lockFish != null, _lockFish, bulletId);

        // Battery index 1 adds two bullets 15 degrees either side, using ids 1 and 2 from
        // DC.GetTripleBulletId. With a 10 degree aim they fly at 25 and -5 degrees and start from
        // the left and right offsets in caculateBulletStartPos.
        if (nowBatteryInfo.index == 1) {
            string[] bids = DC.GetTripleBulletId(bulletId);

            createBullet(angel + 15, _lockFish != null,_lockFish,bids[1],1);
            createBullet(angel - 15, _lockFish != null,_lockFish,bids[2],2);
        }

        OnSetGunValue(gunValue);
      
    }

    /// <summary>
    /// The prefab lookup only gates the message. With a prefab and a non-null sign, the alive fish
    /// ids are sent joined by commas (a, b, c becomes a,b,c), or an empty string is sent when no
    /// fish are alive.
    /// </summary>
    public void OnFireTorpedo(Vector3 pos, TorpedoType torpedoType,string torpedoSign) {
        Transform torpedoPrefab = GD.GetTorpedoPrefab(torpedoType);
        if (torpedoPrefab != null) {
            if (torpedoSign != null) {
                string[] fishIds = DC.FM.GetAllAliveFish();
                if (fishIds.Length > 0) {
                    StringBuilder SB = new StringBuilder();
                    for (int i = 0; i < fishIds.Length; i++) {
                        SB.Append(fishIds[i]);
                        if (i != fishIds.Length - 1) {
                            SB.Append(",");
                        }
                    }
                    DC.POST.MsgOut(NetMessageType.TorpedoHit, torpedoSign, SB.ToString());
                }
                else {
                    DC.POST.MsgOut(NetMessageType.TorpedoHit, torpedoSign, string.Empty);
                }
            }
        }
        else {
            Debug.Log("Terpedo Particle Is Not Exist");
        }
    }

    /// <summary>
    /// Touch aiming is ignored while a fish is locked, which leaves the muzzle to Update's
    /// tracking.
    /// </summary>
    public void OnRotate(Vector3 pos) {
        if (lockFish == null) {// 之前没锁上鱼
            Debug.Log(new Vector3(0, 0, caculateBatteryDirection(pos)));
            muzzle.transform.localEulerAngles = new Vector3(0, 0, caculateBatteryDirection(pos));
        }
    }

    /// <summary>
    /// Each message restarts the 6 second hideChat timer, so the bubble stays up 6 seconds after
    /// the latest message.
    /// </summary>
    public void OnChat(string desc) {
        chatHolder.SetActive(true);
        chatLabel.text = desc;
        iTween.ScaleFrom(chatHolder, iTween.Hash(
            "scale", Vector3.one / 10f,
            "time", 0.3f,
            "easetype", iTween.EaseType.easeOutBack
        ));
        StopCoroutine("hideChat");
        StartCoroutine("hideChat");
    }

    IEnumerator hideChat() {
        yield return new WaitForSeconds(6f);
        chatHolder.SetActive(false);
    }

    /// <summary>
    /// Always rebuilds the gun. The old animator object is destroyed, and the prefab for the
    /// current gun value is instantiated under the same parent with reset rotation and scale,
    /// placed at startPos. The bullet prefabs come from the same weapon info.
    /// </summary>
    public void OnSetBattery(BatteryInfo battery) {
        nowBatteryInfo = battery;
        var wi = GD.GetWeaponInfo(battery.GetWeaponInfoId(userDate.nowGunValue));
        nowWeaponInfo = wi;
        Transform p = gunAnimator.transform.parent;
        Destroy(gunAnimator.gameObject);
        gunAnimator = (Instantiate(wi.prefab) as GameObject).GetComponent<Animator>();
        gunAnimator.transform.parent = p;
        gunAnimator.transform.localEulerAngles = Vector3.zero;
        gunAnimator.transform.localScale = Vector3.one;
        gunAnimator.transform.localPosition = wi.startPos;

        bullet = wi.bullet;
        bulletRage = wi.rageBullet;
        // The scale-in and change effect run only when isSelfMainUser is set and the effect is not
        // already playing.
        if (isSelfMainUser && !changeGunEffect.isPlaying) {
            iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash(
             "scale", Vector3.one / 3f,
             "time", 0.15f,
             "easetype", iTween.EaseType.linear
            ));
            changeGunEffect.Play();
        }
    }

    /// <summary>
    /// Same rebuild as OnSetBattery but without the effect. It is skipped when info is, by
    /// reference, the weapon already shown.
    /// </summary>
    public void ChangeBattery(WeaponInfo info) {
        if (nowWeaponInfo != info) {
            nowWeaponInfo = info;
            Transform p = gunAnimator.transform.parent;
            Destroy(gunAnimator.gameObject);
            gunAnimator = (Instantiate(info.prefab) as GameObject).GetComponent<Animator>();
            gunAnimator.transform.parent = p;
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
        // Negative bullet counts display as 0.
        pvpBulletLabel.text = pvpBullet >= 0 ? pvpBullet.ToString() : "0";
        pvpScoreLabel.text = pvpScore.ToString();
    }

    /// <summary>
    /// Without a delegate the current value is kept and the model refresh still runs. With a
    /// delegate, nothing changes unless it returns true, and its out value becomes the value shown.
    /// The tween is skipped while the effect still plays, so rapid taps do not stack tweens.
    /// </summary>
    void changeGunValue(bool isPlus) {
        int nextGunValue = userDate.nowGunValue;
        if (_ChangeGunValue == null || (_ChangeGunValue != null && _ChangeGunValue.Invoke(isPlus, out nextGunValue))) {
            var wi = GD.GetWeaponInfo(nowBatteryInfo.GetWeaponInfoId(nextGunValue));
            ChangeBattery(wi);
            gunValueLabel.text = nextGunValue.ToString();

            if (!changeGunEffect.isPlaying) {
                iTween.ScaleFrom(gunAnimator.gameObject, iTween.Hash(
                     "scale", Vector3.one / 2f,
                     "time", 0.15f,
                     "easetype", iTween.EaseType.linear
                ));
                changeGunEffect.Play();
            }

        }
    }

    public void AddGunValue() {
        changeGunValue(true);
    }

    public void MinusGunValue() {
        changeGunValue(false);
    }

    /// <summary>
    /// Takes a rage or normal bullet from the pool according to nowRageState. The flight direction
    /// is up rotated by angel around z, so 90 degrees turns (0,1,0) into (-1,0,0). Seats with
    /// registIndex above 1 start from down instead and add 180 degrees to the sprite rotation.
    /// </summary>
    void createBullet(float angel, bool isLock, FishControl _lockFish, string bulletId, int bulletIndex = 0) {
        Transform objGrp = DC.GetFromtoPool(SystemPoolType.BulletPool, nowRageState ? bulletRage : bullet);

        Quaternion quaternion = new Quaternion();
        Vector3 dir = Vector3.up;
        objGrp.localEulerAngles = new Vector3(0, 0, angel);

        if (registIndex > 1){
            dir = -dir;
            objGrp.localEulerAngles = new Vector3(0, 0, angel+180f);
        }
       
        quaternion.eulerAngles = new Vector3(0, 0, angel);
        dir = quaternion * dir;

        objGrp.position = caculateBulletStartPos(bulletIndex);
        
        objGrp.GetComponent<BulletControl>().init(
            dir.normalized,
            userDate.nowWeapon.speed,
            isLock,
            _lockFish,
            bulletId,
            userDate.nowWeapon.netSize,
            nowBatteryInfo.index,
            DC.FM.GetFishInNet,
            bulletHitFish,
            DC.FM.IsInScreen,
            DC.GetFromtoPool,
            DC.PutIntoPool
        );
    }

    void bulletHitFish(string fishId, string bulletId) {
        DC.onUserBulletHit(fishId, bulletId);
    }
	
	/// <summary>
	/// Index 0 starts at firePos above the muzzle, while 1 and 2 sit 80 units left and right and 20
	/// lower. The point passes through the UI camera into screen space and then out through the
	/// main camera 20 units deeper, which moves it into the game world.
	/// </summary>
	Vector3 caculateBulletStartPos(int bulletIndex){
		Vector3 targetPos;
		if(bulletIndex == 0){
			targetPos = muzzle.transform.TransformPoint(new Vector3(0, nowWeaponInfo.firePos, 0));
		}else if(bulletIndex == 1){
			targetPos = muzzle.transform.TransformPoint(new Vector3(-80, nowWeaponInfo.firePos - 20, 0));
		}else{
			targetPos = muzzle.transform.TransformPoint(new Vector3(80, nowWeaponInfo.firePos - 20, 0));
		}
		
		var screenPos = UICamera.mainCamera.WorldToScreenPoint(targetPos);
		
		return Camera.main.ScreenToWorldPoint(screenPos + Vector3.forward * 20);
	}
	

    /// <summary>
    /// Turns a screen position into a muzzle z angle in degrees: atan of dx over dy, negated,
    /// shifted by 180 when the touch is below the muzzle, then clamped to maxAngle. With the muzzle
    /// at (100,100), a touch at (110,200) gives atan(0.1), about 5.71, returned as -5.71. A touch
    /// at (90,50) gives 11.31, negated to -11.31, plus 180 is 168.69, clamped to 90.
    /// </summary>
    float caculateBatteryDirection(Vector3 touchPos) {
        Vector3 muzzlePos = UICamera.mainCamera.WorldToScreenPoint(muzzle.transform.position);
        float tagW = (touchPos.x - muzzlePos.x) / (touchPos.y - muzzlePos.y);
        float tagA = Mathf.Atan(tagW);
        float angle = tagA * 180 / Mathf.PI;

        angle = -angle;

        // In either branch, a touch below the muzzle gets +180 when left of it and -180 when right
        // of it.
        if (shipIndex <= 1) {
            if (shipIndex <= 1 && touchPos.y < muzzlePos.y) {
                if (touchPos.x < muzzlePos.x)
                    angle += 180;
                else
                    angle -= 180;
            }
            else if (shipIndex > 1 && touchPos.y > muzzlePos.y) {
                if (touchPos.x < muzzlePos.x)
                    angle -= 180;
                else
                    angle += 180;
            }
        }
        else {
            if (shipIndex > 1 && touchPos.y < muzzlePos.y) {
                if (touchPos.x < muzzlePos.x)
                    angle += 180;
                else
                    angle -= 180;
            }
            else if (shipIndex <= 1 && touchPos.y > muzzlePos.y) {
                if (touchPos.x < muzzlePos.x)
                    angle -= 180;
                else
                    angle += 180;
            }
        }
        if (angle >= maxAngle) {
            angle = maxAngle;
        }
        else if (angle <= -maxAngle) {
            angle = -maxAngle;
        }
        return angle;
    }

    /// <summary>
    /// Flashes the fire sprite: alpha is set to 0 and fades up over 0.1 s, and gunFireAnimation
    /// fades it back out 0.1 s later. The animator jumps to the fapao state at time 0, and
    /// Update(0) applies that pose at once.
    /// </summary>
    void resetFireAnimationToBegin(int index) {
        if (gunFireTa != null) {
            gunFireTa.value = 0;
            TweenAlpha.Begin(gunFireTa.gameObject, 0.1f, 1);
            StartCoroutine(gunFireAnimation(gunFireTa));
        }

        if (gunAnimator != null) {
            gunAnimator.Play("Base Layer.fapao", 0, 0f);
            gunAnimator.Update(0f);
        }

    }

    IEnumerator gunFireAnimation(TweenAlpha ta) {
        yield return new WaitForSeconds(0.1f);
        TweenAlpha.Begin(ta.gameObject, 0.1f, 0);
    }

    /// <summary>
    /// Started by name in OnFire so that it can be stopped and restarted. It waits until the first
    /// layer reaches normalized time 1, then switches to the wait state.
    /// </summary>
    IEnumerator fireAnimation_0() {
        int index = 0;
        resetFireAnimationToBegin(index);
        while (gunAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f) {
            yield return null;
        }
        gunAnimator.Play("Base Layer.wait");
    }

    IEnumerator hideDeskTag() {
        yield return new WaitForSeconds(3f);
        deskTag.SetActive(false);
    }

    public void ShowBingo(int coin, string torpedoId = null) {
        bingo.showBingo(coin, torpedoId);
    }

    public void ShowTorpedoBingo(int coin) {
        bingo.showBingo(coin, null, true);
    }

    /// <summary>
    /// The level-up effect with its rewards plays only when isSelfMainUser is set. The level bar
    /// and the user card update in every case.
    /// </summary>
    public void OnUserLevelUp(int level, long exp, IdWithCount[] iwc) {
        levelControl.OnLevelUp(level, exp);
        userCard.SetUserInfo(userDate);
        if (isSelfMainUser) {
            levelEffect.ShowEffect(level, iwc);
        }
    }

    public void OnUserLevelProgress(long newExp) {
        levelControl.OnProgress(newExp);
    }

    /// <summary>
    /// Toggles the card, refreshing it from userDate only when it opens.
    /// </summary>
    public void ShowUserCard(GameObject go) {
        if (!userCard.holder.activeSelf) {
            userCard.SetUserInfo(userDate);
            userCard.ShowCard();
        }
        else {
            HideUserCard();
        }
    }

    public void HideUserCard() {
        userCard.HideCard();
    }

    public void OnUserGetHelpCoin() {
        relifeHolder.SetActive(false);
    }

    /// <summary>
    /// p is the HP fraction given to the progress bar. At 0.2 or below, LessHpEffect is called
    /// unless the dead marker is showing.
    /// </summary>
    public void OnHpChange(float p) {
        pkStateControl.SetHPProgress(p);
        if (p <= 0.2f && !pkDead.activeSelf) {
            LessHpEffect();
        }
    }

    /// <summary>
    /// Only the integer part counts. With lastEnergy 1.8, a value of 2.1 plays the effect but a
    /// later 2.6 does not, and values below 1 never do. lastEnergy is updated on every call.
    /// </summary>
    public void OnEnergyChange(float e) {
        if ((int)e != 0 && (int)e != (int)lastEnergy) {
            pkStateControl.OnEnergyChangeEffect();
        }
        lastEnergy = e;
    }

    public void OnUserDead() {
        pkDead.SetActive(true);
        pkStateControl.setSelfFishDead();
        lessHpEffect.SetActive(false);
        waitPKEnd.SetActive(true);
    }

    public void OnUserHpEffect(bool plus) {
        if (plus) {
            plusHPEffect.Play();
        }
        else {
            minusHPEffect.Play();
        }
    }

    /// <summary>
    /// Text is the optional prefix, then a sign taken from plus, then the absolute hp. Prefix
    /// [Fire], hp -30 and plus false give [Fire]-30. Gains use a green gradient and losses red to
    /// magenta, then the label fades out over 0.55 s.
    /// </summary>
    public void OnHpChangeEffectText(int hp, bool plus, string skillDesc = null) {
        pkHPChangeLabel.gameObject.SetActive(true);
        pkHPChangeLabel.alpha = 1;
        pkHPChangeLabel.text = (skillDesc != null ? skillDesc : string.Empty) + (plus ? "+" : "-") + Mathf.Abs(hp);
        if (plus) {
            pkHPChangeLabel.gradientTop = Color.green;
            pkHPChangeLabel.gradientBottom = Color.green;
        }
        else {
            pkHPChangeLabel.gradientTop = new Color(1f, 0f, 0f);
            pkHPChangeLabel.gradientBottom = new Color(251 / 255f, 0f, 1f);
        }


        TweenAlpha.Begin(pkHPChangeLabel.gameObject, 0.55f, 0f);
    }

    public void LessHpEffect() {
    }

    public void onPKSkillStartBuffer(PKSkillInfo skill, float time) {
        buffControl.onPKSkillStartBuffer(skill, time);
    }

    public void onPKSkillEndBuffer(PKSkillInfo skill) {
        buffControl.onPKSkillEndBuffer(skill);
    }

    /// <summary>
    /// When ud is a different user from this seat's, the prefix names ud's nickname; otherwise it
    /// is the skill name in brackets. Only hp above 0 counts as a gain, so an hp of 0 shows as -0.
    /// </summary>
    public void onPKSkillHpChange(UserData ud, string skillName, int hp) {
        string des = userDate.userId != ud.userId ? "受到'" + ud.userNickname + "'" : "[" + skillName + "]";
        OnHpChangeEffectText(hp, hp > 0, des);
    }

    public void UserOnPKCastSkill(PKSkillInfo skill) {
        pkStateControl.SetUseSkillIcon(skill.iconName);
    }




}

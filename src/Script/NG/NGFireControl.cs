/*
 * Turns touches on the firing area into shots. OnPress, OnDrag and OnClick store the touch point
 * in nowPos, and Update fires continuously while auto fire is on, or once a press has been held
 * 0.3 seconds. Every shot goes through FireBullet, whose checks gate FireOnce, and FireOnce calls
 * the fire callback and then blocks shots for 1/fireRate seconds. In lock mode a click on another
 * lockable fish retargets the lock instead of firing. OnInit must run before Update, which reads
 * uiNewGuide and calls _rotate unguarded.
 */
using UnityEngine;
using System.Collections;

public class NGFireControl : MonoBehaviour {

    /// <summary>
    /// Hold time in seconds before a press starts firing.
    /// </summary>
    float pressTimeTolerate = 0.3f;

    /// <summary>
    /// weaponCooldowned is true while a shot is allowed. FireOnce clears it for the cooldown.
    /// </summary>
    bool isPress, weaponCooldowned = true;
    float pressDuration;
    LayerMask fishMask;
    /// <summary>
    /// Default aim point until the first touch updates it.
    /// </summary>
    Vector3 nowPos = new Vector3(560.0f, 300.0f, 0.0f);

    IEnumerator autoFireCoroutine;

    event NGFireControlOnLockDelegate _lockFish;
    event NGFireControlOnFireDelegate _fire;
    event NGFireControlOnFireTorpedoDelegate _fireTorpedo;
    event NGFireControlOnRatateDelegate _rotate;

    UINewGuide uiNewGuide;

    void Start() {
        // Mask containing only the Fish layer bit, used for the lock raycast.
        fishMask = (1 << LayerMask.NameToLayer("Fish"));
    }

    void Update() {
        if (uiNewGuide.NowFireStatus.isAutoFire) {
            // Auto fire ignores press state and tries to fire every frame, so the cooldown alone
            // paces it.
            _rotate(nowPos);
            FireBullet(nowPos);
        } else if (isPress) {
            _rotate(nowPos);
            pressDuration += Time.deltaTime;
            // During the first 0.3 seconds of a press the muzzle only rotates. For example, at 60
            // frames per second firing starts after about 18 frames.
            if (pressDuration >= pressTimeTolerate) {
                FireBullet(nowPos);
            }
        }
    }

    public void OnInit(NGFireControlOnLockDelegate lockfish, NGFireControlOnFireDelegate userfire, NGFireControlOnFireTorpedoDelegate userfiretorpedo, NGFireControlOnRatateDelegate userrotate, UINewGuide ng) {
        _lockFish = lockfish;
        _fire = userfire;
        _fireTorpedo = userfiretorpedo;
        _rotate = userrotate;
        uiNewGuide = ng;
    }

    public void OnPress(bool pressed) {
        // The touch position is recorded on both press and release.
        nowPos = UICamera.currentTouch.pos;

        if (pressed) {
            isPress = true;
        } else {
            OnRelease();
        }
    }

    public void OnRelease() {
        isPress = false;
        pressDuration = 0.0f;
    }

    public void OnClick() {
        nowPos = UICamera.currentTouch.pos;
        if (uiNewGuide.NowFireStatus.nextShoot == FireAmmoType.Torpedo) FireTorpedo(nowPos);
        else OnTiggerFireBullet();
    }

    public void OnSetNowPos(Vector3 pos) { nowPos = pos; }

    public void OnTiggerFireBullet(Vector3 pos) {
        nowPos = pos;
        FireBullet(nowPos);
    }

    /// <summary>
    /// In lock mode, a click that hits a lockable fish other than the current lock retargets
    /// through _lockFish rather than firing. A click that misses every such fish fires normally.
    /// </summary>
    void OnTiggerFireBullet() {
        if (uiNewGuide.NowFireStatus.isLockFish) {
            FishControl _temp;
            if (detectOnLockFish(nowPos, out _temp)) {
                if (_temp.id == uiNewGuide.NowFireStatus.lockFishId) {
                    FireBullet(nowPos);
                } else {
                    _lockFish(_temp.id);
                }
            } else {
                FireBullet(nowPos);
            }
        } else {
            FireBullet(nowPos);
        }
    }

    public void OnDrag() { nowPos = UICamera.currentTouch.pos; }

    bool detectOnLockFish(Vector3 pos, out FishControl lockFish) {
        lockFish = null;
        bool _ret = false;
        var _temp = Camera.main;
        // The ray is cast from the main camera through the screen point, for RaycastDistance,
        // against the Fish layer only. RaycastAll results are not sorted by distance, so the pick
        // is the first match in array order, not the nearest.
        var _hits = Physics.RaycastAll(_temp.ScreenPointToRay(pos), uiNewGuide.GS.RaycastDistance, fishMask.value);
        if (_hits.Length > 0) {
            for (int i = 0; i < _hits.Length; i++) {
                var _fishControl = _hits[i].collider.GetComponent<FishControl>();
                if (_fishControl != null) {
                    if (_fishControl.canLock && _fishControl.id != uiNewGuide.NowFireStatus.lockFishId) {
                        lockFish = _fishControl;
                        _ret = true;
                        break;
                    }
                }
            }
        }
        return _ret;
    }

    void FireTorpedo(Vector3 pos) {
    }

    void FireBullet(Vector3 pos) {
        // A shot needs a finished cooldown, enough bullets and room under the fire-count limit,
        // and the scene must not have started with a formation.
        if (weaponCooldowned &&
            uiNewGuide.IsUserBulletEnough() &&
            uiNewGuide.IsUserUnderFireMaxCount() &&
            !uiNewGuide.SceneStartWithFormaiton) {
            StartCoroutine(FireOnce(pos));
        }
    }

    IEnumerator FireOnce(Vector3 pos) {
        // A missing callback logs a warning, but the cooldown below still runs.
        if (_fire != null) _fire(pos);
        else Debug.LogWarning("[Fire Control] FireControlOnFireDelegate not Init!");
        weaponCooldowned = false;
        // For example, fireRate 4 allows a shot every 0.25 seconds.
        yield return new WaitForSeconds(1.0f / uiNewGuide.NowFireStatus.fireRate);
        weaponCooldowned = true;
    }

    IEnumerator SimpleCooldown() {
        weaponCooldowned = false;
        yield return new WaitForSeconds(1.0f / uiNewGuide.NowFireStatus.fireRate);
        weaponCooldowned = true;
    }

    /// <summary>
    /// Rage is switched off for this user once rageDuration has elapsed.
    /// </summary>
    public void StartRageFire() { StartCoroutine(FireRageCooldown(uiNewGuide.NowFireStatus.rageDuration)); }

    IEnumerator FireRageCooldown(float duration) {
        yield return new WaitForSeconds(duration);
        uiNewGuide.UserOnRage(uiNewGuide.user.userId, false);
    }

    /// <summary>
    /// The lock skill is switched off once lockDuration has elapsed.
    /// </summary>
    public void StartLockFire() { StartCoroutine(FireLockCooldown(uiNewGuide.NowFireStatus.lockDuration)); }

    IEnumerator FireLockCooldown(float duration) {
        yield return new WaitForSeconds(duration);
        uiNewGuide.UserOnUseSkill(SkillType.Lock, false);
    }

    /// <summary>
    /// The auto skill is switched off once autoDuration has elapsed.
    /// </summary>
    public void StartAutoFire() { StartCoroutine(FireAutoCooldown(uiNewGuide.NowFireStatus.autoDuration)); }

    IEnumerator FireAutoCooldown(float duration) {
        yield return new WaitForSeconds(duration);
        uiNewGuide.UserOnUseSkill(SkillType.Auto, false);
    }

    public void StopAutoFire() {
        // Acts only while auto fire is on: it ends the skill and disables the auto button.
        if (uiNewGuide.NowFireStatus.isAutoFire) {
            uiNewGuide.UserOnUseSkill(SkillType.Auto, false);
            uiNewGuide.skill.SetAuto(SkillStatus.Disabled, true);
        }
    }
}

/*
 * Turns touch input into shots and lock changes for the demo's cannon. Each frame, Update aims at
 * the last touch and fires when auto fire is on or a press has lasted past a short threshold; taps
 * fire once or retarget a lock. FireBullet gates each shot on a cooldown and on PKDemoControl's
 * coin, count and formation checks, then hands it to the callback set in OnInit. OnInit must run
 * before Update, since Update reads the controller. Skill timers started here call back to switch
 * rage, lock or auto off.
 */
using System.Collections;
using UnityEngine;

public class PKFireControl : MonoBehaviour
{
	private bool isPress;
	private float pressDuration;
	/// <summary>
	/// Seconds a press must last before holding turns into continuous fire.
	/// </summary>
	private float pressTimeTolerate = 0.3f;
	private bool weaponCooldowned = true;
	private Vector3 nowPos = new Vector3(560, 300, 0);
	private LayerMask fishMask;

	private IEnumerator autoFireCoroutine;

	private PKDemoControl uiNewGuide;

	private event PKFireControlOnLockDelegate _lockFish;
	private event PKFireControlOnFireDelegate _fire;
	private event PKFireControlOnFireTorpedoDelegate _fireTorpedo;
	private event PKFireControlOnRatateDelegate _rotate;
	
	private void Start()
	{
		// Bit mask for the "Fish" layer, so raycasts hit only fish.
		fishMask = 1 << LayerMask.NameToLayer("Fish");
	}

	void Update()
	{
		// Auto fire aims and fires every frame; FireBullet's cooldown limits the real rate.
		if (uiNewGuide.NowFireStatus.isAutoFire)
		{
			_rotate(nowPos);
			FireBullet(nowPos);
		}
		else if (isPress)
		{
			_rotate(nowPos);
			pressDuration += Time.deltaTime;
			if (pressDuration >= pressTimeTolerate)
			{
				FireBullet(nowPos);
			}
		}
	}

	public void OnInit(PKFireControlOnLockDelegate lockfish, PKFireControlOnFireDelegate userfire, PKFireControlOnFireTorpedoDelegate userfiretorpedo, PKFireControlOnRatateDelegate userrotate, PKDemoControl ng)
	{
		_lockFish = lockfish;
		_fire = userfire;
		_fireTorpedo = userfiretorpedo;
		_rotate = userrotate;
		uiNewGuide = ng;
	}
	
	public void OnPress(bool pressed)
	{
		nowPos = UICamera.currentTouch.pos;
		if (pressed)
		{
			isPress = true;
		}
		else
		{
			OnRelease();
		}
	}

	public void OnRelease()
	{
		isPress = false;
		pressDuration = 0;
	}

	public void OnClick()
	{
		nowPos = UICamera.currentTouch.pos;
		if (uiNewGuide.NowFireStatus.nextShoot == FireAmmoType.Torpedo)
		{
			FireTorpedo(nowPos);
		}
		else
		{
			OnTiggerFireBullet();
		}
	}

	public void OnSetNowPos(Vector3 pos)
	{
		nowPos = pos;
	}

	public void OnTiggerFireBullet(Vector3 pos)
	{
		nowPos = pos;
		FireBullet(nowPos);
	}

	/// <summary>
	/// In lock mode, tapping a different lockable fish switches the lock without firing; any other
	/// tap fires.
	/// </summary>
	private void OnTiggerFireBullet()
	{
		if (uiNewGuide.NowFireStatus.isLockFish)
		{
			FishControl lockFish;
			if (detectOnLockFish(nowPos, out lockFish))
			{
				if (lockFish.id == uiNewGuide.NowFireStatus.lockFishId)
				{
					FireBullet(nowPos);
				}
				else
				{
					_lockFish(lockFish.id);
				}
			}
			else
			{
				FireBullet(nowPos);
			}
		}
		else
		{
			FireBullet(nowPos);
		}
	}

	public void OnDrag()
	{
		nowPos = UICamera.currentTouch.pos;
	}

	/// <summary>
	/// Returns the first raycast hit that has a FishControl, can be locked and is not the current
	/// lock.
	/// </summary>
	private bool detectOnLockFish(Vector3 pos, out FishControl lockFish)
	{
		lockFish = null;
		bool result = false;

		Camera camera = Camera.main;
		RaycastHit[] hits = Physics.RaycastAll(camera.ScreenPointToRay(pos), uiNewGuide.GS.RaycastDistance, fishMask.value);
		if (hits.Length > 0)
		{
			for (int i = 0; i < hits.Length; i++)
			{
				FishControl tempFish = hits[i].collider.GetComponent<FishControl>();
				if (tempFish != null && tempFish.canLock && tempFish.id != uiNewGuide.NowFireStatus.lockFishId)
				{
					lockFish = tempFish;
					result = true;
					break;
				}
			}
		}

		return result;
	}

	private void FireTorpedo(Vector3 pos)
	{
	}

	private void FireBullet(Vector3 pos)
	{
		if (weaponCooldowned && uiNewGuide.IsUserBulletEnough() && uiNewGuide.IsUserUnderFireMaxCount() && !uiNewGuide.SceneStartWithFormaiton)
		{
			StartCoroutine(FireOnce(pos));
		}
	}

	private IEnumerator FireOnce(Vector3 pos)
	{
		if (_fire != null)
		{
			_fire(pos);
		}
		else
		{
			Debug.LogWarning("[Fire Control] FireControlOnFireDelegate not Init!");
		}

		// Blocks further shots until 1 / fireRate seconds have passed.
		weaponCooldowned = false;
		yield return new WaitForSeconds(1 / uiNewGuide.NowFireStatus.fireRate);
		weaponCooldowned = true;
	}

	private IEnumerator SimpleCooldown()
	{
		weaponCooldowned = false;
		yield return new WaitForSeconds(1 / uiNewGuide.NowFireStatus.fireRate);
		weaponCooldowned = true;
	}

	public void StartRageFire()
	{
		StartCoroutine(FireRageCooldown(uiNewGuide.NowFireStatus.rageDuration));
	}

	/// <summary>
	/// Waits out the rage duration, then turns rage off through the controller.
	/// </summary>
	private IEnumerator FireRageCooldown(float duration)
	{
		yield return new WaitForSeconds(duration);
		uiNewGuide.UserOnRage(uiNewGuide.user.userId, false);
	}

	public void StartLockFire()
	{
		StartCoroutine(FireLockCooldown(uiNewGuide.NowFireStatus.lockDuration));
	}

	private IEnumerator FireLockCooldown(float duration)
	{
		yield return new WaitForSeconds(duration);
		uiNewGuide.UserOnUseSkill(SkillType.Lock, false);
	}

	public void StartAutoFire()
	{
		StartCoroutine(FireAutoCooldown(uiNewGuide.NowFireStatus.autoDuration));
	}

	private IEnumerator FireAutoCooldown(float duration)
	{
		yield return new WaitForSeconds(duration);
		uiNewGuide.UserOnUseSkill(SkillType.Auto, false);
	}

	/// <summary>
	/// Ends auto fire and marks the skill button disabled.
	/// </summary>
	public void StopAutoFire()
	{
		if (uiNewGuide.NowFireStatus.isAutoFire)
		{
			uiNewGuide.UserOnUseSkill(SkillType.Auto, false);
			uiNewGuide.skill.SetAuto(SkillStatus.Disabled, true);
		}
	}
}

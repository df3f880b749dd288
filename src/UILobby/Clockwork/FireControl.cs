/*
 * Turns player input into lock, fire, torpedo and rotate requests aimed at nowPos. Press, click
 * and drag update nowPos from the current touch, or the public setters update it directly. OnInit
 * must supply the four callbacks before Update runs in a game state, because Update calls the
 * rotate callback without a check. Update fires every frame in auto-fire mode, or after a 0.3 s
 * hold. FireBullet checks PK state, the cooldown, the bullet count, the fire limit and the
 * formation start, and FireOnce then blocks the next shot for 1 / fireRate seconds. The skill
 * methods start coroutines that switch rage, lock, auto and diamond off after their durations.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class FireControl : MonoBehaviour {

	private bool isPress = false;
	
	/// <summary>
	/// Hold time before continuous fire begins; Update adds to pressDuration and OnRelease resets
	/// it.
	/// </summary>
	float pressTimeTolerate = 0.3f;
	float pressDuration;

	/// <summary>
	/// Cleared by FireOnce and restored after the cooldown; FireBullet does nothing while it is
	/// false.
	/// </summary>
	bool weaponCooldowned = true;

	/// <summary>
	/// Aim point used until the first touch or setter call replaces it.
	/// </summary>
	Vector3 nowPos = new Vector3(560f,300f,0f);

	LayerMask fishMask;

	private event System.Action<string> _lockFish;
	private event System.Action<Vector3> _fire;
	private event System.Action<Vector3> _fireTorpedo;
	private event System.Action<Vector3> _rotate;

	private System.Collections.IEnumerator autoFireCoroutine;

	void Start()
	{
		GameCenter.RegistFireControl(this);
		fishMask = 1 << LayerMask.NameToLayer ("Fish");
	}
	
	void Update()
	{
		// Update stops only when neither the Game state nor the InGame state holds.
		if (!GameCenter.IsState(SystemStatus.Game) && !GameCenter.IsState(SystemGameStatus.InGame))
		{
			return ;
		}

		if(GameCenter.NowFireStatus.isAutoFire)
		{		
			// Auto-fire ignores presses and fires at the last nowPos every frame, and the cooldown
			// in FireBullet limits the actual rate.
			_rotate(nowPos);
			FireBullet (nowPos);
		}		
		else
		if (isPress)
		{
			// Release is also found by polling the mouse buttons, so the hold ends even without a
			// matching OnPress(false).
			if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1) && !Input.GetMouseButton(2))
			{
				isPress = false;
				return ;
			}
			_rotate (nowPos);
			pressDuration += Time.deltaTime;
			// At 60 fps each frame adds about 0.0167 s, so firing starts on about the 18th held
			// frame and then runs each frame the cooldown allows.
			if(pressDuration >= pressTimeTolerate)
			{
				FireBullet(nowPos);
			}
		}
	}	

	public void OnInit(System.Action<string> lockfish , System.Action<Vector3> userfire , System.Action<Vector3> userfiretorpedo , System.Action<Vector3> userrotate)
	{
		_lockFish = lockfish;
		_fire = userfire;
		_fireTorpedo = userfiretorpedo;
		_rotate = userrotate;
	}

	public void OnPress(bool pressed)
	{
		if (GameCenter.NowSceneInfo.isPKScene)
		{
			if (GameCenter.NowFireStatus.isPKUserDead)
			{
				OnRelease();
				return;
			}
		}

		// The aim follows the touch even for a release, before the pressed flag is checked.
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
		pressDuration = 0f;
	}

	public void OnClick()
	{
		if (GameCenter.NowSceneInfo.isPKScene)
		{
			if (GameCenter.NowFireStatus.isPKUserDead)
			{
				return;
			}
		}

		nowPos = UICamera.currentTouch.pos;
		// The next-shot type picks a torpedo; anything else goes through the lock-aware bullet
		// path.
		if(GameCenter.NowFireStatus.nextShoot == FireAmmoType.Torpedo)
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

	/// <summary>
	/// Sets the aim and fires directly, without the lock-switch check done on a click.
	/// </summary>
	public void OnTiggerFireBullet(Vector3 pos)
	{
		nowPos = pos;
		FireBullet (nowPos);
	}

	/// <summary>
	/// In lock mode, a tap on a lockable fish that is not the current target switches the lock and
	/// fires nothing; a tap on no such fish fires a bullet.
	/// </summary>
	private void OnTiggerFireBullet()
	{
		if(GameCenter.NowFireStatus.isLockFish)
		{
			FishControl lockFish;
			if(detectOnLockFish(nowPos , out lockFish))
			{
				if(lockFish.id == GameCenter.NowFireStatus.lockFishId)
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
	/// Casts from the main camera through the screen point into the Fish layer and returns, in
	/// array order, the first lockable fish that is not already the locked target.
	/// </summary>
	private bool detectOnLockFish(Vector3 pos , out FishControl lockFish)
	{
		lockFish = null;
		bool result = false;

		Camera mCamera = Camera.main;


		RaycastHit[] allHit = Physics.RaycastAll(mCamera.ScreenPointToRay(pos) , GameCenter.GS.RaycastDistance , fishMask.value);

		if(allHit.Length > 0)
		{
			for(int i = 0 ; i < allHit.Length ; i ++)
			{
				FishControl tmpfish = allHit[i].collider.GetComponent<FishControl>();
				if(tmpfish != null && tmpfish.canLock && tmpfish.id != GameCenter.NowFireStatus.lockFishId)
				{
					lockFish = tmpfish;
					result = true;
					break;
				}
			}
		}
		return result;
	}

	private void FireTorpedo(Vector3 pos)
	{
		if(_fireTorpedo != null)
		{
			// Torpedoes are held back while the scene starts with a formation.
			if(!GameCenter.SceneStartWithFormaiton)
			_fireTorpedo(pos);
		}
		else
		{
			Debug.LogWarning("[Fire Control] FireControlOnFireTorpedoDelegate not Init!");
		}
	}

	private void FireBullet(Vector3 pos)
	{
		if(GameCenter.NowSceneInfo.isPKScene)
		{
			if(GameCenter.IsPKEnd || GameCenter.NowFireStatus.isPKUserDead)
			{
				return ;
			}
		}
		// All four conditions must hold; otherwise the shot is dropped, not queued.
		if(weaponCooldowned && GameCenter.IsUserBulletEnough() && GameCenter.IsUserUnderFireMaxCount() && !GameCenter.SceneStartWithFormaiton)
			StartCoroutine(FireOnce(pos));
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
			// StartCoroutine runs this body up to the first yield at once, so the flag is already
			// false when FireBullet returns and a second call in the same frame is blocked.
			weaponCooldowned = false;
			yield return new WaitForSeconds(1 / GameCenter.NowFireStatus.fireRate);
			weaponCooldowned = true;
	}

	private IEnumerator SimpleCooldown()
	{
		weaponCooldowned = false;
		yield return new WaitForSeconds(1 / GameCenter.NowFireStatus.fireRate);
		weaponCooldowned = true;
	}

	public void StartRageFire()
	{
		// After rageDuration the current user's rage is switched off through GameCenter.
		StartCoroutine(FireRageCooldown(GameCenter.NowFireStatus.rageDuration));
	}

	IEnumerator FireRageCooldown(float duration)
	{
		yield return new WaitForSeconds(duration);
		GameCenter.UserOnRage(GameCenter.NowUser.userId , false);
	}

	//------------------- Lock skill -----------------
	public void StartLockFire()
	{
		StartCoroutine(FireLockCooldown(GameCenter.NowFireStatus.lockDuration));
	}

	IEnumerator FireLockCooldown(float duration)
	{
		yield return new WaitForSeconds(duration);
		GameCenter.UserOnUseSkill(SkillType.Lock , false);
	}

	//------------ Skills --------------

	public void StartAutoFire()
	{
		StartCoroutine(FireAutoCooldown(GameCenter.NowFireStatus.autoDuration));
	}

	IEnumerator FireAutoCooldown(float duration)
	{
		yield return new WaitForSeconds(duration);
		GameCenter.UserOnUseSkill(SkillType.Auto , false);
	}

	/// <summary>
	/// Acts only while auto-fire is on: it ends the skill and sets its button to Disabled.
	/// </summary>
	public void StopAutoFire()
	{
		if(GameCenter.NowFireStatus.isAutoFire)
		{
			GameCenter.UserOnUseSkill(SkillType.Auto , false);
			GameCenter.SKILL.SetAuto(SkillStatus.Disabled , true);
		}
	}

    public void StartDiamondFire()
    {
        StartCoroutine(FireDiamondCooldown(GameCenter.NowFireStatus.diamondDuration));
    }
    IEnumerator FireDiamondCooldown(float duration)
    {
        yield return new WaitForSeconds(duration);
		// When the server has renewed the diamond skill, the expiry does nothing and the skill
		// stays on.
		if (!GameCenter.GetSkillInfo(SkillType.Diamond).serverRenew)
		{
			GameCenter.UserOnUseSkill(SkillType.Diamond, false);
		}
    }
    public void StopDiamondFire()
    {
		if (GameCenter.NowFireStatus.isDiamondFire && !GameCenter.GetSkillInfo(SkillType.Diamond).serverRenew)
        {
            GameCenter.UserOnUseSkill(SkillType.Diamond, false);
            GameCenter.SKILL.SetDiamond(SkillStatus.Disabled, true);
        }
    }
}

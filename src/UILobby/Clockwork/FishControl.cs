/*
 * Controls one fish: its SWS spline movement, its hit, coin-drop and death animations, the lock
 * target frame and the item sign. OnInit runs after spawning to set the id, info and callbacks,
 * and can start the spline after a delay; the second overload sets no path and adds a
 * before-remove callback. Each Update asks _CheckSelfLocked whether this fish is locked, then
 * shows or hides targetFrame and reports it through _OffScreen when it is off screen. OnDead
 * disables collision and plays the death sequence, which ends in OnRemove; OnRemove calls the
 * callbacks and restores the scale. Fish with isPoolFish set skip Start and Update.
 */
using UnityEngine;
using System.Collections;
using SWS;

public class FishControl : MonoBehaviour {

	public Animator animator;
	
	private System.Action<string> _Remove;
	private System.Action<string> _BeforeRemove;
	private System.Action<string> _OffScreen;
	/// <summary>
	/// Returns true while a point is on screen, as isInScreen shows.
	/// </summary>
	private System.Func<Vector3 , bool> _CheckOffScreen;
	private System.Func<string , bool> _CheckSelfLocked;

	/// <summary>
	/// Set from fish size in OnInit: only Middle and Large fish can be locked.
	/// </summary>
	public bool canLock;
	private bool isLock;
	public int lockWeight;
	public string id;
	public string fishType;

	public FishInfo fishInfo;

	private splineMove sm;
	
	private bool hasSplineMove = false;
	private float delayTime = 0;

	/// <summary>
	/// When set, isInScreen tests every BoxCollider and makes the first on-screen one the main
	/// collider, which the lock frame and steering bullets then use.
	/// </summary>
	public bool IsMultipleColliders = false;
	public bool IsAlterIdForCoinDropShow;
	public string coinDropShowId;
	public BoxCollider MainBoxCollider;
	private BoxCollider[] BoxColliderList;
	public bool IsMultipleStatus = false;
	public GameObject[] fishStatusEffectList;
	public int fishStatus;

	private bool hasBeforeRemove;

	//fish lock
	public Transform targetFrame;

	//fish items
	public Transform chain;
	public Transform similar;
	public SpriteRenderer dropItem;

	private Vector3 oriScale;

	//fish sound
	public AudioClip fishBeHitSound;
	public AudioClip fishDeadSound;

	/// <summary>
	/// Cleared by OnDead; a bullet locked on this fish drops its lock when it sees false.
	/// </summary>
	public bool canCollider = true;

	void Awake()
	{
		// Collider and scale are cached in Awake so OnInit and OnRemove can use them on every
		// reuse.
		MainBoxCollider = gameObject.GetComponent<BoxCollider>();
		oriScale = transform.localScale;
	}

	// Use this for initialization
	void Start () {
		if(isPoolFish)
		{
			return;
		}
		sm = gameObject.GetComponent<splineMove>();
		if (sm == null)
		{
			sm = gameObject.AddComponent<splineMove>();
		}
	}

	// Update is called once per frame
	void Update () {
		if(isPoolFish)
		{
			return;
		}
		// Lock state is asked for again every frame; with no callback the fish is never locked.
		isLock = (_CheckSelfLocked == null) ? false : _CheckSelfLocked(id);
		if (isLock)
		{
			// A locked fish that leaves the screen is reported and its frame hidden. OnLock runs
			// only when the frame is first shown, so the frame is placed once at that moment.
			if (!_CheckOffScreen(MainBoxCollider.bounds.center))
			{
				_OffScreen(id);
				if (isLockedShow)
				{
					OnLockBlur();
				}
			}
			else
			{
				if (!isLockedShow)
				{
					OnLock();
				}
			}
		}
		else
		{
			if (isLockedShow)
			{
				OnLockBlur();
			}
		}
	}

	public void OnInit(string fishid ,SWS.PathManager path , float fishDelay , float fishSpeed , FishInfo info, int itemsign , System.Action<string> onremove , System.Action<string> onOffScreen , System.Func<Vector3 , bool> onCheckOffScreen , System.Func<string,bool> onCheckSelfLocked)
	{
		id = fishid;
		fishInfo = info;
		// Reads fishInfo, so info must not be null.
		canLock = isCanLock();
		lockWeight = fishInfo.value;
		fishType = fishInfo.id;
		itemSign = itemsign;

		setItemSign(itemsign);

		// Turns collision back on after a previous OnDead, since the same object can be reused.
		MainBoxCollider.enabled = true;
		canCollider = true;


		_Remove = onremove;
		_CheckOffScreen = onCheckOffScreen;
		_OffScreen = onOffScreen;
		_CheckSelfLocked = onCheckSelfLocked;

		isDeadFish = false;

		hasSplineMove = false;

		// Without a path no spline is started and hasSplineMove stays false, so OnDead skips
		// sm.Stop.
		if (path != null)
		{
			sm = gameObject.GetComponent<splineMove>();
			if (sm == null)
			{
				sm = gameObject.AddComponent<splineMove>();
			}
			sm.pathContainer = path;
			delayTime = fishDelay;
			sm.speed = fishSpeed;
			sm.sendReachMessage = true;
			
			startMove ();
			
			hasSplineMove = true;
		}
		hasBeforeRemove = false;
		isSpeedUp = false;
		
		//if is boss..
		if(isInOutWithBloom)
		{
			GameCenter.UIGAME.SetBossEffect(true);
			GameCenter.TIMER.StartBloomEffectIn();
		}
	}
	
	public void OnInit(string fishId , FishInfo info , int itemsign , System.Action<string> onremove , System.Action<string> onOffScreen , System.Func<Vector3 , bool> onCheckOffScreen , System.Func<string,bool> onCheckSelfLocked , System.Action<string> onBeforeRemove)
	{
		// The null cast picks the path overload. hasBeforeRemove is set only afterward, because
		// that call resets it to false.
		OnInit (fishId , (SWS.PathManager)null , 0f , 0f ,  info , itemsign , onremove , onOffScreen , onCheckOffScreen , onCheckSelfLocked);
		hasBeforeRemove = true;
		_BeforeRemove = onBeforeRemove;
	}

	/// <summary>
	/// 魚被射擊時觸發的事件。
	/// </summary>
	public void OnHit()
	{
		if (animator != null)
		{
			// Reacts only while a swim-tagged state plays, so hits during the hit animation add
			// nothing.
			if (animator.GetCurrentAnimatorStateInfo(0).IsTag("swim"))
			{
				animator.SetBool ("hit" , true);
				animator.SetBool ("swim" , false);
				StartCoroutine (waitHitFinish());
			}
		}
	}

	//fish drop coin
	public void OnDropCoin()
	{
		StartCoroutine (waitDropCoin());
	}

	/// <summary>
	/// Lock fish.
	/// </summary>
	public void OnLock()
	{
		if (targetFrame == null)
		{
			return;
		}
		if (!targetFrame.gameObject.activeSelf)
		{
			targetFrame.gameObject.SetActive(true);
		}
		targetFrame.position = MainBoxCollider.transform.position;
		isLockedShow = true;
	}

	/// <summary>
	/// Blur lock fish.
	/// </summary>
	public void OnLockBlur()
	{
		if (targetFrame == null)
		{
			return;
		}
		if (targetFrame.gameObject.activeSelf)
		{
			targetFrame.gameObject.SetActive(false);
		}
		isLockedShow = false;
	}

	public bool isDeadFish = false;
	public int itemSign;

	public void OnDead()
	{
		if(SoundManager.getInstance() != null)
		{
			SoundManager.getInstance().PlayFishDeadSoundEffect(fishDeadSound);
			
            // Only fish type F031 also ends the boss sound effect.
            if(fishType == "F031")
            {
                SoundManager.getInstance().BossSoundEffectEnd();
            }
		}

		hideSpecialSign();
		
		isDeadFish = true;
		OnLockBlur();
		_OffScreen(id);
		if (hasSplineMove)
		{	
			sm.Stop();
		}
		// With the collider off, bullet raycasts no longer find the dying fish.
		MainBoxCollider.enabled = false;
		
		canCollider = false;
		
		StartCoroutine(waitDie());
	}

	public void OnRemove()
	{
		if (hasBeforeRemove)
		{
			_BeforeRemove(id);
		}
		// Stops the shrink tween from waitDie and restores the cached scale before the remove
		// callback gets the fish.
		iTween.Stop (gameObject);
		transform.localScale = oriScale;
		_Remove(id);
		
		if(isInOutWithBloom)
		{
			GameCenter.UIGAME.SetBossEffect(false);
			GameCenter.TIMER.StartBloomEffectOut();
		}
		
	}

	public void OnSpeedUp(int speed)
	{
		isSpeedUp = true;
		// Needs sm, which Start or OnInit with a path provides.
		sm.ChangeSpeed(speed);
	}

	public bool isInOutWithBloom = false;

	private void startMove()
	{
		StartCoroutine(waitStartMove());
	}

	IEnumerator waitStartMove()
	{
		// fishDelay from OnInit staggers the start along the path.
		yield return new WaitForSeconds (delayTime);
		sm.StartMove();
	}

	private bool isCanLock()
	{
		return 	fishInfo.size == FishSizeType.Middle || fishInfo.size == FishSizeType.Large;
	}

	public bool isSpeedUp = false;

	public bool isPoolFish = false;

	private bool isLockedShow = false;

	/// <summary>
	/// 判斷魚體中心點為判斷指標，若不在螢幕內就判斷為移出。
	/// </summary>
	public bool isInScreen()
	{
		if (MainBoxCollider == null || _CheckOffScreen == null)
		{
			return false;
		}

		if (IsMultipleColliders)
		{
			// The colliders are fetched again on each call, and MainBoxCollider may change as a
			// side effect.
			BoxColliderList = gameObject.GetComponents<BoxCollider>();

			foreach(BoxCollider bc in BoxColliderList)
			{
				if(_CheckOffScreen(bc.bounds.center))
				{
					MainBoxCollider = bc;
					return true;
				}
			}

			return false;
		}

		return _CheckOffScreen(MainBoxCollider.bounds.center);
	}

	public bool IsLock()
	{
		return isLock;
	}

	/// <summary>
	/// Ending the path removes the fish the same way as after death, without the death animation.
	/// </summary>
	public void ReachedEnd()
	{
		OnLockBlur();
		OnRemove();
	}

	/// <summary>
	/// With an animator, the coroutine waits for the dead-tagged state, then for 80% of it, and
	/// shrinks the fish to zero over 0.5 s. Without an animator it waits 1.2 s. Both paths end in
	/// OnRemove.
	/// </summary>
	IEnumerator waitDie()
	{
		if (animator != null)
		{
			animator.SetBool("dead" , true);
			while (!animator.GetCurrentAnimatorStateInfo(0).IsTag("dead"))
			{
				yield return null;
			}
			while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.8)
			{
				yield return null;
			}
			iTween.ScaleBy(gameObject, iTween.Hash("amount", Vector3.zero,"time", 0.5f, "easetype", iTween.EaseType.easeInSine));
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			yield return new WaitForSeconds (1.2f);
		}
		OnRemove();
	}

	//---------------object Pool-------------------
	//since parent doesn't active can't call event unless set it manually.
	public void OnSpawned()
	{
		// Parked at (-1000,-1000) so a freshly spawned fish is out of view until it is placed.
		transform.position = new Vector3(-1000,-1000,0);
		transform.localScale = oriScale;
	}

	public void OnDespawned()
	{
	}
	//---------------------------------------------

	IEnumerator waitHitFinish()
	{
		// The coroutine waits for the animator to leave swim. If the hit state follows, it waits
		// until that ends or death begins before restoring swim.
		while (animator.GetCurrentAnimatorStateInfo(0).IsTag("swim"))
		{
			yield return null;
		}
		if (animator.GetCurrentAnimatorStateInfo(0).IsTag("beHit"))
		{
			while (!animator.GetBool("dead") && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
			{
				yield return null;
			}
			animator.SetBool("hit" , false);
			animator.SetBool ("swim" , true);
		}
	}

	//fish drop coin
	IEnumerator waitDropCoin()
	{
		if (animator != null)
		{
			// Clearing swim and setting rotate moves the animator into the drop-coin state; the
			// coroutine waits for it to finish and then restores swim.
			animator.SetBool("swim" , false);
			animator.SetBool("rotate" , true);
			while (!animator.GetCurrentAnimatorStateInfo(0).IsTag("dropCoin"))
			{
				yield return null;
			}
			while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
			{
				yield return null;
			}
			animator.SetBool("hit" , false);
			animator.SetBool("rotate" , false);
			animator.SetBool ("swim" , true);
		}
	}

	public void setItemSign(int sign)
	{
		if (dropItem != null)
		{
			// Sign 0 hides all markers. Signs 5 and 6 show the chain or similar marker. Any other
			// sign shows the sprite from GameCenter.GD, or hides the marker when there is none.
			if(sign == 0)
			{
				dropItem.gameObject.SetActive(false);
				chain.gameObject.SetActive(false);
				similar.gameObject.SetActive(false);
			}
			else
			{
				hideSpecialSign();
				switch(sign)
				{
				case 5:
					chain.gameObject.SetActive((sign == 5));
					dropItem.gameObject.SetActive(false);
					break;
				case 6:
					similar.gameObject.SetActive((sign == 6));
					dropItem.gameObject.SetActive(false);
					break;
				default:
					if (GameCenter.GD.GetFishItemSign(sign) != null)
					{
						dropItem.gameObject.SetActive(true);
						dropItem.sprite = GameCenter.GD.GetFishItemSign(sign);
					}
					else
					{
						dropItem.gameObject.SetActive(false);
					}
					break;
				}
			}
		}
	}

	private void hideSpecialSign()
	{
		if (dropItem == null)
		{
			return;
		}
		dropItem.gameObject.SetActive(false);
		chain.gameObject.SetActive(false);
		similar.gameObject.SetActive(false);
	}
	
	public void changeStatus(int outStatus)
	{
		if(!IsMultipleStatus)
		{
			return;
		}
		
		// -1 selects the last entry and any index past the end wraps to 0; with 3 entries, -1
		// gives 2 and 5 gives 0.
		int idx = outStatus;
		
		if(idx == -1)
		{
			idx = (fishStatusEffectList.Length - 1);
		}
		
		if(idx >= fishStatusEffectList.Length)
		{
			idx = 0;
		}
		
		// Every effect is switched off first, so exactly one stays active when its slot is set.
		foreach(GameObject go in fishStatusEffectList)
		{
			if(go != null)
				go.SetActive(false);
		}
		
		if(fishStatusEffectList[idx] != null)
		fishStatusEffectList[idx].SetActive(true);
		
	}
}

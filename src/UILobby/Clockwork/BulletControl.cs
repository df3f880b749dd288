/*
 * Moves a fired bullet every frame, either in a straight line that bounces off the screen edges
 * set in the game settings or steering toward a locked fish once turning is allowed. init must be
 * called after spawning to supply the direction, speed, lock target and callbacks for net checks,
 * hit reporting, screen tests and pooling. Each Update steers first, then checkCollider casts a
 * ray along +Z into the Fish layer, and a valid hit goes to onHit. onHit plays a pooled net
 * particle, returns the bullet to its pool and reports the hit through the callbacks.
 */
using UnityEngine;
using System.Collections;

public class BulletControl : MonoBehaviour {

	public Transform fishNetPrefab;

	private int colliderType;
	private Vector3 direction;
	private float speed;

	private bool isLock;
	private FishControl lockFish;
	private TorpedoType torpedoType;
	private Vector3 targetPos;
	private float lastDistance;
	private float deltaDistance;
	private string bulletId;
	private LayerMask fishmask;
	private float netSize;
	private FishControl hittedFish;

	/// <summary>
	/// Given the hit position, netSize and the fish that was struck, returns the fish caught in the
	/// net; onHit uses it only for unlocked bullets.
	/// </summary>
	private System.Func<Vector3 , float , FishControl , FishControl[]> _checkNetFish;
	private System.Action<string , string> _reportHit;
	/// <summary>
	/// Returns true while a point is on screen; Update bounces the bullet only when it returns
	/// false.
	/// </summary>
	private System.Func<Vector3,bool> _CheckOffScreen;
	private System.Func<SystemPoolType , Transform , Transform> _GetFromtoPool;
	private System.Action<SystemPoolType , Transform> _PutIntoPool;

	/// <summary>
	/// Gates steering toward the locked fish; init sets it at once or through waitTurn after a
	/// short delay.
	/// </summary>
	private bool mStartTurn = false;
	private int batteryIndex = 0;

	private GameSetting GS;

	void Awake ()
	{
		// Supplies screenEdge for bouncing and RaycastDistance for hit tests, so it must load
		// before the first Update.
		GS = Resources.Load ("Database/GameSetting") as GameSetting;
	}

	// Use this for initialization
	void Start () {
		// Mask with only the "Fish" layer bit set, so checkCollider ignores every other layer.
		fishmask = 1 << LayerMask.NameToLayer ("Fish");
	}
	
	// Update is called once per frame
	void Update () {
		if (!isLock) {
			// Only one axis flips per frame, and only while the bullet is beyond an edge and still
			// heading outward. For example, x below maxLeft with direction (-0.6, 0.8) becomes
			// (0.6, 0.8); the sign test keeps it from flipping back on the next frame while it is
			// still outside.
			if (!_CheckOffScreen (transform.position)) {
				if ((transform.position.x < GS.screenEdge.maxLeft && direction.x < 0) || (transform.position.x > GS.screenEdge.maxRight && direction.x > 0)) {
					direction = new Vector3 (-direction.x, direction.y, 0);
				} else if ((transform.position.y < GS.screenEdge.maxBack && direction.y < 0) || (transform.position.y > GS.screenEdge.maxForward && direction.y > 0)) {
					direction = new Vector3 (direction.x, -direction.y, 0);
				}
				setRotation (direction);
			}
		} else {
			// Once the locked fish can no longer collide (OnDead clears canCollider), the lock
			// drops and the bullet keeps its last direction.
			if (lockFish.canCollider)  {
				if (mStartTurn) {
					Vector3 tempPos = lockFish.MainBoxCollider.bounds.center;
					//如果有開外掛導致自動鎖定的魚體，位置處於Z軸時會導致鎖定功能失效，這裡先強制把Z軸固定為 0。
					Vector3 nextPos = new Vector3(tempPos.x , tempPos.y , 0);
					Vector3 tempDirection = nextPos - transform.position;
					// Normalized so the bullet moves at speed units per second however far away
					// the fish is.
					direction = new Vector3 (tempDirection.x, tempDirection.y , 0).normalized;
					setRotation (direction);	
				}
			} else {
				isLock = false;
			}		
		}
		// Collision runs before the move, so a hit pools the bullet at the spot it occupied this
		// frame.
		checkCollider ();
		// World space keeps the travel along direction whatever rotation setRotation has applied.
		transform.Translate (speed * direction * Time.deltaTime, Space.World);
	}

	/// <summary>
	/// Update calls the off-screen callback and, when locked, reads lockFish, so init must run
	/// before the bullet's first frame and lockFish must be set whenever _isLock is true.
	/// </summary>
	public void init(Vector3 _direction , float _speed , bool _isLock , FishControl _lockFish , string _bulletId , float _netSize , int _batteryIndex ,
		System.Func<Vector3 , float ,FishControl , FishControl[]> onchecknetfish ,
		System.Action<string , string> onreporthit ,
		System.Func<Vector3,bool> checkOffScreen,
		System.Func<SystemPoolType , Transform , Transform> getfromtoPool,
		System.Action<SystemPoolType , Transform> putIntoPool)
	{
		direction = _direction;
		speed = _speed;
		isLock = _isLock;
		lockFish = _lockFish;
		bulletId = _bulletId;
		netSize = _netSize;
		batteryIndex = _batteryIndex;
		_checkNetFish = onchecknetfish;
		_reportHit = onreporthit;
		_CheckOffScreen = checkOffScreen;
		_GetFromtoPool = getfromtoPool;
		_PutIntoPool = putIntoPool;
		if(isLock)
		{
			// On battery 1 the bullet flies 0.075 s along its fired direction before it starts
			// turning; on any other battery it steers from the first frame.
			if(batteryIndex == 1)
			{
				mStartTurn = false;
				StartCoroutine(waitTurn());
			}
			else
			{
				mStartTurn = true;
			}
		}
	}

	private void checkCollider()
	{				
		// Ray starts at the bullet and points along world +Z up to RaycastDistance, so it finds
		// fish lying behind the bullet's screen position.
		RaycastHit[] hit = Physics.RaycastAll (transform.position , Vector3.forward , GS.RaycastDistance , fishmask);

		//Raycast hits.
		if(hit.Length > 0)
		{
			//If is lock Shoot hits all , if not just hit the first hit(target)
			int count = isLock ? hit.Length : 1; 
			for (int i = 0; i < count; i++)
			{
				if (hit[i].point.z < GS.RaycastDistance)
				{
					// Every collider on the Fish layer is expected to carry a FishControl.
					FishControl f = hit[i].collider.gameObject.GetComponent<FishControl> ();

					// A sped-up fish is never hit; if it was the locked target, the bullet
					// releases the lock and flies straight on.
					if (f.isSpeedUp)
					{
						if (isLock && f.id == lockFish.id)
						{
							isLock = false;
						}
					}
					else
					if (isLock && f.id == lockFish.id)
					{
						f.OnHit();
						hittedFish = f;
                        onHit(transform.position);
					}
					else
					//Hit free fish when not lock fish.
					if (!isLock)
					{
						f.OnHit();
						hittedFish = f;
                        onHit(transform.position);
					}	
				}		
			}
		}
	}	

    /// <summary>
    /// A locked bullet reports its target's id. An unlocked bullet asks _checkNetFish for the fish
    /// inside the net and calls OnHit on each. It then reports one of them at random, or a null id
    /// when the net is empty.
    /// </summary>
    private void onHit(Vector3 pos)
	{
        playFishNetParticle(pos);

		//if using bullet from object pool
		if(gameObject.activeSelf)
		{
			_PutIntoPool(SystemPoolType.BulletPool , transform);
		}
		if(isLock)
		{
			// A hit is reported only when the bullet has an id and a report callback exists.
			if(bulletId != null)
			if(_reportHit != null)
			{
				_reportHit(lockFish.id , bulletId);
			}
		}
		else
		{
			if(_checkNetFish != null)
			{
				FishControl[] hitfish = _checkNetFish(pos , netSize , hittedFish);
				if(hitfish.Length > 0)
				{
					foreach(FishControl f in hitfish)
					{
						f.OnHit();
					}
					if(bulletId != null)
					if(_reportHit != null)
					{
						// The integer Random.Range excludes its upper bound, so with 3 fish it
						// picks index 0, 1 or 2.
						_reportHit(hitfish[Random.Range(0,hitfish.Length)].id , bulletId);
					}
				}
				else
				{
					if(bulletId != null)
					if(_reportHit != null)
					{
						_reportHit(null , bulletId);
					}
				}
			}		
		}
	}
	
	/// <summary>
	/// 動畫集中於NET分類裡使用，紀錄起來之後可以直接叫用。
	/// </summary>
	/// <param name="pos">Position.</param>
	private void playFishNetParticle(Vector3 pos)
	{
		// The particle is taken from the pool by prefab, moved to the hit point and played, and
		// UIParticle.waitPlayEnd is then called on it.
		Transform fnp = _GetFromtoPool (SystemPoolType.ParticlePool , fishNetPrefab);
		fnp.position = pos;
		fnp.GetComponent<ParticleSystem> ().Play ();
		fnp.GetComponent<UIParticle> ().waitPlayEnd ();
	}

	/// <summary>
	/// Sets the rotation.
	/// </summary>
	/// <param name="direction">Direction.</param>
	private void setRotation(Vector3 direction)
	{
		// Angle in degrees from +Y toward +X, using 3.14159 for pi. For (1,1), atan(1) gives 45
		// and the rotation is -45; for (1,-1), atan(-1) gives -45, plus 180 is 135. A y of 0 with
		// nonzero x gives ±90, not NaN.
		float angle = (Mathf.Atan(direction.x / direction.y)) * 180 / 3.14159f;
		if(direction.y < 0)
		{
			angle += 180;
		}

		if(float.IsNaN(angle))
		{
			Debug.LogWarning("[Bullet Control] Rotote Bullet Error! ");
			// a zero direction gives a NaN angle , disable this bullet!!
			if(gameObject.activeSelf)
			{
				_PutIntoPool(SystemPoolType.BulletPool , transform);
			}
            return;
		}
        else
        {
            // Negated because the angle is measured clockwise from up, while positive Z rotation
            // turns counterclockwise.
            transform.localEulerAngles = new Vector3(0, 0, -angle);
        }
	}

    private IEnumerator waitTurn()
    {
        yield return new WaitForSeconds(0.075f);
        mStartTurn = true;
    }
}

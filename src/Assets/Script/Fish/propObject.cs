/*
 * Keeps an item sign readable on its parent by clearing its world rotation each LateUpdate. In the
 * FishPool state it applies a per-stage local offset and scale. Otherwise it sits above the parent
 * BoxCollider's center. Start caches that collider and sets the out-of-pool scale once.
 */
using UnityEngine;

public class propObject : MonoBehaviour 
{
    public Vector3 itemSignPos;
    public Vector3 itemSignScale;
    /// <summary>
    /// Indexed by stage (0 Baby, 1 Adult, 2 Old); a missing entry leaves the sign where it was.
    /// </summary>
    public FishItemSignPosWithScale[] posWithScale;
    public PoolFishStage fishStage;
    
    private BoxCollider colliderBox;
    private Vector3 colliderCenter;
    private Transform helpNode;
    
	void Start () 
	{
        colliderBox = ((Transform)this.transform.parent).GetComponent<BoxCollider>();
		if(!GameCenter.IsState(SystemStatus.FishPool))
        {
            // A zero itemSignScale counts as unset, and the current scale is enlarged by 10%
            // instead.
            if(itemSignScale != Vector3.zero)
            {
                transform.localScale = itemSignScale;
            }
            else
            {
                transform.localScale *= 1.1f;
            }
        }
	}
	
	void Update ()
    {
	}
	
	void LateUpdate ()
    {
        // Done in LateUpdate so the collider is read after this frame's movement and the parent's
        // rotation is then overridden.
        colliderCenter = colliderBox.bounds.center;
        if(GameCenter.IsState(SystemStatus.FishPool))
        {
            switch(fishStage)
            {
                case PoolFishStage.Baby:
                    if(posWithScale.Length > 0)
                    {
                        transform.localPosition = posWithScale[0].signPos;
                        transform.localScale = Vector3.one * posWithScale[0].signScale;
                    }
                    break;
                case PoolFishStage.Adult:
                    if(posWithScale.Length > 1)
                    {
                        transform.localPosition = posWithScale[1].signPos;
                        transform.localScale = Vector3.one * posWithScale[1].signScale;
                    }
                    break;
                case PoolFishStage.Old:
                    if(posWithScale.Length > 2)
                    {
                        transform.localPosition = posWithScale[2].signPos;
                        transform.localScale = Vector3.one * posWithScale[2].signScale;
                    }
                    break;
            }
        }
        else
        {
            // An itemSignPos.y of 0 or less falls back to 4 units above the center; z is set 15
            // below the center's z.
            transform.position = new Vector3(colliderCenter.x + itemSignPos.x, 
                                             colliderCenter.y + (itemSignPos.y > 0 ? itemSignPos.y : 4f), 
                                             colliderCenter.z - 15);
        }
        transform.eulerAngles = Vector3.zero;
	}
}

/*
 * Each LateUpdate centers this frame on the parent FishControl's main collider, flattened to z 0
 * and unrotated.
 */
using UnityEngine;

public class targetFrameObject : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update ()
    {
	}
	
	void LateUpdate ()
    {
        Vector3 colliderCenter = ((Transform)this.transform.parent).GetComponent<FishControl>().MainBoxCollider.bounds.center;
        this.transform.position = new Vector3(colliderCenter.x, colliderCenter.y, 0);
        
        this.transform.eulerAngles = Vector3.zero;
	}
}

/*
 * Each LateUpdate pins this object to its parent BoxCollider's center, 15 units further on z, with
 * world rotation cleared so it does not turn with the parent.
 */
using UnityEngine;

public class specialCircleObject : MonoBehaviour 
{
    private BoxCollider colliderBox;
    private Vector3 colliderCenter;
    
	void Start () 
	{
        colliderBox = ((Transform)this.transform.parent).GetComponent<BoxCollider>();
	}
	
	void Update ()
    {
	}
	
	void LateUpdate ()
    {
        colliderCenter = colliderBox.bounds.center;
        transform.position = new Vector3(colliderCenter.x, colliderCenter.y, colliderCenter.z + 15);
        
        transform.eulerAngles = Vector3.zero;
	}
}

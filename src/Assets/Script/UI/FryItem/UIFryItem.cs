/*
 * Fry slot that adds nothing to UIItem; UIFishPound fills it and handles its clicks.
 */
using UnityEngine;

public class UIFryItem : UIItem 
{

	void Start () 
	{
	
	}


}

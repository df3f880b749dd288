/*
 * UIItem subtype with a bgr object; its Start and Update are empty.
 */
using UnityEngine;

public class UIGetItem : UIItem {

    public GameObject bgr;

    void Start ()
	{
	
	}

    void Update()
    {
    
    }
}

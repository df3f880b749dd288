using UnityEngine;

public class SmallGameSlotMachinesResultIconAnimation : MonoBehaviour
{
    public bool isDoAnimation = false;
    public UISprite obj;
    public int myIndex = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // While the flag stays set, a new closeAnimation is scheduled each frame, each 2 seconds
	    // out.
	    if(isDoAnimation)
        {
            Invoke("closeAnimation",2f);
        }
	}

    public void closeAnimation()
    {
        // myIndex follows "ButtonStake_0", so 3 gives "ButtonStake_03".
        obj.spriteName = "ButtonStake_0" + myIndex;
        isDoAnimation = false;
    }
}

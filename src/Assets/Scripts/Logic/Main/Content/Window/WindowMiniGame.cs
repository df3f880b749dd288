using UnityEngine;

public class WindowMiniGame : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void gotoGame(int type)
    {
        // The loading indicator starts before the message goes out; type is sent as the only
        // argument.
        GameCenter.WINDOW.LoadingStart();
        GameCenter.POST.MsgOut(NetMessageType.SmallGameInto, new object[] { type });
    }
}

/*
 * Test hook for entering a small game. Start registers this client with GameCenter.POST under
 * "samllGame_into". Ticking startTest sends one SmallGameInto request carrying testGameId. A reply
 * whose status parses as 0 creates a new GameObject with a
 * PostOfficeClientForSmallGameSlotMachines marked isOnTest.
 */
using UnityEngine;
using System.Collections;

public class SmallGameTester : PostOfficeClient {

    public int testGameId;
    public bool startTest;

	// Use this for initialization
	void Start () {
        GameCenter.POST.RegistPostOfficeClient("samllGame_into", this);
	}

    // Update is called once per frame
	void Update () {
        if (startTest)
        {
            // Cleared before sending, so each tick sends exactly one request.
            startTest = false;
            GameCenter.POST.MsgOut(NetMessageType.SmallGameInto ,new object[]{testGameId});
        }
	}

    public override void onMessage(string typeId, System.Collections.Hashtable msg)
    {
        switch (typeId)
        {
            case "samllGame_into":
                onMsgSmallGameInto(msg);
                break;
        }
    }

    void onMsgSmallGameInto(System.Collections.Hashtable msg)
    {
        int success = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        if (success == 0)
        {
            GameObject go = new GameObject("Small Game Solt Mechines");
            PostOfficeClientForSmallGameSlotMachines og = go.AddComponent<PostOfficeClientForSmallGameSlotMachines>();
            og.isOnTest = true;
        }
    }
}

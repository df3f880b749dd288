/*
 * Controls game-scene windows: it registers itself with GameCenter in Awake and opens or closes
 * the chat, lucky draw and PVP windows around the shared openWindow/closeWindow calls. PVP data is
 * requested from GameCenter and handled in the ResultFor overrides, which open the PVP window and
 * pass the data on. OnRefreshSpecial pushes refreshed shop and leaderboard data only into windows
 * that are currently visible.
 */
using UnityEngine;

public class GameWindowControl : WindowControl {

    public WindowLuckyDraw windowLuckyDraw;
    public WindowDrawResult windowDrawResult;

    public WindowChat windowChat;
    public WindowPVP windowPVP;

    void Awake()
    {
        // Registering in Awake, which runs before Start, makes this controller known to GameCenter
        // as early as possible.
        GameCenter.RegistUIWindow(this);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public override void ResetWindowActive()
    {
        // Closes the PK and grand subviews before hiding the PVP window itself.
        windowPVP.ClosePKGame();
        windowPVP.ClosePVPGrand();
        windowPVP.gameObject.SetActive(false);
    }
    public override void OnRefreshSpecial(WindowType type, params object[] list)
    {
        switch (type)
        {
            case WindowType.ShopWindow:
                if (windowShop.gameObject.activeSelf)
                {
                    windowShop.UpdateItems();
                    // The loading state ends only after the visible shop has redrawn its items.
                    GameCenter.WINDOW.LoadingEnd();
                }
                break;
            case WindowType.TopBoardDayBox:
                if (windowPVP.pkGame.gameObject.activeSelf)
                {
                    // The list must hold a TopBoardDayType, a TopBoardInfo array and a
                    // TopBoardInfo in that order, otherwise the casts or indexing throw.
                    windowPVP.pkGame.ShowPKTopBoard((TopBoardDayType)list[0], (TopBoardInfo[])list[1], (TopBoardInfo)list[2]);
                }
                break;
        }
    }

    public override void OnOpenWindowSpecial(WindowType type, params object[] list)
    {
        switch (type)
        {
            case WindowType.WindowItemBuffList:
                break;
        }
    }

    public void openWindowChat()
    {
        openWindow();
        windowChat.gameObject.SetActive(true);
        iTween.ScaleFrom(windowChat.gameObject, iTween.Hash("scale", Vector3.one / 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBounce));
    }

    public void openWindowLuckyDraw() {
        openWindow();
        windowLuckyDraw.gameObject.SetActive(true);
        iTween.ScaleFrom(windowLuckyDraw.gameObject, iTween.Hash("scale", Vector3.one / 10.0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBounce));
        windowLuckyDraw.ShowLuckDraw();

    }

    public void closeWindowChat()
    {
        closeWindow();
        windowChat.gameObject.SetActive(false);
    }

    public void closeWindowLuckyDraw()
    {
        closeWindow();
        windowLuckyDraw.gameObject.SetActive(false);
    }

    public void openWindowResult(IdWithCount iwc)
    {
        // Shows the draw result without calling openWindow, unlike the other open methods here.
        windowDrawResult.ShowResult(iwc);
    }

    public void openPVPGrand()
    {
        openWindow();
        windowPVP.gameObject.SetActive(true);
        if (windowPVP.gameObject.activeSelf)
        {
            GameCenter.GetPvpGrandInfo();
        }
    }
    public void openPKGame()
    {
        // Only sends the request; the PVP window is opened in ResultForPKTicketInfo.
        GameCenter.CheckPKTicketInfo();
    }
    public override void ResultForPKTicketInfo(PKTicketInfo[] infos, int index = 11)
    {
        openWindow();
        windowPVP.gameObject.SetActive(true);
        if (windowPVP.gameObject.activeSelf)
        {
            windowPVP.ResultForPKTicketInfo(infos,index);
        }
    }

    public override void ResultForPVPGrandInfo(PvpGrandQueryInfo info)
    {
        windowPVP.ResultForPVPGrandInfo(info);
    }
}

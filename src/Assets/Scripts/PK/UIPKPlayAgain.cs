/*
 * Shows the play-again offer after a PK match. Update polls GameCenter.RestartPKTicketInfo and,
 * the first time it is non-null, passes it to CheckPKRestart. CheckPKRestart lays out the entry
 * cost, enables the button only for status 0 and sets a status message. RestartPK forwards the
 * click to GameCenter.
 */
using UnityEngine;

public class UIPKPlayAgain : MonoBehaviour {

    public UIButton buttonPlayAgain;
    public UILabel buttonJoinLabel;
    public UILabel statusLabel;
    public UIItem ticketItem;
    public UIItem coinItem;
    public PKTicketInfo nowTicketInfo;

    private bool isShowing;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // isShowing is only ever set to true here, so the restart info is picked up once for this
        // component's life.
        if (!isShowing)
        {
            if(GameCenter.RestartPKTicketInfo != null)
            {
                isShowing = true;
                CheckPKRestart(GameCenter.RestartPKTicketInfo);
            }
        }
	}

    public void CheckPKRestart(PKTicketInfo info)
    {
        nowTicketInfo = info;
        // The cost layout matches the lobby: two tickets put the ticket at x -105 and the coin at
        // x 55, one centres whichever item applies, and none shows the free label instead.
        if (info.tickets.Length > 0)
        {
            if (info.tickets.Length == 2)
            {
                coinItem.gameObject.SetActive(true);
                ticketItem.gameObject.SetActive(true);
                ticketItem.transform.localPosition = new Vector3(-105, 0, 0);
                coinItem.transform.localPosition = new Vector3(55, 0, 0);
                foreach (IdWithCount iwc in info.tickets)
                {
                    if (iwc.id == InventoryItemType.COIN.ToString())
                    {
                        coinItem.UpdateItem(iwc);
                        // The coin cost is shown divided by 10000 with the 万 unit.
                        coinItem.countLabel.text = iwc.count / 10000 + "万";
                    }
                    else
                    {
                        ticketItem.UpdateItem(iwc);
                    }
                }
            }
            else if (info.tickets.Length == 1)
            {
                if (info.tickets[0].id == InventoryItemType.COIN.ToString())
                {
                    coinItem.gameObject.SetActive(true);
                    coinItem.UpdateItem(info.tickets[0]);
                    coinItem.countLabel.text = info.tickets[0].count / 10000 + "万";
                    ticketItem.gameObject.SetActive(false);
                    coinItem.transform.localPosition = Vector3.zero;
                }
                else
                {
                    coinItem.gameObject.SetActive(false);
                    ticketItem.gameObject.SetActive(true);
                    ticketItem.UpdateItem(info.tickets[0]);
                    ticketItem.transform.localPosition = Vector3.zero;
                }
            }
            buttonJoinLabel.gameObject.SetActive(false);
        }
        else
        {
            coinItem.gameObject.SetActive(false);
            ticketItem.gameObject.SetActive(false);
            buttonJoinLabel.gameObject.SetActive(true);
        }

        buttonPlayAgain.isEnabled = info.status == 0;

        // Status -1 shows the not-enough-coins text and -3 and -5 the daily and overall free-entry
        // exhausted texts. 0 and -2 clear the label, while -4 or any other code leaves the
        // previous text.
        switch (info.status)
        {
            case 0:
                statusLabel.text = string.Empty;
                break;
            case -1:
                statusLabel.text = "金币不足！";
                break;
            case -2:
                statusLabel.text = string.Empty;
                break;
            case -3:
                statusLabel.text = GameCenter.DD.GetText("S_PKSignupFreeDayOut");
                break;
            case -4:
                break;
            case -5:
                statusLabel.text = GameCenter.DD.GetText("S_PKSignupFreeAllOut");
                break;
            default:
                break;
        }
    }

    public void RestartPK()
    {
        GameCenter.RestartPK();
    }

}

/*
 * Drives the PK and PVP lobby screen. SetPKGameInfo or an UpdatePKInfo/UpdatePVPInfo handler picks
 * a room index. UpdatePVPInfo then fills the user's rank, tickets, unlock requirement, per-rank
 * rewards and room buttons from GameCenter data. It also finds that room's ticket info in the
 * array given to SetPKTicketInfos and hands it to UpdatePKTicketInfo, and PKStart later acts on
 * that info's status. The component also runs the leaderboard list, a PVP waiting panel and rule
 * panels whose tip pages share one carousel index, while Update mirrors the jackpot display every
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPKGame : MonoBehaviour {
    public UILabel userNameLabel;
    public UISprite userRankIcon;
    public UISprite userRankFrameIcon;
    public UILabel userScoreLabel;
    public UILabel userTicketLabel;
    public UILabel userTicketfragment;

    public UILabel requireLabel;

    public UIItem freeCostItem;
    public UIItem maxCostItem;
    public UILabel maxCostTipLabel;
    public UILabel playerLabel;

    public UIItem ticketItem;
    public UIItem coinItem;
    public UILabel[] timeLabels;
    public UILabel[] ruleTimeLabels;
    public UIPKReward[] rewards;

    public UIButton[] buttons;
    public UIButton buttonJoin;
    public UILabel buttonJoinLabel;
    public UISprite buttonJoinTipSp;
    public GameObject waitJoinHolder;
    public UILabel playerCountLabel;
    public GameObject ruleHolder;
    public GameObject pkRankRuleHolder;
    public GameObject ticketTipHolder;
    public GameObject buttonTicketRule;
    public UILabel prizePoolLabel;

    //奖池规则界面的内容
    public GameObject pkRankHolder;
    public PKRankItemManager pkTopBoardManager;
    public UIPKTopBoardItem selfTopBoardItem;
    public UIScrollView scroll;
    public UIPKTopBoardItem[] items;
    public TopBoardInfo[] nowInfos;
    //奖金增长界面必须新加一个进度条的显示控制
    public UIItem item;
    public UIProgressBar progressbar;

    /// <summary>
    /// nowInfo and pvpIndex hold the room last shown by UpdatePVPInfo; nowPKInfo is that room's
    /// ticket info, read later by UpdatePKTicketInfo and PKStart.
    /// </summary>
    private PvpSignUpInfo nowInfo;
    private int pvpIndex;
    private PKTicketInfo[] nowPKInfos;
    private PKTicketInfo nowPKInfo;

    public GameObject jackPotRule;
    public GameObject[] tips;
    public GameObject tipsHolder;
    /// <summary>
    /// Index of the tip page shown in tipsHolder, shared by the rule panels and the arrow buttons.
    /// </summary>
    private int currentVipIndex;
	// Use this for initialization
	void Start () {
        // The PK match reward table is stored on the leaderboard manager so getRewardInfo can look
        // up each row's prize by rank.
        pkTopBoardManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(TopBoardDayType.PKMatch);
        prizePoolLabel.text = GameCenter.NowPKPrizePool.ToString();

    }

    void setPrizePoolValue() { }

    /// <summary>
    /// Index 11, 12 and 13 select PK rooms 6, 7 and 8; any other value only refreshes the button
    /// states.
    /// </summary>
    public void SetPKGameInfo(int index = 11)
    {
        // Button i reflects whether sign-up info i + 6 is active, so the buttons cover the PK
        // rooms starting at 6.
        for (int i = 0; i < buttons.Length; i++)
        {
            PvpSignUpInfo info = GameCenter.GD.GetPvpSignUpInfo(i + 6);
            buttons[i].isEnabled = info.isActive;
        }
        switch (index)
        {
            case 11:
                UpdatePKInfo1();
                break;
            case 12:
                UpdatePKInfo2();
                break;
            case 13:
                UpdatePKInfo3();
                break;
        }
    
    }

    /// <summary>
    /// Polled every frame, so the jackpot item and progress bar follow GameCenter without any
    /// callback.
    /// </summary>
    void Update()
    {
        item.UpdateItem(GameCenter.jackPotItem);
        progressbar.value = GameCenter.jackPotprogress;
    }

    /// <summary>
    /// Must be called before UpdatePVPInfo, which iterates this array to find the selected room's
    /// ticket info.
    /// </summary>
    public void SetPKTicketInfos(PKTicketInfo[] infos)
    {
        nowPKInfos = infos;
    }

    /// <summary>
    /// Chooses between the free entry display, used when there are no tickets, and the paid one. A
    /// paid room shows one or two cost items: with two, the ticket sits at x -105 and the coin at x
    /// 55; with one, the item shown is centred.
    /// </summary>
    public void UpdatePKTicketInfo(PKTicketInfo info)
    {
        freeCostItem.gameObject.SetActive(info.tickets.Length == 0);
        maxCostItem.gameObject.SetActive(info.tickets.Length > 0);
        maxCostTipLabel.text = info.roomMinDesc;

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
                        // The coin cost is shown divided by 10000 and followed by the 万
                        // (ten-thousand) unit.
                        coinItem.countLabel.text = iwc.count / 10000 + "万";
                    }
                    else
                    {
                        ticketItem.UpdateItem(iwc);
                    }
                }
            } else if (info.tickets.Length == 1)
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
            // The fee shown comes from the sign-up info of the ticket info's room, not from the
            // tickets array.
            maxCostItem.UpdateItem(GameCenter.GD.GetPvpSignUpInfo(info.pvpSignupInfoIndex).signUpFee);
        }
        else
        {
            coinItem.gameObject.SetActive(false);
            ticketItem.gameObject.SetActive(false);
            // Reads nowPKInfo rather than info, so UpdatePVPInfo must assign nowPKInfo before
            // calling here. Status -3 and -5 show the daily and overall free-entry exhausted
            // texts; any other status shows the remaining free count.
            switch (nowPKInfo.status)
            {
                case -3:
                    freeCostItem.countLabel.text = GameCenter.DD.GetText("S_PKSignupFreeDayOut");
                    break;
                case -5:
                    freeCostItem.countLabel.text = GameCenter.DD.GetText("S_PKSignupFreeAllOut");
                    break;
                default:
                    freeCostItem.countLabel.text = GameCenter.DD.GetText("R_PKSignupFreeCount", info.count.ToString());
                    break;
            }
            buttonJoinLabel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Index 1 to 4 are PVP rooms and 6 to 8 are PK rooms; pvpIndex and nowInfo keep the choice for
    /// PVPStart and the player count label.
    /// </summary>
    public void UpdatePVPInfo(int index)
    {
        pvpIndex = index;
        PvpSignUpInfo info = GameCenter.GD.GetPvpSignUpInfo(index);
        nowInfo = info;
        userNameLabel.text = GameCenter.NowUser.userNickname;
        userScoreLabel.text = GameCenter.NowUser.pkScore.ToString();
        PKScoreTitleInfo rankInfo = GameCenter.GD.GetPKScoreTitleInfo(GameCenter.NowUser.pkScore);
        userRankIcon.spriteName = rankInfo.titleIcon;
        userRankFrameIcon.spriteName = rankInfo.titleFrameName;
        int ticketCount = GameCenter.NowUser.GetItemCount("TICKET_PK_ENTRY");
        int ticketFragment = GameCenter.NowUser.GetItemCount("TICKET_PK_FRAG");
        userTicketLabel.text = ticketCount.ToString();
        userTicketfragment.text = ticketFragment.ToString();
        requireLabel.text = "解锁" + info.requireGunValue.ToString() + "倍炮台";
        // Room 6 always shows the join tip and hides the ticket rule button. For other rooms, an
        // unmet gun requirement shows the upgrade tip. A met requirement shows the ticket rule
        // button only when the user has neither entry tickets nor fragments, and shows the join
        // tip otherwise.
        if (pvpIndex == 6) {
            buttonJoinTipSp.gameObject.SetActive(true);
            buttonJoinTipSp.spriteName = "Join Tip";
            buttonJoinTipSp.MakePixelPerfect();
            buttonTicketRule.SetActive(false);
        } else if (GameCenter.NowUser.maxGunValue < info.requireGunValue) {
            buttonJoinTipSp.gameObject.SetActive(true);
            buttonJoinTipSp.spriteName = "PKupTip_01";
            buttonJoinTipSp.MakePixelPerfect();
        } else {
            buttonTicketRule.SetActive((ticketCount == 0 && ticketFragment == 0));
            buttonJoinTipSp.gameObject.SetActive(!buttonTicketRule.activeSelf);
            if (buttonJoinTipSp.gameObject.activeSelf) {
                buttonJoinTipSp.spriteName = "Join Tip";
                buttonJoinTipSp.MakePixelPerfect();
            }
        }

        playerLabel.text = info.requirePlayer.ToString();

        // rewardIndexList runs parallel to rewardList and names, as a string, the rank each reward
        // belongs to. For example, indexes "1","1","2" put two items in rewards[0] and one in
        // rewards[1], and every later rank slot is hidden.
        for (int i = 0; i < rewards.Length; i++) {
            List<IdWithCount> tempRW = new List<IdWithCount>();
            for (int j = 0; j < info.rewardList.Length; j++) {
                if (info.rewardIndexList[j] == (i + 1).ToString()) {
                    tempRW.Add(info.rewardList[j]);
                }
            }
            if (tempRW.Count > 0) {
                rewards[i].gameObject.SetActive(true);
                rewards[i].UpdateItems(tempRW.ToArray());
            } else {
                rewards[i].gameObject.SetActive(false);
            }
        }


        // Button i is the selected room when i equals index - 6, so PVP indexes 1 to 4 select
        // none. Only the selected branch sets buttonJoin, enabling it when the user's max gun
        // value meets the requirement and the button itself is enabled.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (i == index - 6)
            {
                buttons[i].transform.localScale = Vector3.one;
                buttons[i].normalSprite = "ButtonPK_0" + (i + 1) + "p";
                buttons[i].hoverSprite = buttons[i].normalSprite;
                buttonJoin.isEnabled = (GameCenter.NowUser.maxGunValue >= info.requireGunValue&&buttons[i].isEnabled) ? true : false;
            }
            else
            {
                buttons[i].normalSprite = "ButtonPK_0" + (i + 1);
                buttons[i].hoverSprite = buttons[i].normalSprite;
            }
        }

        // Stops at the first ticket info for this room; with no match, nowPKInfo and the cost
        // display keep their previous values.
        foreach (PKTicketInfo temp in nowPKInfos)
        {
            if (pvpIndex == temp.pvpSignupInfoIndex)
            {
                nowPKInfo = temp;
                UpdatePKTicketInfo(temp);
                return;
            }
        }
    }

    /// <summary>
    /// Acts on the status of the ticket info chosen by UpdatePVPInfo. 0 starts the PK route for
    /// that room, -1 offers a confirm box that opens the coin shop, and -99 shows the info's own
    /// desc. The other listed codes show fixed warning texts, and any other status does nothing.
    /// </summary>
    public void PKStart()
    {
        switch (nowPKInfo.status)
        {
            case 0:
                GameCenter.StartPKRoute(nowPKInfo.pvpSignupInfoIndex);
                break;
            case -1:
                GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("S_SignupPKLessCoin"), GameCenter.WINDOW.OpenShopCoin, "确认信息", "确定", "取消");
                break;
            case -2:
                GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_SignupPKLessItem"));
                break;
            case -3:
                GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_SignupPKLessChance"));
                break;
            case -4:
                GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_PKNotOpening"));
                break;
            case -5:
                GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_SignupPKLessChanceAll"));
                break;
            case -99:
                GameCenter.ALERT.CreatWarningBox(nowPKInfo.desc);
                break;
        }
    }

    /// <summary>
    /// The waiting panel is shown only when GotoPvpScene reports success.
    /// </summary>
    public void PVPStart()
    {
        if (GameCenter.GotoPvpScene(pvpIndex))
        {
            WaitJoinPVP();
        }
    }

    /// <summary>
    /// _times needs at least timeLabels.Length entries, and ruleTimeLabels must be at least as long
    /// as timeLabels.
    /// </summary>
    public void SetPVPOpenTime(string[] _times)
    {
        for (int i = 0; i < timeLabels.Length; i++)
        {
            timeLabels[i].text = _times[i];
            ruleTimeLabels[i].text = _times[i];
        }
    }

    public void WaitJoinPVP()
    {
        playerCountLabel.text = "请稍等...";
        waitJoinHolder.SetActive(true);
    }

    public void CloseWaitJoinPVP()
    {
        waitJoinHolder.SetActive(false);
    }

    public void CancelJoinPVP()
    {
        CloseWaitJoinPVP();
        GameCenter.onUserCancelSignUpPvp();
    }

    /// <summary>
    /// nowInfo comes from the last UpdatePVPInfo; for example, 3 joined in a room needing 4 players
    /// reads 加入人数： 3/4.
    /// </summary>
    public void UpdatePvpSignUpUserCount(int count)
    {
        playerCountLabel.text = "加入人数： " + count.ToString() + "/" + nowInfo.requirePlayer.ToString();
    }

    public void UpdatePVPInfo1()//PVP1
    {
        UpdatePVPInfo(1);
    }

    public void UpdatePVPInfo2()
    {
        UpdatePVPInfo(2);
    }

    public void UpdatePVPInfo3()
    {
        UpdatePVPInfo(3);
    }

    public void UpdatePVPInfo4()
    {
        UpdatePVPInfo(4);
    }

    public void UpdatePKInfo1()//PK1
    {
        UpdatePVPInfo(6);
    }

    public void UpdatePKInfo2()
    {
        UpdatePVPInfo(7);
    }

    public void UpdatePKInfo3()
    {
        UpdatePVPInfo(8);
    }

    /// <summary>
    /// The self row is always refreshed, even when the list is empty and the scroll view is hidden.
    /// More than four entries hand the list to the recycling manager with scrolling on. Four or
    /// fewer turn both off, reset the panel clip and position, and lay out the fixed items
    /// directly.
    /// </summary>
    public void UpdateItems(TopBoardDayType type, TopBoardInfo[] infos, TopBoardInfo self){
        nowInfos = infos;
        selfTopBoardItem.UpdateItem(self, getRewardInfo(self.index));
        if (infos.Length == 0) {
            scroll.gameObject.SetActive(false);
            return;
        }
        scroll.gameObject.SetActive(true);
        if (infos.Length > 4)
        {
            pkTopBoardManager.enabled = true;
            scroll.enabled = true;
            pkTopBoardManager.SetTopBoardInfo(infos);
            pkTopBoardManager.RefreshAllChildren(false);

        }
        else
        {
            scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            scroll.transform.localPosition = Vector3.zero;
            pkTopBoardManager.enabled = false;
            scroll.enabled = false;
            for (int i = 0; i < items.Length; i++)
            {
                // Rows stack downward by itemSize; with an itemSize of 80, item 2 sits at y -160
                // and gets nowIndex -2. Items past the end of infos are hidden.
                items[i].transform.localPosition = new Vector3(0f, -i * pkTopBoardManager.itemSize, 0f);
                items[i].nowIndex = -i;
                if (i < infos.Length)
                {
                    items[i].gameObject.SetActive(true);
                    TopBoardInfo info = infos[i];
                    items[i].UpdateItem(info, getRewardInfo(info.index));
                }
                else
                {
                    items[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Looks up a prize by rank in the table assigned in Start.
    /// </summary>
    private IdWithCount getRewardInfo(int index)
    {
        return pkTopBoardManager.rewardInfo.getRewardInfo(index);
    }

    public void OnUserGetPKTopList()
    {
        GameCenter.onUserGetTopDayList(TopBoardDayType.PKMatch);
    }

    public void ShowPKTopBoard(TopBoardDayType type, TopBoardInfo[] infos, TopBoardInfo self){
        pkRankHolder.SetActive(true);
        UpdateItems(type, infos, self);
    }
    public void ClosePKTopBoard()
    {
        pkRankHolder.SetActive(false);
    }

    /// <summary>
    /// Each rule panel turns on tipsHolder and selects its tip page: the rule uses page 0, the
    /// jackpot rule page 1 and the ticket tip page 2.
    /// </summary>
    public void ShowRule()
    {
        tipsHolder.SetActive(true);
        ruleHolder.SetActive(true);
        updateTip(0);
    }

    public void CloseRule()
    {
        ruleHolder.SetActive(false);
        tipsHolder.SetActive(false);
    }

    public void ShowPKRankRule()
    {
        pkRankRuleHolder.SetActive(true);
    }

    public void ClosePKRankRule()
    {
        pkRankRuleHolder.SetActive(false);
    }

    public void ShowJackPotRule()
    {
        tipsHolder.SetActive(true);
        jackPotRule.SetActive(true);
        updateTip(1);
    }

    public void CloseJackPotRule()
    {
        jackPotRule.SetActive(false);
        tipsHolder.SetActive(false);
    }

    public void ShowTicketTip()
    {
        tipsHolder.SetActive(true);
        ticketTipHolder.SetActive(true);
        updateTip(2);
    }

    public void CloseTicketTip()
    {
        ticketTipHolder.SetActive(false);
        tipsHolder.SetActive(false);
    }

    /// <summary>
    /// The arrows step currentVipIndex through tips and wrap at both ends; with three tips, left
    /// from 0 goes to 2 and right from 2 goes to 0.
    /// </summary>
    public void clickLeftArrow()
    {
        if (currentVipIndex == 0)
        {
            currentVipIndex = tips.Length - 1;
        }
        else
        {
            currentVipIndex--;
        }
        updateTip(currentVipIndex);
    }

    public void clickLRightArrow()
    {
        if (currentVipIndex == tips.Length - 1)
        {
            currentVipIndex = 0;
        }
        else
        {
            currentVipIndex++;
        }
        updateTip(currentVipIndex);
    }

    /// <summary>
    /// Activates only the page at index and hides the others, calling SetActive only where the
    /// state changes; an index outside tips hides every page.
    /// </summary>
    private void updateTip(int index)
    {
        currentVipIndex = index;
        for (int i = 0; i < tips.Length; i++)
        {
            if (tips[i].activeSelf != (i == index))
            {
                tips[i].SetActive(i == index);
            }
        }
    }
}

/*
 * Drives a two-tab mail window. The mail tab lists system mail read from GameCenter, and the
 * record tab lists give records passed in. Both tabs share one detail panel with name, date, body
 * and attachment slots. Lists longer than four entries go to the item managers for scrolling;
 * shorter ones are laid out directly in the fixed item arrays with scrolling switched off. A
 * selection is kept as a manager selectIndex of zero or below, turned into an array position by
 * negating it, and 1 means nothing is selected.
 */
using UnityEngine;

public class WindowMail : MonoBehaviour
{
    public MailItemManager manager;
    public RecordItemManager recordManager;
    public AnnexItemManager annexManager;

    public UIScrollView scrollView;
    public UIScrollView recordScrollView;
    public UIScrollView annexScrollView;

    public UIButton buttonGetAll;
    public UIButton buttonDelAll;

    public UIButton buttonGetOne;
    public UIButton buttonDelOne;
    public UILabel buttonGetOneLabel;

    public GameObject detailHolder;
    public GameObject mailMenu;
    public UIMailItem[] items;
    public UIMailItem[] recordItems;
    public UIAnnexItem[] annexItems;

    public UIToggle toggleMail;
    public UIToggle toggleRecord;

    public UILabel nameLabel;
    public UILabel dateLabel;
    public UILabel descLabel;

    /// <summary>
    /// The item currently highlighted in each list; its background sprite is reverted when another
    /// item is clicked or when the selection is cleared.
    /// </summary>
    private UIMailItem nowClickMailItem;
    private UIMailItem nowClickRecordItem;

    /// <summary>
    /// Tracks which tab is showing, so the tab handlers ignore a click on the tab that is already
    /// active.
    /// </summary>
    public WindowType type = WindowType.MailBox;
    public MailInfo[] nowInfos;

    /// <summary>
    /// The bulk claim and delete buttons start hidden, and each pooled list item gets its click
    /// handler bound once here.
    /// </summary>
    void Start()
    {
        buttonGetAll.gameObject.SetActive(false);
        buttonDelAll.gameObject.SetActive(false);

        for (int i = 0; i < items.Length; i++)
        {
            UIEventListener.Get(items[i].gameObject).onClick = clickShowMailDetail;
        }
        for (int i = 0; i < recordItems.Length; i++)
        {
            UIEventListener.Get(recordItems[i].gameObject).onClick = clickShowRecordDetail;
        }
    }

    /// <summary>
    /// Re-reads the system mail list and redraws it. needRefresh only matters in the scrolling
    /// case. isDel marks a refresh after a deletion, which clears the detail panel and resets the
    /// selection to none (1) instead of reopening the selected mail.
    /// </summary>
    public void UpdateMail(bool needRefresh = false,bool isDel = false)
    {
        MailInfo[] infos = GameCenter.GetUserMailList(MailType.SystemMail);
            
        this.nowInfos = infos;

        // With no mail the list is hidden, and updateMailDetail(null) resets the selection and
        // hides the detail and menu panels.
        if (infos.Length == 0)
        {
            scrollView.gameObject.SetActive(false);
            updateMailDetail(null);
            return;
        }

        scrollView.gameObject.SetActive(true);
        manager.SetMailInfo(infos);
        if (infos.Length > 4)
        {
            manager.enabled = true;
            scrollView.enabled = true;
            
            if (needRefresh)
            {
                if (!isDel)
                {
                    manager.RefreshAllChildren();
                    // A real selection is 0 or negative, so infos[-selectIndex] picks its entry;
                    // for example, selectIndex -2 reopens infos[2].
                    if (manager.selectIndex != 1) updateMailDetail(infos[-manager.selectIndex]);
                }
                else
                {
                    updateMailDetail(null);
                    bool hasSelected = false;
                    for (int i = 0; i < items.Length; i++)
                    {
                        // Items carry nowIndex 0, -1, -2 and so on, so an item at -infos.Length
                        // sits one slot past the last remaining mail, after the deletion shortened
                        // the list under the current scroll position.
                        if (items[i].nowIndex == -infos.Length) hasSelected = true;
                    }
                  
                    if (hasSelected)
                    {
                        // Every item moves one slot toward the top (nowIndex -5 becomes -4) and is
                        // repositioned at nowIndex * itemSize before the manager redraws.
                        for (int i = 0; i < items.Length; i++)
                        {
                            items[i].nowIndex++;
                            items[i].transform.localPosition = new Vector3(0, items[i].nowIndex * manager.itemSize, 0);
                        }
                        manager.selectIndex = 1;
                        manager.RefreshAllChildren(true);
                    }
                    else
                    {
                        manager.selectIndex = 1;
                        manager.RefreshAllChildren();
                    }
                }
            }
        }
        else
        {
            // With four or fewer mails the panel clip and list position return to a fixed start
            // and scrolling is off. Items are placed directly at y = -i * itemSize, and slots past
            // infos.Length are hidden.
            scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            scrollView.transform.localPosition = new Vector3(0, 44, 0);
            manager.enabled = false;
            scrollView.enabled = false;
            

            for (int i = 0; i < items.Length; i++)
            {
                items[i].transform.localPosition = new Vector3(0, -i * manager.itemSize, 0);
                items[i].nowIndex = -i;
                if (i < infos.Length)
                {
                    items[i].gameObject.SetActive(true);
                    items[i].UpdateItem(infos[i]);
                }
                else
                {
                    items[i].gameObject.SetActive(false);
                }
            }
            
            if (!isDel)
            {
                if (manager.selectIndex != 1) updateMailDetail(infos[-manager.selectIndex]);
            }
            else
            {
                manager.selectIndex = 1;
                updateMailDetail(null);
                
            }
        }
        // selectIndex 1 is the no-selection marker, so the detail and menu panels show only while
        // a mail is selected.
        if (manager.selectIndex == 1)
        {
            detailHolder.SetActive(false);
            mailMenu.SetActive(false);
        }
        else
        {
            detailHolder.SetActive(true);
            mailMenu.SetActive(true);
        }
    }

    /// <summary>
    /// Draws the give-record list with the same layout rules as the mail list: the scrolling
    /// manager above four entries, fixed slots otherwise.
    /// </summary>
    public void UpdateRecord(GiveRecorderInfo[] infos)
    {
        if (infos.Length == 0)
        {
            recordScrollView.gameObject.SetActive(false);
            detailHolder.SetActive(false);
            return;
        }
        recordScrollView.gameObject.SetActive(true);

        if (infos.Length > 4)
        {
            recordManager.enabled = true;
            recordScrollView.enabled = true;
            recordManager.SetRecordInfo(infos);
            recordManager.RefreshAllChildren();
        }
        else
        {
            recordScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            recordScrollView.transform.localPosition = new Vector3(0, 44, 0);
            recordManager.enabled = false;
            recordScrollView.enabled = false;


            for (int i = 0; i < recordItems.Length; i++)
            {
                recordItems[i].transform.localPosition = new Vector3(0, -i * recordManager.itemSize, 0);
                recordItems[i].nowIndex = -i;
                if (i < infos.Length)
                {
                    recordItems[i].gameObject.SetActive(true);
                    recordItems[i].UpdateRecordItem(infos[i]);
                }
                else
                {
                    recordItems[i].gameObject.SetActive(false);
                }
            }
        }
        // If a record was clicked earlier, its detail is redrawn from the new array at the
        // position held by recordManager.selectIndex.
        if (nowClickRecordItem != null)
        {
            updateRecordDetail(infos[-recordManager.selectIndex]);
        }

        detailHolder.SetActive(recordManager.selectIndex != 1 ? true : false);
    }

    /// <summary>
    /// Moves the highlight from the previous item to the clicked one and stores its index as the
    /// selection. It then shows the mail's detail and reports the mail to GameCenter as read if it
    /// was unread.
    /// </summary>
    void clickShowMailDetail(GameObject go)
    {
        if (nowClickMailItem != null) nowClickMailItem.bgr.spriteName = "Popup-02";
        UIMailItem item = go.GetComponent<UIMailItem>();
        nowClickMailItem = item;
        item.bgr.spriteName = "Popup-09";
        manager.selectIndex = item.GetRealIndex();
        MailInfo info = item.GetMailInfo();
        updateMailDetail(info);
        if (!info.isRead)
        {
            GameCenter.onUserReadMail(info.id);
        }
    }

    /// <summary>
    /// Same highlight handling as for mail, but using recordManager, with the clicked item
    /// supplying its GiveRecorderInfo.
    /// </summary>
    void clickShowRecordDetail(GameObject go)
    {
        if (nowClickRecordItem != null) nowClickRecordItem.bgr.spriteName = "Popup-02";
        UIMailItem item = go.GetComponent<UIMailItem>();
        nowClickRecordItem = item;
        item.bgr.spriteName = "Popup-09";

        recordManager.selectIndex = item.GetRealIndex();
        GiveRecorderInfo info = item.GetRecorderInfo();
        updateRecordDetail(info);
    }

    /// <summary>
    /// Passing null clears the selection state and hides the panels. Otherwise the labels are
    /// filled, and the claim button shows for mail with items while the delete button shows for
    /// mail without.
    /// </summary>
    void updateMailDetail(MailInfo info)
    {
        if (info == null)
        {
            if (nowClickMailItem != null) nowClickMailItem.bgr.spriteName = "Popup-02";
            nowClickMailItem = null;
            manager.selectIndex = 1;
            detailHolder.SetActive(false);
            mailMenu.SetActive(false);
            return;
        }
        detailHolder.SetActive(true);
        mailMenu.SetActive(true);
        nameLabel.text = info.senderName;
        dateLabel.text = info.sendDate.ToString();
        descLabel.text = info.content;

        buttonGetOne.gameObject.SetActive(info.hasItem ? true : false);
        buttonDelOne.gameObject.SetActive(info.hasItem ? false : true);
        // Once the attachment is claimed, the claim button is disabled, its label switches to the
        // claimed text and the attachment icons are tinted black.
        buttonGetOne.isEnabled = info.isGet ? false : true;
        buttonGetOneLabel.text = info.isGet ? "已领取" : "领取附件";

        foreach (var item in annexItems)
        {
            item.icon.color = info.isGet ? Color.black : Color.white;
        }

        // All attachment slots are reactivated and placed along x at i * itemSize, and the
        // attachment panel is reset, so nothing from an earlier mail or scroll carries over.
        for (int i = 0; i < annexItems.Length; i++)
        {
            annexItems[i].gameObject.SetActive(true);
            annexItems[i].nowIndex = i;
            annexItems[i].transform.localPosition = new Vector3(i * annexManager.itemSize, 0,0);
        }

        annexScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        annexScrollView.transform.localPosition = new Vector3(706, -127, 0);
        
        // More than four attachments go to the scrolling annexManager; otherwise the slots past
        // info.items.Length are hidden.
        if (info.items.Length > 4)
        {
            annexManager.enabled = true;
            annexScrollView.enabled = true;
            annexManager.SetAnnexItem(info.items);
            annexManager.RefreshAllChildren();
        }
        else
        {
            annexManager.enabled = false;
            annexScrollView.enabled = false;

            for (int i = 0; i < annexItems.Length; i++)
            {
                if (i < info.items.Length)
                {
                    annexItems[i].gameObject.SetActive(true);
                    annexItems[i].UpdateItem(info.items[i]);
                }
                else
                {
                    annexItems[i].gameObject.SetActive(false);
                }
            }
        }
        annexManager.GetComponent<UIGrid>().enabled = true;
    }

    /// <summary>
    /// Shows the current user's nickname when the record is a gift given out, otherwise the other
    /// user's name. The only attachment shown is one slot built from the record's item id and
    /// count, with attachment scrolling off.
    /// </summary>
    void updateRecordDetail(GiveRecorderInfo? info)
    {
        if (info == null)
        {
            if (nowClickRecordItem != null) nowClickRecordItem.bgr.spriteName = "Popup-02";
            detailHolder.SetActive(false);
            return;
        }
        detailHolder.SetActive(true);
        nameLabel.text = info.Value.isGiveOut ? GameCenter.NowUser.userNickname : info.Value.userName;
        dateLabel.text = info.Value.sendDate.ToString();
        descLabel.text = info.Value.isGiveOut ? "赠送礼物给<" + info.Value.userName + ">" : "收到来自<" + info.Value.userName + ">的礼物";

        foreach (var item in annexItems)
        {
            item.icon.color = Color.white;
        }
        
        annexManager.enabled = false;
        annexScrollView.enabled = false;

        for (int i = 0; i < annexItems.Length; i++)
        {
            if (i < 1)
            {
                annexItems[i].gameObject.SetActive(true);
                annexItems[i].UpdateItem(new IdWithCount(info.Value.itemId,info.Value.itemCount));
            }
            else
            {
                annexItems[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Both act on the selected mail in manager.mainInfos through the negated selectIndex, so a
    /// real selection (not 1) must exist.
    /// </summary>
    public void GetMailAnnex()
    {
        GameCenter.onUserGetMailItem(manager.mainInfos[-manager.selectIndex].id);
    }

    public void DelMail()
    {
        GameCenter.onUserDeleteMail(manager.mainInfos[-manager.selectIndex].id);
    }

    public void GetAllMail()
    {

    }

    public void DelAllMail()
    {

    }

    /// <summary>
    /// Switching back to the mail tab redraws the list without the deletion path, then reopens the
    /// previously clicked mail if there is one.
    /// </summary>
    public void ClickMailBox()
    {
        if (toggleMail.value && type != WindowType.MailBox)
        {
            type = WindowType.MailBox;
            UpdateMail(false,false);
            if (nowClickMailItem != null)
            {
                updateMailDetail(manager.mainInfos[-manager.selectIndex]);
            }
        }
    }

    /// <summary>
    /// Switching to the record tab hides the mail menu and asks GameCenter for give records; the
    /// list itself changes when UpdateRecord is called.
    /// </summary>
    public void ClickRecordBox()
    {
        if (toggleRecord.value && type != WindowType.RecordBox)
        {
            type = WindowType.RecordBox;
            mailMenu.SetActive(false);
            GameCenter.onUserGetGiveRecorder();
        }
    }


}

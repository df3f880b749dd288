/*
 * Drives a social window with four tabs (friends, mail, requests, adding a friend), plus an item
 * box for gifting and a message composer. Switching tabs asks GameCenter for fresh data, or reads
 * mail directly. The friend, request and mail lists share one layout scheme: a fixed pool of row
 * objects is placed by hand when the data fits, or handed to a recycling item manager when it does
 * not. Mail selection is kept in messageManager.selectIndex, a non-positive row index where 1
 * means nothing is selected. nowUserId carries the target player from whichever action last chose
 * one into the send and gift calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowFriend : MonoBehaviour {

	public FriendViewType type;

	public GameObject sendMsgHolder;
	public UIInput sendMsgInputLabel;
	public UIInput serchInputLabel;

	public UIToggle toggleFriend;
	public UIToggle toggleMessage;
	public UIToggle toggleRequest;
	public UIToggle toggleAdd;
	public UILabel noDataLabel;
	public UILabel noMsgLabel;
	public UILabel selfPuidLabel;

	public UIInput idInputLable;
	public UIButton buttenAdd;
	public UIButton buttonSendMsg;

	public UIScrollView friendScrollView;
	public UIScrollView requestScrollView;
	public UIScrollView messageScrollView;

	public FriendItemManager friendManager;
	public RequestItemManager requestManager;
	public MailItemManager messageManager;

	public GameObject itemHolder;
	public UIGrid grid;
	public UIScrollView itemScrollView;
	public GameObject noItemHolder;
	public GameObject itemPrefab;
	public UIHandleItem handleItem;
	/// <summary>
	/// Pool of item-box cells under the grid; it only grows, and surplus cells are hidden rather
	/// than destroyed.
	/// </summary>
	public List<UIItem> itemList = new List<UIItem>();

	/// <summary>
	/// Fixed row pools for each list; when the data has no more entries than the pool, rows are
	/// laid out directly instead of through the managers.
	/// </summary>
	public UIFriendItem[] friendItems;
	public UIFriendItem[] requestItems;
	public UIMailItem[] messageItems;

	public FriendInfo[] nowFriendInfos;
	public RequestInfo[] nowRequestInfos;
	public MailInfo[] nowMailInfos;

	public GameObject detailHolder;
	public GameObject messageMenu;
	public UILabel descLabel;

	public UILabel numLabel;

	public UIFriendInfoControl friendInfoControl;
	/// <summary>
	/// Mail row currently highlighted, so its background can be reset when another row is chosen or
	/// the selection is cleared.
	/// </summary>
	private UIMailItem nowClickMailItem;
	/// <summary>
	/// Player id for the next send or gift: set by a friend row's message or gift action, or by
	/// clicking a mail (its sender), which lets OpenReturnMessageWindow reply without setting it
	/// itself.
	/// </summary>
	private string nowUserId;

	/// <summary>
	/// Wires each friend row to this window's message, gift and profile actions, makes every mail
	/// row open its detail on click, and shows the player's own puid.
	/// </summary>
	void Start() {
		foreach (UIFriendItem uif in friendItems) {
			uif.OnInit(OpenSendMessageWindow, OpenGiveItem, LookFriend);
		}
		for (int ii = 0; ii < messageItems.Length; ii++) {
			UIEventListener.Get(messageItems[ii].gameObject).onClick = clickShowMailDetail;
		}
		selfPuidLabel.text = GameCenter.NowUser.puid;
	}

	void Update() {
		
	}

	/// <summary>
	/// Each Show method acts only when its toggle has just turned on and the tab differs from the
	/// current type, so repeated toggle events do not refetch; ShowFriend and ShowRequest only ask
	/// GameCenter for data here.
	/// </summary>
	public void ShowFriend() {
		if (toggleFriend.value && type != FriendViewType.Friend) {
			type = FriendViewType.Friend;
			GameCenter.onUserGetFriendList(false);
		}
	}

	/// <summary>
	/// Mail is read synchronously, and the add button stays disabled until CorrectInput sees text.
	/// </summary>
	public void ShowMessage () {
		if (toggleMessage.value && type != FriendViewType.Message) {
			type = FriendViewType.Message;
			UpdateMessage();
			buttenAdd.isEnabled = false;
			noDataLabel.text = string.Empty;
		}
	}

	public void ShowRequest () {
		if (toggleRequest.value && type != FriendViewType.Request) {
			type = FriendViewType.Request;
			GameCenter.onUserGetRequestList(false);
		}
	}

	public void ShowAdd () {
		if (toggleAdd.value && type != FriendViewType.AddFriend) {
			type = FriendViewType.AddFriend;
			buttenAdd.isEnabled = false;
			noDataLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Shows the friend count against the user's maximum, then fills the list; the shared label
	/// shows a placeholder when there are no friends.
	/// </summary>
	public void UpdateFriend(FriendInfo[] infos) {
		nowFriendInfos = infos;
		numLabel.text = GameCenter.GetUserFriendsCount().ToString() + "/" + GameCenter.NowUser.maxFriends.ToString();
		if (infos.Length == 0) {

			if (friendScrollView.gameObject.activeSelf) {
				friendScrollView.gameObject.SetActive(false);
			}
			noDataLabel.text = "暂无好友";
		}
		else {
			noDataLabel.text = string.Empty;
			friendScrollView.gameObject.SetActive(true);
			// Resets scroll offset and position so the list starts at the top after any earlier
			// scrolling.
			friendScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			friendScrollView.transform.localPosition = Vector3.zero;
			// More friends than pooled rows: the manager recycles rows while scrolling, so it gets
			// the full array.
			if (infos.Length > friendItems.Length) {
				friendManager.enabled = true;
				friendScrollView.enabled = true;
				friendManager.SetFriendInfos(infos);
				friendManager.RefreshAllChildren(false);
			}
			else {
				friendManager.enabled = false;
				// Scrolling stays enabled when the data is within one of the pool size; e.g. with
				// 6 rows, 5 or 6 friends can scroll while 4 cannot.
				friendScrollView.enabled = infos.Length >= friendItems.Length - 1;
				// Clears the clip-move callback so scrolling triggers nothing while rows are
				// placed by hand.
				friendScrollView.GetComponent<UIPanel>().onClipMove = null;
				for (int ii = 0; ii < friendItems.Length; ii++) {
					// Row ii sits ii item heights down with nowIndex -ii, the same negative index
					// convention the managers use; rows past the data are hidden.
					friendItems[ii].transform.localPosition = new Vector3(0, -ii * friendManager.itemSize, 0);
					friendItems[ii].nowIndex = -ii;
					if (ii < infos.Length) {
						friendItems[ii].gameObject.SetActive(true);
						friendItems[ii].UpdateItem(infos[ii]);
					}
					else {
						friendItems[ii].gameObject.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Same pooled layout as UpdateFriend, except that the hand-placed case resets the scroll view
	/// to a fixed offset instead of zero, and the large case keeps the current scroll position.
	/// </summary>
	public void UpdateRequest(RequestInfo[] infos) {
		nowRequestInfos = infos;
		if (infos.Length == 0) {
			requestScrollView.gameObject.SetActive(false);
			noDataLabel.text = "暂无请求记录";
		}
		else {
			noDataLabel.text = string.Empty;
			requestScrollView.gameObject.SetActive(true);
			if (infos.Length > requestItems.Length) {
				requestManager.enabled = true;
				requestScrollView.enabled = true;
				requestManager.SetRequestInfos(infos);
				requestManager.RefreshAllChildren(false);
			}
			else {
				requestScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
				requestScrollView.transform.localPosition = new Vector3(0, 40, 0);
				requestManager.enabled = false;
				requestScrollView.enabled = infos.Length >= requestItems.Length - 1;
				requestScrollView.GetComponent<UIPanel>().onClipMove = null;
				for (int ii = 0; ii < requestItems.Length; ii++) {
					requestItems[ii].transform.localPosition = new Vector3(0, -ii * requestManager.itemSize, 0);
					requestItems[ii].nowIndex = -ii;
					if (ii < infos.Length) {
						requestItems[ii].gameObject.SetActive(true);
						requestItems[ii].UpdateItem(infos[ii]);
					}
					else {
						requestItems[ii].gameObject.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// needRefresh asks the manager path to redraw rows, and isDel says a mail was just removed so
	/// the selection must be dropped; with no mail, updateMailDetail(null) also resets selectIndex
	/// to 1.
	/// </summary>
	public void UpdateMessage(bool needRefresh = false, bool isDel = false) {
		MailInfo[] infos = GameCenter.GetUserMessagelList();
		nowMailInfos = infos;
		if (infos.Length == 0) {
			noMsgLabel.gameObject.SetActive(true);
			messageScrollView.gameObject.SetActive(false);
			updateMailDetail(null);
		}
		else {
			noDataLabel.text = string.Empty;
			noMsgLabel.gameObject.SetActive(false);
			messageScrollView.gameObject.SetActive(true);
			// In the manager path rows are redrawn only when needRefresh is set; otherwise the new
			// data waits for the next scroll.
			if (infos.Length > messageItems.Length) {
				messageManager.enabled = true;
				messageScrollView.enabled = true;
				messageManager.SetMailInfo(infos);
				if (needRefresh) {
					if (!isDel) {
						messageManager.RefreshAllChildren(false);
						if (messageManager.selectIndex != 1) {
							// selectIndex is non-positive for a real row, so it is negated to
							// index infos; e.g. -2 selects infos[2].
							updateMailDetail(infos[-messageManager.selectIndex]);
						}
					}
					else {
						updateMailDetail(null);
						// After a deletion the list is one shorter; a row holding index
						// -infos.Length points past the new last mail, so every row moves up one
						// slot before the refresh. E.g. with 10 mails left, a row at -10 becomes
						// -9 and the others shift with it.
						bool atEnd = false;
						for (int ii = 0; ii < messageItems.Length; ii++) {
							if (messageItems[ii].nowIndex == -infos.Length) {
								atEnd = true;
							}
						}
						if (atEnd) {
							for (int ii = 0; ii < messageItems.Length; ii++) {
								messageItems[ii].nowIndex++;
								messageItems[ii].transform.localPosition = new Vector3(0, messageItems[ii].nowIndex * messageManager.itemSize, 0);
							}
							messageManager.selectIndex = 1;
							messageManager.RefreshAllChildren(true);
						}
						else {
							messageManager.selectIndex = 1;
							messageManager.RefreshAllChildren(false);
						}
					}
				}
			}
			else {
				// The data fits in the pool, but the manager still gets it so DelMessage can look
				// up mail by index; rows are placed by hand.
				messageManager.SetMailInfo(infos);
				messageScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
				messageScrollView.transform.localPosition = new Vector3(0, 20, 0);
				messageManager.enabled = false;
				messageScrollView.enabled = infos.Length >= messageItems.Length - 1;
				messageScrollView.GetComponent<UIPanel>().onClipMove = null;
				for (int ii = 0; ii < messageItems.Length; ii++) {
					messageItems[ii].transform.localPosition = new Vector3(0, -ii * messageManager.itemSize, 0);
					messageItems[ii].nowIndex = -ii;
					if (ii < infos.Length) {
						messageItems[ii].gameObject.SetActive(true);
						messageItems[ii].UpdateItem(infos[ii]);
					}
					else {
						messageItems[ii].gameObject.SetActive(false);
					}
				}
				// Without a deletion, an existing selection is kept and its detail redrawn; a
				// deletion always clears it.
				if (!isDel) {
					int selectIndex = messageManager.selectIndex;
					if (selectIndex != 1) {
						updateMailDetail(infos[-messageManager.selectIndex]);
					}
				}
				else {
					messageManager.selectIndex = 1;
					updateMailDetail(null);
				}
			}
			// The detail panel and action menu follow the selection state, so they never show
			// without a selected mail.
			if (messageManager.selectIndex == 1) {
				detailHolder.SetActive(false);
				messageMenu.SetActive(false);
			}
			else {
				detailHolder.SetActive(true);
				messageMenu.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Moves the highlight sprite from the previous mail row to the clicked one, records its index
	/// as the selection, shows its text, makes the sender the reply target, and tells GameCenter
	/// the mail is read if it was unread.
	/// </summary>
	private void clickShowMailDetail(GameObject go) {
		if (nowClickMailItem != null) {
			nowClickMailItem.bgr.spriteName = "Popup-02";
		}
		UIMailItem umi = go.GetComponent<UIMailItem>();
		nowClickMailItem = umi;
		umi.bgr.spriteName = "Popup-09";
		messageManager.selectIndex = umi.GetRealIndex();
		MailInfo info = umi.GetMailInfo();
		updateMailDetail(info);
		nowUserId = info.senderPuid;
		if (!info.isRead) {
			GameCenter.onUserReadMail(info.id);
		}
	}

	/// <summary>
	/// Null clears the highlight, hides detail and menu, and resets selectIndex to 1 (no
	/// selection); any other mail only fills and shows the detail.
	/// </summary>
	private void updateMailDetail(MailInfo info) {
		if (info == null) {
			if (nowClickMailItem != null) {
				nowClickMailItem.bgr.spriteName = "Popup-02";
			}
			nowClickMailItem = null;
			detailHolder.SetActive(false);
			messageMenu.SetActive(false);
			messageManager.selectIndex = 1;
		}
		else {
			detailHolder.SetActive(true);
			messageMenu.SetActive(true);
			descLabel.text = info.content;
		}
	}

	public void UpdateItems() {
		updateItems(GameCenter.GetNowUserItemList(true));
	}

	/// <summary>
	/// Reuses the cell pool: the first call that has items creates one cell per entry, and later
	/// calls hide extra cells, refill the rest and create more only when the list outgrew the pool.
	/// Scrolling turns on above nine entries.
	/// </summary>
	private void updateItems(IdWithCount[] iwc) {

		noItemHolder.SetActive(iwc.Length > 0 ? false : true);
		itemScrollView.enabled = iwc.Length > 9 ? true : false;
		if (itemList.Count == 0) {
			for (int ii = 0; ii < iwc.Length; ii++) {
				UIItem item = GameObject.Instantiate(itemPrefab).GetComponent<UIItem>();
				item.UpdateItem(iwc[ii]);
				// New cells are parented under the grid with reset rotation, position and scale.
				item.transform.parent = grid.transform;
				item.transform.localEulerAngles = Vector3.zero;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				itemList.Add(item);
				UIEventListener.Get(item.gameObject).onClick = clickItem;
			}
		}
		else {
			for (int ii = 0; ii < itemList.Count; ii++) {
				itemList[ii].gameObject.SetActive(ii < iwc.Length ? true : false);
			}
			for (int ii = 0; ii < iwc.Length; ii++) {
				UIItem item;
				if (ii <= itemList.Count - 1) {
					item = itemList[ii];
				}
				else {
					item = GameObject.Instantiate(itemPrefab).GetComponent<UIItem>();
					item.transform.parent = grid.transform;
					item.transform.localEulerAngles = Vector3.zero;
					item.transform.localPosition = Vector3.zero;
					item.transform.localScale = Vector3.one;
					itemList.Add(item);
				}
				item.UpdateItem(iwc[ii]);
				UIEventListener.Get(item.gameObject).onClick = clickItem;
			}
			// If the item action panel is open, it is updated to the new count of its item, or
			// closed when the user no longer owns any.
			if (handleItem.gameObject.activeSelf) {
				IdWithCount nowIwc = handleItem.GetNowIwc();
				if (GameCenter.NowUser.GetItemCount(nowIwc.id) > 0) {
					foreach (IdWithCount ic in iwc) {
						if (nowIwc.id == ic.id) {
							handleItem.SetNowIwc(ic);
						}
					}
				}
				else {
					handleItem.CloseGiveItem();
					handleItem.CloseSaleItem();
					closeHandleItem();
				}
			}
		}
		grid.enabled = true;
	}

	/// <summary>
	/// Opens the item action panel for the clicked cell, passing nowUserId as the gift recipient.
	/// </summary>
	private void clickItem(GameObject go) {
		handleItem.gameObject.SetActive(true);
		UIItem item = go.GetComponent<UIItem>();
		handleItem.UpdateItemInfo(item.GetSelfIwc(), false, nowUserId);
	}

	public void closeHandleItem() {
		handleItem.gameObject.SetActive(false);
	}

	public void OpenSendMessageWindow(string id) {
		nowUserId = id;
		sendMsgHolder.SetActive(true);
		sendMsgInputLabel.value = string.Empty;
		buttonSendMsg.isEnabled = false;
	}

	public void OpenReturnMessageWindow() {
		sendMsgHolder.SetActive(true);
		sendMsgInputLabel.value = string.Empty;
		buttonSendMsg.isEnabled = false;
	}

	/// <summary>
	/// Closing the item box returns the view type to Friend.
	/// </summary>
	public void CloseItemHolder() {
		itemHolder.SetActive(false);
		type = FriendViewType.Friend;
	}

	public void CloseSendMessageWindow() {
		sendMsgHolder.SetActive(false);
	}

	public void OnUserSendMessage() {
		GameCenter.onUserSendMail(nowUserId, sendMsgInputLabel.value);
		CloseSendMessageWindow();
	}

	/// <summary>
	/// Makes the chosen friend the gift recipient, opens the item box and loads the user's items.
	/// </summary>
	public void OpenGiveItem(string id) {
		nowUserId = id;
		itemHolder.SetActive(true);
		type = FriendViewType.ItemBox;
		UpdateItems();
	}

	public void LookFriend(FriendInfo info) {
		friendInfoControl.ShowFriendInfo(info);
	}

	public void CloseLookFriend() {
		friendInfoControl.CloseFriendInfo();
	}

	public void AddFriend() {
		GameCenter.onUserAddFriend(idInputLable.value);
		idInputLable.value = string.Empty;
	}

	/// <summary>
	/// Enables the add and send buttons only when their inputs hold text, and refilters the friend
	/// list by the search text, passing null to clear the filter when the box is empty.
	/// </summary>
	public void CorrectInput () {
		buttenAdd.isEnabled = idInputLable.value.Length > 0;
		buttonSendMsg.isEnabled = sendMsgInputLabel.value.Length > 0;
		if (serchInputLabel.value.Length > 0) {
			GameCenter.onUserFilteFriendList(serchInputLabel.value, true);
		}
		else {
			GameCenter.onUserFilteFriendList(null, true);
		}
	}

	/// <summary>
	/// Deletes the selected mail, using the same negated selectIndex lookup into the manager's mail
	/// array.
	/// </summary>
	public void DelMessage(){
		GameCenter.onUserDeleteMail(messageManager.mainInfos[-messageManager.selectIndex].id);
	}


}

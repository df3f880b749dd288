/*
 * Drives the events and notices window. RefreshEventStatus splits GameCenter.NowPromoEvents into
 * notices (FLASH events) and other events, then turns on the matching tab. UpdateEvent and
 * UpdateNotic build the button list for their tab: more than five entries go to the manager, five
 * or fewer are laid out by hand, and then the first button is selected. The type field remembers
 * which tab is built so repeated toggle changes skip the rebuild, and ResetViewType returns it to
 * Idle. Update keeps the two unread markers in line with the user's notify flags.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class WindowEvent : MonoBehaviour {
	public UIToggle								eventTog;
	public UIToggle								noticTog;
	public UIButton								actionButton;
	public UILabel								actionButtonText;
	public UIScrollView							scroll;
	public EventItemManager						manager;
	public UIEventButton[]						buttons;
	public UIEventView							view;
	public UIGrid								buttonsGrid;
	public GameObject							notifyEventHotHasUnRead;
	public GameObject							notifyEventNoticeHasUnRead;

    /// <summary>
    /// Records which list is currently built; Idle makes the next tab change rebuild.
    /// </summary>
    public EventViewType						type;
	public List<PromoEventStatus>				noticList = new List<PromoEventStatus>();
	public List<PromoEventStatus>				eventList = new List<PromoEventStatus>();

	private void Start () {
	}

	private void Update () {
        checkNotify();
    }

	public void RefreshEventStatus (bool isNotic) {
		ClearList();
		if (GameCenter.NowPromoEvents != null) {
			foreach (string id in GameCenter.NowPromoEvents.Keys) {
				PromoEventStatus item = GameCenter.NowPromoEvents[id];
				if (item.eventType == PromoEventType.FLASH) {
					noticList.Add(item);
				} else {
					eventList.Add(item);
				}
			}
		}
		if (!isNotic) {
			ShowEvent();
		} else {
			ShowNotic();
		}
	}

	public void UpdateEventStatus (bool isNotic) {
		if (type == EventViewType.Event || type == EventViewType.Notic) {
			for (int i = 0; i < buttons.Length; i++) {
				// Refreshes each button from its own status, and refreshes the reward view for
				// whichever button matches the selected index.
				buttons[i].UpdateEventButtonInfo(buttons[i].nowStatus);
				if (buttons[i].GetRealIndex() == manager.selectIndex) {
					view.UpdateReward(view.nowStatus);
				}
			}
		}
	}


	public void ShowEvent () {
		// Passing true as the second argument lets the toggle notify its listeners, as a user
		// click would.
		eventTog.Set(true,true);
	}

    private void checkNotify () {
        // SetActive is called only when the marker's state differs from the flag, not on every
        // frame.
        if (notifyEventHotHasUnRead.activeSelf != GameCenter.NowUserNotifySign.notifyEventHotHasUnRead) {
            notifyEventHotHasUnRead.SetActive(GameCenter.NowUserNotifySign.notifyEventHotHasUnRead);
        }
        if (notifyEventNoticeHasUnRead.activeSelf != GameCenter.NowUserNotifySign.notifyEventNoticeHasUnRead) {
            notifyEventNoticeHasUnRead.SetActive(GameCenter.NowUserNotifySign.notifyEventNoticeHasUnRead);
        }
    }

	public void UpdateEvent () {
		// Rebuilds only when the event tab is on and not already built.
		if (eventTog.value && type != EventViewType.Event) { 
			ResetButtons();
			type = EventViewType.Event;
			// With no events, the list and the detail view are hidden and nothing is selected.
			if (eventList.Count == 0) {
				scroll.gameObject.SetActive(false);
				view.HideView();
				return;
			} else {
				scroll.gameObject.SetActive(true);
				if (eventList.Count > 5) {
					manager.enabled = true;
					scroll.enabled = true;
					manager.SetEventInfo(eventList.ToArray());
					manager.RefreshAllChildren();
				} else {
					scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
					scroll.transform.localPosition = new Vector3(-556f,-54f,0);
					manager.enabled = false;
					scroll.enabled = false;
					for (int i = 0; i < buttons.Length; i++) {
						// Five or fewer buttons are stacked manager.itemSize apart, going down
						// from y = 0.
						buttons[i].transform.localPosition = new Vector3(0f,i * -manager.itemSize,0f);
						buttons[i].nowIndex = -i;
						if (i < eventList.Count) {
							buttons[i].gameObject.SetActive(true);
							PromoEventStatus item = eventList[i];
							buttons[i].UpdateEventButtonInfo(item);
						} else {
							buttons[i].gameObject.SetActive(false);
						}
					}
				}
				// Selecting the first button is deferred with a zero-delay Invoke, and the
				// IsInvoking check keeps it from being queued twice.
				if (!IsInvoking("showDefault")) {
					Invoke("showDefault",0f);
				}
			}
		}
	}

	public void clickButtonItem (UIEventButton button) {
		// Only the toggle that turns on updates the selection, so the one switching off is
		// ignored.
		if (button.buttonTog.value) {
			manager.selectIndex = button.GetRealIndex();
		}
	}

	public void showDefault () {
		buttons[0].buttonTog.value = true;
	}

	public void ShowNotic () {
		noticTog.Set(true,true);
	}

	public void UpdateNotic () {
		if (noticTog.value && type != EventViewType.Notic) {
			ResetButtons();
			type = EventViewType.Notic;
			if (noticList.Count == 0) { 
				scroll.gameObject.SetActive(false);
				view.HideView();
				return;
			} else {
				scroll.gameObject.SetActive(true);
				if (noticList.Count > 5) {
					manager.enabled = true;
					scroll.enabled = true;
					manager.SetEventInfo(noticList.ToArray());
					manager.RefreshAllChildren();
				} else {
					scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
					scroll.transform.localPosition = new Vector3(-556f,-54f,0);
					manager.enabled = false;
					scroll.enabled = false;
					for (int i = 0; i < buttons.Length; i++) {
						buttons[i].transform.localPosition = new Vector3(0f,i * -manager.itemSize,0f);
						buttons[i].nowIndex = -i;
						if (i < noticList.Count) {
							buttons[i].gameObject.SetActive(true);
							PromoEventStatus item = noticList[i];
							buttons[i].UpdateEventButtonInfo(item);
						} else {
							buttons[i].gameObject.SetActive(false);
						}
					}
				}
				if (!IsInvoking("showDefault")) {
					Invoke("showDefault",0f);
				}
			}
		}
	}

	public void ClearList () {
		noticList.Clear();
		eventList.Clear();
	}

	public void ResetButtons () {
        // Resets both selection indices to 1, shows and unselects every button at its stacked
        // position, and moves the scroll view back to its start, so each tab rebuild begins from
        // the same layout.
        view.selectIndex = 1;
		manager.selectIndex = 1;
		manager.enabled = false;
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].gameObject.SetActive(true);
			buttons[i].transform.localPosition = new Vector3(0f,i * -manager.itemSize,0f);
			buttons[i].buttonTog.Set(false,true);
			buttons[i].nowIndex = 0;
		}
		buttonsGrid.enabled = true;
		scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		scroll.transform.localPosition = new Vector3(-556f,-54f,0);
	}

	public void ResetViewType () {
		// Setting type to Idle with both tabs off makes the next ShowEvent or ShowNotic rebuild
		// its list.
		type = EventViewType.Idle;
		eventTog.Set(false,true);
		noticTog.Set(false,true);
	}
}

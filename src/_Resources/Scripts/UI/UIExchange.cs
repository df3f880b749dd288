/*
 * Runs the voucher exchange shop. OpenExchangeShop fetches the categories into the tab buttons and
 * selects the first one, and ShowExchangeView pages that category's items across the shopItems
 * slots. OnItemExchangeQuery checks an item before OpenExchange asks for a phone number.
 * OnExchange confirms the number and sends the exchange, and ExchangeResult closes the whole shop
 * and shows the server's message. showViewType remembers the shown tab, so repeated toggle events
 * do not reload it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

public class UIExchange : MonoBehaviour {
	public GameObject holder;
	public GameObject recordHolder;
	public GameObject exchangeHolder;
	public UILabel couponLabel;
	public UIGrid buttonGrid;
	public UIExchangeButton[] buttons;
	public UIToggle buttonRecorder;
	public UIInput nameInput;
	public UIInput phoneInput;
	public UIInput phoneInputRepeat;
	public UIButton buttonExchange;
	public UILabel errorLabel;
	public UIExchangeRecorderItem[] items;
	public ExchangeRecordManager manager;
	public UIScrollView scroll;
	public UIExchangeItem[] shopItems;
	public GameObject leftArrow;
	public GameObject rightArrow;

	public string showViewType = string.Empty;
	public string itemId;
	public PostOfficeClientForItemExchange EXCHANGE;
	private ItemExchangeShopItem[] nowShopItems;
	private int nowPage;
	// Use this for initialization
	void Start () {
	
	}

	void Update()
	{
	}
	
	public void CorrectInput()
	{
		// Exchange is allowed only for an 11-character value that parses as a long; for example,
		// 12345678901 passes and 1234567890a fails.
		buttonExchange.isEnabled = phoneInput.value.Length == 11 && isNumber (phoneInput.value);
	}
	
	public void CheckPhoneNumber()
	{
		errorLabel.gameObject.SetActive (phoneInput.value != phoneInputRepeat.value);
	}
	
	private bool isNumber(string text)
	{
		long number;
		if (long.TryParse(text, out number))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void UpdateConpon()
	{
		couponLabel.text = GameCenter.NowUser.voucher.ToString ();
	}

	public void OpenExchangeShop()
	{
		GameCenter.onUserNotifyAction (UserTaskAction.OpenItemExchange);

		EXCHANGE.onItemExchangeShopList ((ItemExchangeShopCategory[] list) => {
			for(int i = 0; i<buttons.Length;i++)
			{
				if (i<list.Length)
				{
					buttons[i].gameObject.SetActive(true);
					buttons[i].nowCategory = list[i];
					buttons[i].titleLabel.text = buttons[i].nowCategory.categoryName;
				}
				else
				{
					buttons[i].gameObject.SetActive(false);
				}
			}
			buttonGrid.enabled = true;
			holder.SetActive (true);
			UpdateConpon();
			// Selects the first category one frame later; buttons must have at least one entry.
			StartCoroutine(showDefaultView());
		});
	}

	private IEnumerator showDefaultView()
	{
		yield return null;
		buttons [0].toggle.value = true;
	}

	public void CloseExchangeShop()
	{
		for(int i = 0; i< buttons.Length;i++)
		{
			buttons[i].toggle.Set(false,true);
		}
		buttonRecorder.Set (false, true);
		// Clearing showViewType lets the next toggle reload its view.
		showViewType = string.Empty;
		recordHolder.SetActive (false);
		exchangeHolder.SetActive (false);
		holder.SetActive (false);
	}

	public void CloseExchangeUserInfoView()
	{
		exchangeHolder.SetActive (false);
	}

	public void ShowExchangeView(UIExchangeButton button)
	{
		if (button.nowCategory.categoryName == string.Empty)
		{
			return;
		}
		// Reacts only when a toggle turns on for a tab other than the one shown.
		if (button.toggle.value && showViewType != button.titleLabel.text)
		{
			showViewType = button.titleLabel.text;
			UpdateShopItemList(button.nowCategory.itemList,0);
		}
	}

	public void UpdateShopItemList(ItemExchangeShopItem[] list, int page = 0)
	{
		nowShopItems = list;
		nowPage = page;
		for(int i = 0; i< shopItems.Length;i++)
		{
			// Slot i shows item i + page × slot count; with four slots, page 1 covers items 4 to
			// 7, and the remaining slots are hidden.
			if (i + page * shopItems.Length<list.Length)
			{
				shopItems[i].gameObject.SetActive(true);
				shopItems[i].UpdateExchangeShopItem(list[i + page *shopItems.Length]);
			}
			else
			{
				shopItems[i].gameObject.SetActive(false);
			}
		}

		// The arrow bounds count four items per page: 10 items give ceil(2.5) - 1 = 2 as the last
		// page, and an empty list gives -1, which hides the right arrow.
		double nowFloat = (double)nowShopItems.Length/4;
		int maxPage = (int)(System.Math.Ceiling(nowFloat)) - 1;
		leftArrow.SetActive (page > 0);
		rightArrow.SetActive (page<maxPage);
	}

	public void clickLeftArrow()
	{
		if (nowPage> 0)
		{
			nowPage--;
			UpdateShopItemList(nowShopItems, nowPage);
		}
	}

	public void clickLRightArrow()
	{		
		if (nowPage< Math.Ceiling((double)nowShopItems.Length/4) - 1)
		{
			nowPage++;
			UpdateShopItemList(nowShopItems, nowPage);
		}
	}

	public void ShowRecorderView()
	{
		if (buttonRecorder.value && showViewType != "Recorder")
		{
			// Recorder marks the record tab and is kept apart from category titles.
			showViewType = "Recorder";
			EXCHANGE.onItemExchangeList((ItemExchangeRecorder[] list) => {
				UpdateItems(list);
			});
		}
	}
	
	public void OpenExchange(string id)
	{
		itemId = id;
		exchangeHolder.SetActive (true);
		// ScaleFrom animates from a tenth of the size back to the current scale, so the scale is
		// reset to one first.
		exchangeHolder.transform.localScale = Vector3.one;
		phoneInput.value = string.Empty;
		phoneInputRepeat.value = string.Empty;
		buttonExchange.isEnabled = false;
		iTween.ScaleFrom(exchangeHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}
	
	public void OnExchange()
	{
		GameCenter.ALERT.CreatAlertBox ("是否确认该手机号码为：" + phoneInput.value, () => {
			GameCenter.WINDOW.LoadingStart();
			// Runs only after the user confirms; ExchangeResult ends the loading indicator.
			EXCHANGE.onItemExchange(itemId, GameCenter.NowUser.puid, phoneInput.value, ExchangeResult);
		},"确认信息","确定","取消",null);
	}
	
	public void ExchangeResult(bool result, string desc)
	{
		GameCenter.WINDOW.LoadingEnd();
		// Every result, success or failure, closes the whole shop before the message is shown.
		CloseExchangeShop();
		UpdateConpon();
		GameCenter.ALERT.CreatWarningBox(desc,null,"确认信息","确定");
	}

	public void UpdateItems(ItemExchangeRecorder[] infos)
	{
		if (infos.Length == 0)
		{
			scroll.gameObject.SetActive(false);
			return;
		}
		else
		{
			scroll.gameObject.SetActive(true);
		}
		manager.SetExchangeRecorder (infos);
		// More than eight records go to the manager with scrolling on; eight or fewer are laid out
		// directly with scrolling off.
		if (infos.Length > 8)
		{
			manager.enabled = true;
			scroll.enabled = true;
			manager.RefreshAllChildren(false);
		}
		else
		{
			scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			scroll.transform.localPosition = new Vector3(0, -116, 0) ;
			manager.enabled = false;
			scroll.enabled = false;
			for(int i = 0; i< items.Length;i++)
			{
				// Rows are stacked by the manager's itemSize, and each row stores -i as its
				// nowIndex.
				items[i].transform.localPosition = new Vector3(0, -i * manager.itemSize, 0);
				items[i].nowIndex = -i;
				if (i<infos.Length)
				{
					items[i].gameObject.SetActive(true);
					ItemExchangeRecorder info = infos[i];
					items[i].UpdateItem(info);
				}
				else
				{
					items[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void OnItemExchangeQuery(ItemExchangeShopItem item)
	{
		EXCHANGE.onItemExchangeQuery (item.item_id, (bool result, string itemName, int cost, string desc) => {
			if (result)
			{
				// The confirmation text comes from the R_ItemExchangeComfirm template, filled with
				// the cost and item name; confirming opens the phone form.
				GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_ItemExchangeComfirm", cost.ToString (), itemName),() => {
					OpenExchange (item.item_id);
				},"确认信息","确定","取消",null);
			}
			else
			{
				GameCenter.ALERT.CreatWarningBox(desc, null,"确认信息","确定");
			}
		});
	}
}

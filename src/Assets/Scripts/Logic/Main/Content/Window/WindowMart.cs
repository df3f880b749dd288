/*
 * Lists market items, collects contact details in a form and sends the exchange through
 * GameCenter. It also shows the user's current count of two torpedo items.
 */
using UnityEngine;

public class WindowMart : MonoBehaviour
{
    public GameObject connectHolder;
    public UIButton buttonConfirm;
    public UIMartItem[] items;
    public UIInput nameInput;
    public UIInput phoneInput;
    public UIInput qqInput;
    public UIInput cardInput;

    public UILabel torpedo05Label;
    public UILabel torpedo06Label;

    private MartItemInfo nowInfo;
	// Use this for initialization
	void Start () 
    {
        // Each item slot takes the market entry at the same index, so the game data must hold at
        // least items.Length entries.
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetMartItemInfo(GameCenter.GD.martItemInfoes[i]);
        }
        UpdateCurBomb();
	}

    /// <summary>
    /// Confirm is enabled only when nameInput and qqInput are non-empty, the phone has 9 or more
    /// characters and the card is exactly 18; a 17-character card keeps it disabled.
    /// </summary>
    public void CorrectInput()
    {
        buttonConfirm.isEnabled = (nameInput.value.Length > 0 && phoneInput.value.Length > 8 && qqInput.value.Length > 0 && cardInput.value.Length == 18 ? true : false);
    }

    /// <summary>
    /// Opening the form remembers the chosen item and clears every field, so confirm starts
    /// disabled until CorrectInput passes.
    /// </summary>
    public void ShowConnectView(MartItemInfo info)
    {
        nowInfo = info;
        buttonConfirm.isEnabled = false;
        nameInput.value = string.Empty;
        phoneInput.value = string.Empty;
        qqInput.value = string.Empty;
        cardInput.value = string.Empty;
        connectHolder.SetActive(true);
    }

    public void CloseConnectView()
    {
        connectHolder.SetActive(false);
    }

    /// <summary>
    /// The loading indicator starts before the exchange request is sent, and the form closes right
    /// away.
    /// </summary>
    public void ConfirmItem()
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.onUserMarketExchange(nowInfo, nameInput.value, phoneInput.value, qqInput.value, cardInput.value);
        connectHolder.SetActive(false);
    }
    public void UpdateItems()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].CheckItemCanConfirm();
        }
        UpdateCurBomb();
    }

    public void UpdateCurBomb()
    {
        // Each label shows the item name, an "x", then the user's count.
        torpedo05Label.text = GameCenter.GD.GetItemInfo("TORPEDO_5").name + "x" + GameCenter.NowUser.GetItemCount("TORPEDO_5");
        torpedo06Label.text = GameCenter.GD.GetItemInfo("TORPEDO_6").name + "x" + GameCenter.NowUser.GetItemCount("TORPEDO_6");
    }
}

/*
 * Item detail panel with give and sale sub-panels. UpdateItemInfo stores the current item and an
 * optional fixed recipient, then sets the labels and chooses which buttons show. The Open and
 * Close methods toggle the sub-panels, and CorrectInput checks their quantity fields and turns the
 * confirm buttons on or off. GiveItem, SaleItem and OnUserEquipOn pass nowIwc's id and the typed
 * values to GameCenter handlers.
 */
using UnityEngine;

public class UIHandleItem : MonoBehaviour 
{
    public UIItem item;
    public UILabel nameLabel;
    public UILabel saleValueLabel;
    public UILabel descLabel;

    public GameObject giveHolder;
    public UIItem giveItem;
    public UIInput giveInputLabel;
    public UIInput giveNumInputLabel;

    public GameObject saleHolder;
    public UIItem saleItem;
    public UIInput saleNumInputLabel;

    public UIButton buttonShowSale;
    public UIButton buttonShowGive;
    public UIButton buttonEquip;
    public UIButton buttonSale;
    public UIButton buttonGive;

    /// <summary>
    /// The item that every sub-panel and action works on; its count caps the give and sale amounts.
    /// </summary>
    IdWithCount nowIwc;
    /// <summary>
    /// A non-null value is a fixed recipient: the recipient field is filled and disabled, and
    /// CloseGiveItem leaves it in place.
    /// </summary>
    string nowUserId;
	// Use this for initialization
	void Start () 
    {
	
	}

    public void SetNowIwc(IdWithCount iwc)
    {
        nowIwc = iwc;
    }

    public IdWithCount GetNowIwc()
    {
        return nowIwc;
    }

    public void UpdateItemInfo(IdWithCount iwc,bool needSale = true,string userId = null)
    {
        nowIwc = iwc;
        nowUserId = userId;
        ItemInfo itemInfo = GameCenter.GD.GetItemInfo(iwc.id);
        item.UpdateItem(iwc);
        nameLabel.text = itemInfo.name;
        saleValueLabel.text = itemInfo.isCanSale ? itemInfo.saleValue + " 金币/个" : "不可出售";
        // With needSale false, the sale button stays hidden even for sellable items; the equip
        // button follows the same sellable flag.
        buttonShowSale.gameObject.SetActive(needSale ? itemInfo.isCanSale : false);
        buttonShowGive.gameObject.SetActive(itemInfo.isCanGive);
        if (buttonEquip != null)
        {
            buttonEquip.gameObject.SetActive(itemInfo.isCanSale);
        }
        descLabel.text = itemInfo.desc;
        if (userId != null)
        {
            giveInputLabel.value = userId;
            giveInputLabel.enabled = false;
        }
        else
        {
            giveInputLabel.enabled = true;
        }
    }
    
    /// <summary>
    /// Re-checks whichever sub-panel is open. A quantity must parse as a positive int, an amount
    /// above nowIwc.count is rewritten to the count, and text starting with "0" keeps the button
    /// off. With a count of 5, "8" becomes "5" and is accepted, "07" parses to 7 but stays
    /// disabled, and "-2" or "abc" disable the button. Giving also needs a recipient.
    /// </summary>
    public void CorrectInput()
    {
        if (giveHolder.activeSelf)
        {
            if (giveNumInputLabel.value == string.Empty || giveInputLabel.value == string.Empty)
            {
                buttonGive.isEnabled = false;
            }
            if (giveNumInputLabel.value.Length > 0)
            {
                int giveNum;
                if (!int.TryParse(giveNumInputLabel.value, out giveNum) || giveNum <= 0)
                {
                    buttonGive.isEnabled = false;
                }
                else
                {
                    if (giveNum > nowIwc.count)
                    {
                        giveNumInputLabel.value = nowIwc.count.ToString();
                    }
                    buttonGive.isEnabled = giveInputLabel.value != string.Empty && giveNumInputLabel.value.Substring(0, 1) != "0";
                }
            }        
        }
        if (saleHolder.activeSelf)
        {
            if (saleNumInputLabel.value == string.Empty)
            {
                buttonSale.isEnabled = false;
            }
            if (saleNumInputLabel.value.Length > 0)
            {
                int saleNum;
                if (!int.TryParse(saleNumInputLabel.value, out saleNum) || saleNum <= 0)
                {
                    buttonSale.isEnabled = false;
                }
                else
                {
                    if (saleNum > nowIwc.count)
                    {
                        saleNumInputLabel.value = nowIwc.count.ToString();
                    }
                    buttonSale.isEnabled = saleNumInputLabel.value.Substring(0, 1) == "0" ? false : true;
                }
            }        
        }   
    }

    public void OpenGiveItem()
    {
        giveHolder.SetActive(true);
        buttonGive.isEnabled = false;
        giveItem.UpdateItem(nowIwc);
    }

    public void CloseGiveItem()
    {
        if (nowUserId == null)
        {
            giveInputLabel.value = string.Empty;
        }
        giveNumInputLabel.value = string.Empty;
        giveHolder.SetActive(false);
    }

    public void OpenSaleItem()
    {
        saleHolder.SetActive(true);
        buttonSale.isEnabled = false;
        saleItem.UpdateItem(nowIwc);           
    }

    public void CloseSaleItem()
    {
        saleNumInputLabel.value = string.Empty;
        saleHolder.SetActive(false);
    }

    /// <summary>
    /// int.Parse throws on text that is not a number, so this depends on the give button being
    /// enabled only after CorrectInput accepted the amount.
    /// </summary>
    public void GiveItem()
    {
        GameCenter.onUserGiveItem(nowIwc.id, giveInputLabel.value, int.Parse(giveNumInputLabel.value));       
    }

    public void SaleItem()
    {
        GameCenter.onUserSaleItem(nowIwc.id, int.Parse(saleNumInputLabel.value));
    }

    public void OnUserEquipOn()
    {
        GameCenter.onUserEquipTorepdo(nowIwc.id,true);     
    }
}

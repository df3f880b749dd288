/*
 * Shows one item slot: an icon looked up from an item or weapon id, or taken straight from the id,
 * and a label with a count or a description. The data last passed in is kept for the getters.
 */
using UnityEngine;

public class UIItem : MonoBehaviour 
{
    public UISprite icon;
    public UILabel countLabel;

    /// <summary>
    /// Each overload writes only its own field, so after a weapon is shown GetSelfIwc still returns
    /// the earlier count entry.
    /// </summary>
    IdWithCount selfIwc;
    IdWithDesc selfIwd;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public virtual void UpdateItem(IdWithCount iwc)
    {
        selfIwc = iwc;
        icon.gameObject.SetActive(true);
        countLabel.gameObject.SetActive(true);
        icon.spriteName = GameCenter.GD.GetItemIcon(iwc.id);
        icon.MakePixelPerfect();
        // The id "LEVELUP" gets an unlock caption built around the count instead of the bare
        // number.
        countLabel.text = iwc.id == "LEVELUP" ? "解锁" + iwc.count + "倍炮台" : iwc.count.ToString();
    }

    public virtual void UpdateItem(IdWithDesc iwd)
    {
        selfIwd = iwd;
        icon.gameObject.SetActive(true);
        countLabel.gameObject.SetActive(true);
        icon.spriteName = GameCenter.GD.GetItemIcon(iwd.id);
        icon.MakePixelPerfect();
        countLabel.text = iwd.desc;
    }

    public virtual void UpdateWeaponItem(IdWithDesc iwd)
    {
        selfIwd = iwd;
        icon.gameObject.SetActive(true);
        countLabel.gameObject.SetActive(true);
        icon.spriteName = GameCenter.GD.GetWeaponViewInfo(iwd.id).iconName;
        icon.MakePixelPerfect();
        countLabel.text = iwd.desc;
    }

    public virtual void UpdateItemWithSpriteName(IdWithCount iwc)
    {
        selfIwc = iwc;
        icon.gameObject.SetActive(true);
        countLabel.gameObject.SetActive(true);
        icon.spriteName = iwc.id;
        icon.MakePixelPerfect();
        countLabel.text = iwc.count.ToString();
    }
    /// <summary>
    /// Hides the visuals but keeps the stored data, so the getters still return the last item.
    /// </summary>
    public void SetNullItem()
    {
        icon.gameObject.SetActive(false);
        countLabel.gameObject.SetActive(false);
    }

    public IdWithCount GetSelfIwc()
    {
        return selfIwc;
    }

    public IdWithDesc GetSelfIwd()
    {
        return selfIwd;
    }
}

/*
 * Shows one weapon skin cell with an icon and one status marker, and remembers the item and its
 * wrap index for later use.
 */
using UnityEngine;

public class UIWeaponSkinItem : MonoBehaviour
{
    public int batteryIndex;
    public int skinIndex;
    public GameObject holder;
    public UISprite icon;
    public GameObject selectTag;
    public GameObject equiped;
    public GameObject canBuy;
    public GameObject isActive;

    public int nowIndex;

    public WeaponViewShopItem nowItem;
	// Use this for initialization
	void Start () {
	
	}
	

    public void UpdateItem(GameObject go, int index, int realIndex, WeaponViewShopItem info)
    {
        nowIndex = realIndex;
        nowItem = info;
        UpdateWeaponSkin(info);
    }

    public void UpdateWeaponSkin(WeaponViewShopItem item)
    {
        nowItem = item;
        icon.spriteName = item.viewInfo.iconName;
        icon.MakePixelPerfect();
        equiped.SetActive(item.isEquiped);
        // Equipped takes priority over active, and the buy marker appears only when the skin is
        // neither equipped nor active.
        isActive.SetActive(item.isActive && !item.isEquiped);
        canBuy.SetActive(item.isCanActive && !item.isEquiped && !item.isActive);
    }
}

/*
 * Runs the weapon skin window, which has a selection view of batteries and a detail view for one
 * skin. Clicking a battery whose select tag is shown starts loading and requests the skin market.
 * While isSkinView is set, UpdateBatteryState lists that battery's skins and opens the equipped
 * one in UpdateDetail. UpdateDetail shows one of four states (outdated, equipped, owned but not
 * equipped, not owned), and for a skin not owned it fills the storage options that SelectData1–3
 * turn into price displays. OnEquip and OnBuy send requests for the current skin and the chosen
 * option.
 */
using UnityEngine;

public class WindowBattery : MonoBehaviour {
	public UIBatteryItem[] 			items;
	public GameObject				selectHolder;
	public GameObject				detailHolder;

	public UILabel					nameLabel;
	public UILabel					coinLabel;
	public UILabel					diamondLabel;
	public UILabel					couponsLabel;
	public UISprite					icon;
	public UILabel					descLabel;
	public UILabel					dateLabel;
	public GameObject				selectEffect;

	public UIStorageItem[]			storages;
	public UIGrid					storageGrid;
	public UIButton					buttonEquip;
	public UIButton					buttonBuy;
	public UILabel					buttonBuyLabel;

	public UIItem[]					buyItems;
	public UIGrid					buyItemGrid;
	public UILabel					buyInfoLabel;
	public UILabel					infoLabel;

	public UIWeaponSkinItem[]		skins;
	public UIScrollView				scrollView;
	public WeaponSkinItemManager	manager;

	public WeaponViewShopItem		nowItem;
	/// <summary>
	/// Set when a battery's skins are requested and cleared by CloseDetail; decides whether
	/// UpdateBatteryState also rebuilds the skin list.
	/// </summary>
	private	bool					isSkinView;
	private int						nowSelectBatteryIndex;
	/// <summary>
	/// Index into nowItem.skin_price, set by the SelectData handlers and read by OnBuy.
	/// </summary>
	private int						nowSelectStorageIndex;




	private void Start () {
		foreach (UIBatteryItem b in items) {
			// The listener sits on the icon child, so ShowBatteryInfo walks up the hierarchy to
			// find the owning UIBatteryItem.
			UIEventListener.Get(b.icon.gameObject).onClick = ShowBatteryInfo;
		}
	}

	private void Update () {

	}

	public void UpdateBatteryState () {
		UpdateBattery();
		if (isSkinView) {
			WeaponViewShopItem[] marketItems = GameCenter.GetWeaponViewShopMarket(nowSelectBatteryIndex);
			UpdateSkins(marketItems);
			// Opens the detail of the first skin marked equipped; if none is equipped, the detail
			// view is left as it was.
			foreach (WeaponViewShopItem m in marketItems) {
				if (m.isEquiped) {
					UpdateDetail(m);
					break;
				}
			}
		}
	}

	public void ShowBatteryInfo (GameObject go) {
		UIBatteryItem bi = go.GetComponentInParent<UIBatteryItem>();
		// Only batteries with their select tag shown open the skin view.
		if (bi.selectTag.activeSelf) {
			GameCenter.WINDOW.LoadingStart();
			isSkinView = true;
			nowSelectBatteryIndex = bi.batteryIndex;
			GameCenter.onUserRequstWeaponViewMarket();
		}
	}

	public void UpdateBattery () {
		foreach (UIBatteryItem b in items) {
			b.UpdateBatteryItem();
		}
	}

	public void UpdateDetail (WeaponViewShopItem item) {
		// Ends the loading indicator that the market, equip and buy requests start.
		GameCenter.WINDOW.LoadingEnd();
		selectHolder.SetActive(false);
		detailHolder.SetActive(true);
		nowItem = item;
		nameLabel.text = item.viewInfo.name;
		coinLabel.text = GameCenter.NowUser.coin.ToString();
		diamondLabel.text = GameCenter.NowUser.diamond.ToString();
        couponsLabel.text = GameCenter.NowUser.coupons.ToString();
		icon.spriteName = item.viewInfo.iconName;
		icon.MakePixelPerfect();
		descLabel.text = item.viewInfo.desc;
		infoLabel.text = item.skin_info;
		buyInfoLabel.gameObject.SetActive(false);
		// Outdated skins hide every action and price. Otherwise the date line shows either the
		// permanent text or the expiry date.
		if (item.isOverVersion) {
            dateLabel.text = string.Empty;
            buttonEquip.gameObject.SetActive(false);
            buttonBuy.gameObject.SetActive(false);
            selectEffect.SetActive(false);
            storageGrid.gameObject.SetActive(false);
            buyItemGrid.gameObject.SetActive(false);
        }
		else {
			dateLabel.text = item.isPermanent ? GameCenter.DD.GetText("S_WeaponViewIsPermanent") : GameCenter.DD.GetText("R_WeapnViewExpireDate",item.exprieDate);
			if (item.isEquiped) {
				buttonEquip.gameObject.SetActive(false);
				buttonBuy.gameObject.SetActive(false);
				selectEffect.SetActive(true);
				storageGrid.gameObject.SetActive(false);
				buyItemGrid.gameObject.SetActive(false);
			} else {
				selectEffect.SetActive(false);
				if (item.isActive) {
					buttonEquip.gameObject.SetActive(true);
					storageGrid.gameObject.SetActive(false);
					buyItemGrid.gameObject.SetActive(false);
					buttonBuy.gameObject.SetActive(false);
				} else {
					dateLabel.text = string.Empty;
					buttonEquip.gameObject.SetActive(false);
					buttonBuy.gameObject.SetActive(true);
					storageGrid.gameObject.SetActive(true);
					// Setting a toggle that is already on changes nothing, so in that case the
					// first storage option is selected directly.
					if (storages[0].toggle.value) {
						nowSelectStorageIndex = 0;
						SelectDate(0);
					} else {
						storages[0].toggle.value = true;
					}
					// Option slots beyond the skin's price list are hidden. storageCount is read
					// with the same index, so it must be at least as long as skin_price.
					for (int i = 0; i < storages.Length; i++) {
						if (i < item.skin_price.Length) {
							storages[i].gameObject.SetActive(true);
							storages[i].titleLabel.text = item.skin_price[i].price_title;
							if (item.storageCount[i] > 0) {
								storages[i].SetCountActive(true);
								storages[i].SetCount(item.storageCount[i].ToString());
							} else {
								storages[i].SetCountActive(false);
							}
						} else {
							storages[i].gameObject.SetActive(false);
						}
					}
					storageGrid.enabled = true;
				}
			}
		}
		CheckSkinSelect();
	}

	public void UpdateSkins (WeaponViewShopItem[] marketItems) {
		// More than 9 skins are handed to the manager with scrolling on. Up to 9 are placed by
		// hand with scrolling off and the view moved back to its start.
		if (marketItems.Length > 9) {
			manager.SetRequestInfos(marketItems);
			manager.enabled = true;
			scrollView.enabled = true;
			manager.RefreshAllChildren(false);
		} else {
			scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			scrollView.transform.localPosition = new Vector3(417f,0,0);
			manager.enabled = false;
			scrollView.enabled = false;
			for (int i = 0; i < skins.Length; i++) {
				// Places skins in three columns 230 apart, with rows manager.itemSize apart; for
				// example, i = 4 lands in column 1 at x = 230 on row 1.
				skins[i].transform.localPosition = new Vector3(i % 3 * 230, -i / 3 * manager.itemSize,0f);
				skins[i].nowIndex = -i;
				if (i < marketItems.Length) {
					skins[i].gameObject.SetActive(true);
					WeaponViewShopItem item = marketItems[i];
					skins[i].UpdateWeaponSkin(item);
				} else {
					skins[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void CheckSkinSelect () {
		foreach (UIWeaponSkinItem skin in skins) {
			// Only the skin whose id matches the detail view's item is marked.
			skin.selectTag.SetActive(nowItem.skin_id == skin.nowItem.skin_id);
		}
	}

	public void SelectDate (int index) {
		if (nowItem.isActive) {
			buyItemGrid.gameObject.SetActive(false);
			buyInfoLabel.gameObject.SetActive(false);
		} else {
			// For a skin not owned, stored copies of this option mean activation instead of
			// purchase. Otherwise its price items are listed, or a cannot-buy notice is shown if
			// it has none.
			buttonBuyLabel.text = nowItem.storageCount[index] > 0 ? "激活" : "购买";
			if (nowItem.storageCount[index] > 0) {
				buyItemGrid.gameObject.SetActive(false);
				buyInfoLabel.gameObject.SetActive(true);
				buyInfoLabel.text = GameCenter.DD.GetText("S_UserWeaponViewItemActive");
			} else if (nowItem.skin_price[index].price_value.Length > 0) {
				buyItemGrid.gameObject.SetActive(true);
				buyInfoLabel.gameObject.SetActive(false);
				for (int i = 0; i < buyItems.Length; i++) {
					if (i < nowItem.skin_price[index].price_value.Length) {
						buyItems[i].gameObject.SetActive(true);
						buyItems[i].UpdateItem(nowItem.skin_price[index].price_value[i]);
					} else {
						buyItems[i].gameObject.SetActive(false);
					}
					
				}
				buyItemGrid.enabled = true;
			} else {
				buyItemGrid.gameObject.SetActive(false);
				buyInfoLabel.gameObject.SetActive(true);
				buyInfoLabel.text = GameCenter.DD.GetText("S_CannotBuyOneWeaponView");
			}
		}
	}

	public void SelectData1 () {
		// Each handler acts only when its own toggle turns on, so the option being switched off in
		// the same change does not reselect.
		if (storages[0].toggle.value) {
			nowSelectStorageIndex = 0;
			SelectDate(0);
		}
	}
	public void SelectData2 () {
		if (storages[1].toggle.value) {
			nowSelectStorageIndex = 1;
			SelectDate(1);
		}
	}
	public void SelectData3 () {
		if (storages[2].toggle.value) {
			nowSelectStorageIndex = 2;
			SelectDate(2);
		}
	}

	public void OnEquip () {
		GameCenter.WINDOW.LoadingStart();
		GameCenter.onUserSetWeaponView(nowItem.viewInfo.id);
	}

	public void OnBuy () {
		GameCenter.WINDOW.LoadingStart();
		// Buys the price entry of the storage option selected last.
		GameCenter.onUserBuyWeaponView(nowItem.skin_price[nowSelectStorageIndex].price_id);
	}

	public void CloseDetail () {
		detailHolder.SetActive(false);
		selectHolder.SetActive(true);
		// Clearing isSkinView stops UpdateBatteryState from reopening the detail view.
		isSkinView = false;
	}
}

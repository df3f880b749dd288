/*
 * Shows one battery option for the current user at the slot given by batteryIndex, and forwards
 * buy and change clicks for that index to GameCenter handlers. Start fills it once, so
 * UpdateBatteryItem must be called again whenever ownership or the current battery changes.
 */
using UnityEngine;

public class UIBatteryItem : MonoBehaviour {
	public GameObject selectTag;
	public UISprite icon;
	public int batteryIndex;
	public UIButton buttonBuy;
	public UIButton buttonSelect;
	public UILabel buyValueLable;
	private BatteryInfo batteryInfo;

	// Use this for initialization
	void Start () {
		UpdateBatteryItem ();
	}
	
	public void UpdateBatteryItem(){
		 batteryInfo = GameCenter.NowUser.GetBatteryWeaponViewInfo(batteryIndex);
		 icon.spriteName = batteryInfo.viewInfo.iconName;
		 icon.MakePixelPerfect();
		 buyValueLable.text = batteryInfo.buyValue.ToString ();
		selectTag.SetActive(GameCenter.NowUser.batteryIndex ==batteryIndex);
		buttonBuy.gameObject.SetActive (!GameCenter.NowUser.IsHaveBattery(batteryIndex));
		// The select button appears only when the battery is neither the current one nor unbought,
		// so it depends on the two states set just above.
		buttonSelect.gameObject.SetActive((selectTag.activeSelf||buttonBuy.gameObject.activeSelf)?false:true);

	}
	
	public void OnUserBuyBattery(){
		GameCenter.onUserBuyBattery (batteryIndex);
	}
	
	public void OnUserChangeBattery(){
		GameCenter.onUserChangeBattery (batteryIndex);
	}
	
}

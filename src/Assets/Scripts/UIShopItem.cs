/*
 * One purchasable shop entry. UpdateItemInfo stores the goods info and writes its description
 * texts. A click starts the loading indicator and sends a charge request for the stored info, as
 * coins or diamonds depending on type.
 */
using UnityEngine;

public class UIShopItem : MonoBehaviour
{
	public int index;
	public PaymentType paymentType;
	public ChargeTargetType type;
	public GameObject freeCoinHolder;
	public UILabel freeCoinLabel;
	public UILabel valueLabel;
	public UILabel rmbLabel;
	private UnionGoodsInfo nowInfo;

	private void Start()
	{
		UIEventListener.Get(base.gameObject).onClick = new UIEventListener.VoidDelegate(this.ClickItem);
	}

	public void UpdateItemInfo(UnionGoodsInfo info)
	{
		this.nowInfo = info;
		if (this.freeCoinHolder != null)
		{
			// The bonus holder is shown only when freeCoinValue is positive.
			this.freeCoinHolder.SetActive((info.freeCoinValue <= 0) ? false : true);
		}
		if (this.freeCoinLabel != null)
		{
			this.freeCoinLabel.text = info.freeCoinDesc;
		}
		this.valueLabel.text = info.coinDesc;
		this.rmbLabel.text = info.rmbDesc;
	}

	public void ClickItem(GameObject go)
	{
		// Diamond entries use the diamond request. Coin entries use the coin request with the
		// Direct plat type on every branch, and the Vietnam_Default branch also shows the shop's
		// payment-waiting object. Any other target type does nothing.
		ChargeTargetType chargeTargetType = this.type;
		if (chargeTargetType != ChargeTargetType.Coin)
		{
			if (chargeTargetType == ChargeTargetType.Diamond)
			{
				GameCenter.WINDOW.LoadingStart();
				GameCenter.onEvroTixUserChargeUnionGoodsDiamond(this.nowInfo);
			}
		}
		else if (GameCenter.NowBranchSetting.type == BranchIdentifier.EvroTix)
		{
			GameCenter.WINDOW.LoadingStart();
			GameCenter.onEvroTixUserChargeUnionGoodsCoin(this.nowInfo, ChargePlatType.Direct);
		}
		else
		{
			GameCenter.WINDOW.LoadingStart();
			if (GameCenter.NowBranchSetting.type == BranchIdentifier.Vietnam_Default)
			{
				GameCenter.WINDOW.windowShop.sollarenPayWaiting.SetActive(true);
			}
			GameCenter.onEvroTixUserChargeUnionGoodsCoin(this.nowInfo, ChargePlatType.Direct);
		}
	}
}

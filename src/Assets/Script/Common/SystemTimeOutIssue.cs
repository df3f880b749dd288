/*
 * Operations that can time out: authorisation, payments and union goods.
 */
using UnityEngine;

public enum SystemTimeOutIssue
{
	WeChatIssue,
	WechatAuth,
	QQAuth,
	ForkAuth,
	PayMoneyAli,
	PayMoneyWechat,
	PayMoneyWechatHeePay,
	PayMoneyIos,
	PayMoneyFork,
	UnionGoodsGetGoods,
}

/*
 * Pay type codes sent with a SollaRen order; the values start at 500.
 */
using UnityEngine;

//SollaRen下单时的paytype，服务器按同样的编号回复
public enum SollaRenPayType
{
    IosIAP = 500,
    WebAlipay = 501,
    WeChatWIFI = 503,
    Alipay = 504,
}

using UnityEngine;

//联盟商品支付类型，编号同订单的支付类型
public enum UnionGoodsPayType
{
    Alipay = 2,         //支付宝
    IosIAP = 3,         //Apple IAP
    Wechat = 4,         //微信
    HeepayWechat = 5,   //汇付宝
    Midas = 9,          //应用宝
    Vivo = 14,
    AliPlatform = 19,
}

using UnityEngine;

public enum ChargePlatType
{
    Direct,
    Ali,    //网页支付类型 1
    WeChat, //网页支付类型 2
}

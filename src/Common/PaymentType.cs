/*
 * Payment kind; IAP is 0, so a default PaymentType value is IAP.
 */
using UnityEngine;

public enum PaymentType
{
    General = 1,
    IAP = 0,//苹果支付
}

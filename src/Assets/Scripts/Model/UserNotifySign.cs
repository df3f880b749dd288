/*
 * Serializable flags for pending UI notifications such as new mail, torpedoes, ready or unread
 * events and vouchers.
 */
using UnityEngine;

[System.Serializable]
public class UserNotifySign
{
    public bool notifyNewMail;
    public bool notifyHasTorpedo;
    public bool notifyBatteryUpgrade;
    public bool notifyBuyTripleGun;
    public bool notifyEventIsReady;
    public bool notifyEventHotHasUnRead;
    public bool notifyEventNoticeHasUnRead;
    public bool notifyHasNewTypeFry;
    public bool notifyHasVoucher;
    public UserNotifySign()
    {
        
    }
}

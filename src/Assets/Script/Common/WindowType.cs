/*
 * Window kinds; PostOffice refreshes BagWindow by this value after item list and equip changes.
 */
using UnityEngine;

public enum WindowType
{
    ShopWindow,
    BagWindow,
    MailBox,
    FriendWindow,
    TopBoardDayBox,
    RecordBox,
    UpgradeWindow,
    BatteryManager,
    EventsWindow,
    BindPhoneWindow,
    PVPFastWindow,
    FishPoolWindow,
    FishPoundWindow,
    WindowItemBuffList,
}

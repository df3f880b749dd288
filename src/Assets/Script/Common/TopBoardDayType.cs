/*
 * Daily leaderboard kinds; the number in top_day's top_type is cast straight to this enum.
 */
using UnityEngine;

//排行榜类型，数值即top_day的top_type
public enum TopBoardDayType
{
    NewUser,
    ItemUseSale,
    ItemGive,
    MostCoin,
    AllTorpedo,
    PKMatch,
}

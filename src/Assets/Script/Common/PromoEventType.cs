using UnityEngine;

public enum PromoEventType
{
    None,
    PublicNotice,   //公告
    VisiteWebsite,  //访问网页
    InternalAction, //游戏内跳转
    DrawReward,     //达成目标领奖
    HotNotice,
    FLASH,
}

/*
 * Local user flags. Each value is an index into UserSignRecorder.signList, so the order of members
 * matters.
 */
using UnityEngine;

//本地用户标记，数值即UserSignRecorder.signList的下标
public enum UserSignRecorderType
{
    IsFinishPKPromoWithTicket,
    IsFinishDiamondGunIntro,
    IsFinishFirstVoucherIntro,
    IsFinishFirstFishPoolIntro,
    IsFinishFirstFishPoundIntro,
    IsUserPassedIDVerify,
}

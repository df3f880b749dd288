/*
 * Actions recorded against a pool fish, from birth through rename and re-mark.
 */
using UnityEngine;

public enum PoolFishActionType
{
    Birth,
    Feed,
    GrownUp,
    EarnMoney,
    Equip,	//碾压鱼
    Sale,
    ChangeName,
    ChangeMark,
}

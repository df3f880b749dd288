using UnityEngine;

/// <summary>
/// Baby is 0, so an unset stage reads as Baby.
/// </summary>
public enum PoolFishStage
{
    Baby,  //鱼孵营
    Adult, //成鱼
    Old,   //老鱼
}

using UnityEngine;

/// <summary>
/// Add is 0; reordering renumbers every later status.
/// </summary>
public enum PoolFishUpdateStaus
{
    Add, //新增
    Remove,//移除
    Change,//数据改变
    CanGrownUp,// 已经可以孵化了   如果长大了,发这条消息
    Grownup,    //已经孵化   
    CanEarnMoney, //已经可赚钱了
    GetOld, //变成老鱼的消息
    SpeedUp, //喂食
    NameChanged,
    MarkChanged,
}

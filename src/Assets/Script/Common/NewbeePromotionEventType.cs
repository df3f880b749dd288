using UnityEngine;

/// <summary>
/// Login is 0, the default for an unset field.
/// </summary>
public enum NewbeePromotionEventType
{
    Login,  //登陆
    Mission,    //任务
}

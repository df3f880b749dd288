using UnityEngine;

//用户任务标记，数值即new_task中的位置
public enum UserTaskSignType
{
    FirstCharge = 0,
    TutorialComplete = 4,
}

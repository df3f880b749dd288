using UnityEngine;

//用户任务标记: FirstCharge 是 new_task 中的位置 (taskSign 的下标); TutorialComplete 是 newtask 消息的 seq, 从1数起 (位置4, 即 checkNowUserTaskSign 读的 taskSign[4])
public enum UserTaskSignType
{
    FirstCharge = 0,
    TutorialComplete = 5,
}

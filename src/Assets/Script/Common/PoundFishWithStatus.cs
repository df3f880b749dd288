/*
 * Pound fish change record: operation type code plus the changed fish data.
 */
using UnityEngine;

[System.Serializable]
public struct PoundFishWithStatus
{ 
    public int operType; //变更信息类型，每个子类型参考“鱼操作类型”
    public PoundFish userFryNewDto; //变更的鱼信息
}

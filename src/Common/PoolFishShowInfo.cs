/*
 * Display tuning for one pool fish: speed, motion style, sizes per growth stage and panel, damping
 * and watch distance.
 */
using UnityEngine;

[System.Serializable]
public struct PoolFishShowInfo
{
    public string id;
    public float speed;    
    public PoolFishMotionType motionType;
    public float sizeOnBaby;    //小鱼显示大小
    public float sizeOnAdult;   //大鱼显示大小
    public float sizeOnOld;     //老鱼显示大小
    public float dampingValue;
    public float distanceWatch;
    public float sizeOnPanel;   //列表显示大小
}

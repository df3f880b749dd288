/*
 * Serializable chat and gifting limits. giveTorpedoFee is a fraction, where 0 means free and 0.1
 * means 10%.
 */
using UnityEngine;

[System.Serializable]
public class SystemSetting
{
    [Tooltip("世界发言花费")]
    public int worldSpeakerCost = 100;
    [Tooltip("世界发言是否可用")]
    public bool isWorldSpeakOn = true;
    [Tooltip("世界发言VIP等级(125)")]
    public int worldSpeakerVIP;
    [Tooltip("房间发言VIP等级(125)")]
    public int roomSpeakerVIP;
    [Tooltip("赠送鱼雷手续费[0:free,0.1:10%](125)")]
    public float giveTorpedoFee;
    [Tooltip("魅力值赠送VIP限制")]
    public int charmGiftVipLimit;
    
    public SystemSetting()
    {
        
    }
}

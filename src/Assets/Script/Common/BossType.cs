using UnityEngine;

//Boss鱼登场音效的下标(SoundManager.bossSoundEffect)，由在线配置newbosscominglist给出
public enum BossType
{
}

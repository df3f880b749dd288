/*
 * Torpedo levels; into_ship's torpedo_hit_count entry at index i maps to (TorpedoType)i.
 */
using UnityEngine;

public enum TorpedoType
{
    Level0,         //TORPEDO_1，界面上不单独列出
    Level1,         //TORPEDO_2
    Level2,
    Level3,
    Level4,
    Level5,         //TORPEDO_6
    None = Level0,  //不选鱼雷，界面以Level0表示
}

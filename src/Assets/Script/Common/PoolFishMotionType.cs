/*
 * Motion styles for a pool fish: normal, lazy or active.
 */
using UnityEngine;

public enum PoolFishMotionType
{
    Normal,
    Lazy,
    Active,
}

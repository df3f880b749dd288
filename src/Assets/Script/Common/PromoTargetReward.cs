/*
 * A promo target's rewards, as an array of ids with counts.
 */
using UnityEngine;

[System.Serializable]
public class PromoTargetReward
{
    public IdWithCount[] reward;
}

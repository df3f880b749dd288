/*
 * Online prize states: idle, cooling down, ready to claim, finished.
 */
using UnityEngine;

public enum OnlinePrizeStatus
{
    Idle,
    Cooldown,
    Ready,
    Finish
}

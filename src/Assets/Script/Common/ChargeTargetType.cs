/*
 * What a charge buys: coins or diamonds.
 */
using UnityEngine;

public enum ChargeTargetType
{
    Coin,
    Diamond,
}

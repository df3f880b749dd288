/*
 * Item ids are used through ToString, so renaming a member changes the id.
 */
using UnityEngine;

//道具ID，以ToString()使用
public enum InventoryItemType
{
    COIN,
    JACKPOT,
}

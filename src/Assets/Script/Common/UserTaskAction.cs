/*
 * Task actions: opening the bag or the item exchange.
 */
using UnityEngine;

public enum UserTaskAction
{
    OpenBag,
    OpenItemExchange,
}

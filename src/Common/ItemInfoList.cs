/*
 * Wrapper for an ItemInfo array; unlike its siblings, it is not marked Serializable.
 */
using UnityEngine;

public struct ItemInfoList
{
    public ItemInfo[] list;
}

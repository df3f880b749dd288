/*
 * Extends UIItem for a row in a scrolling list. UpdateItem stores the row's real index and its
 * IdWithCount so click handlers can read them back later through GetMailInfo and GetRealIndex.
 */
using System;
using UnityEngine;

public class UIAnnexItem : UIItem
{
    public Int32 nowIndex;
    IdWithCount nowIwc;

    // Use this for initialization
    void Start()
    {
    }

    public void UpdateItem(GameObject go, int index, int realIndex, IdWithCount iwc)
    {
        nowIndex = realIndex;
        nowIwc = iwc;

        UpdateItem(iwc);
    }
    public IdWithCount GetMailInfo()
    {
        return nowIwc;
    }
    public int GetRealIndex()
    {
        return nowIndex;
    }
}

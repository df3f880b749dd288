/*
 * Caches one leaderboard page per day type and index. The two-argument constructor stamps the
 * time, marks the page never fetched and starts with empty data; the parameterless one leaves
 * these fields unset.
 */
using UnityEngine;
using System;

public class TopBoardLocalStorage
{
    public TopBoardDayType type;
    public int index;
    public DateTime whenUserGotData;
    public bool isAtLeastGotOnce;
    public TopBoardInfo[] allData;
    public TopBoardInfo selfData;

    public TopBoardLocalStorage()
    {
    }
    public TopBoardLocalStorage(TopBoardDayType _type,int _index)
    {
        type = _type;
        index = _index;
        whenUserGotData = DateTime.Now;
        isAtLeastGotOnce = false;
        allData = new TopBoardInfo[0];
        selfData = new TopBoardInfo();
    }
}

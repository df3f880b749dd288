/*
 * PK title tier: a score range from min to max, with name, icon and frame.
 */
using UnityEngine;

[System.Serializable]
public struct PKScoreTitleInfo
{
    public int titleIndex;
    public int scoreRangeMin;
    public int scoreRangeMax;
    public string titleName;
    public string titleIcon;
    public string titleFrameName;
}

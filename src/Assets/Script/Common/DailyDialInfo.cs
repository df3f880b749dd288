/*
 * Daily dial data: a status code, error text and the prize list.
 */
using UnityEngine;

[System.Serializable]
public class DailyDialInfo
{
    public int status;
    public string errorText;
    public DailyDialItemInfo[] prizeList;
}

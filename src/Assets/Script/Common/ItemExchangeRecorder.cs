/*
 * One exchange record: item, description, status code and text, time and error text.
 */
using UnityEngine;

[System.Serializable]
public struct ItemExchangeRecorder
{
    public string item_id;
    public string exchange_desc;
    public int status;
    public string status_desc;
    public string time;
    public string error_desc;
}

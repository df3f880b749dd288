/*
 * One entry of the mail_list reply, read by JsonUtility; each field name must equal its JSON key,
 * and each entry becomes a MailInfo.
 */
using UnityEngine;

[System.Serializable]
public struct ServerMailInfo
{
    public string id;
    public string emailTitle;
    public string emailContent;
    public string betweenTime;
    public string sendName;
    public string sendUserId;
    public string sendPuid;
    public string recName;
    public string recUserId;
    public int isRead;
    public int isGet;
    public int mailType;
    public int coin;
    public int diamond;
    public string items; //道具列表的JSON数组
}

/*
 * Builds a client mail record from a server mail. It copies names, ids and the read and claimed
 * flags, and merges attached items with coin and diamond amounts into one item array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MailInfo
{
	public string title;
	public string content;
	public DateTime sendDate;
	public bool hasItem;
	public IdWithCount[] items;
	public string senderName;
	public string senderUid;
    public string senderPuid;
	public string reciverName;
	public string reciverUid;
	public bool isRead;
	public bool isGet;
	public string id;
	public MailType mailType;

	public MailInfo(ServerMailInfo smi)
	{
		title = smi.emailTitle;
		content = smi.emailContent;
		
		string time = smi.betweenTime;
		this.senderName = smi.sendName;
		this.senderUid = smi.sendUserId;
		this.reciverName = smi.recName;
		this.reciverUid = smi.recUserId;
		this.isRead = (smi.isRead == 1);
		this.isGet = (smi.isGet == 1);
		this.id = smi.id;
        senderPuid = smi.sendPuid;
		
		
		// An unparseable send time becomes the current local time.
		if (!DateTime.TryParse(time, out sendDate)) 
		{
			sendDate = DateTime.Now;
		}
		
		// The items string is wrapped as an object field because JsonUtility cannot parse a
		// top-level array.
		items = JsonUtility.FromJson<ServerMailItemList>("{\"items\":" + smi.items + "}").items;
        List<IdWithCount> itemsTemp = new List<IdWithCount>();
        if (items != null && items.Length > 0)
        {
            
            foreach (IdWithCount itm in items)
            {
                itemsTemp.Add(itm);
            }
        }
        if (smi.coin > 0)
        {
            // Currency amounts become pseudo-items, so a mail holding only coin or diamonds still
            // reports hasItem.
            itemsTemp.Add(new IdWithCount("COIN", smi.coin));
        }
        if (smi.diamond > 0)
        {
            itemsTemp.Add(new IdWithCount("DIAMOND", smi.diamond));
        }
        items = itemsTemp.ToArray();

        hasItem = (items.Length > 0 ? true : false);

        // Mail type 0 stays 0; any other server value becomes 1.
        this.mailType = (MailType) (smi.mailType == 0 ? 0 : 1);
	}
}

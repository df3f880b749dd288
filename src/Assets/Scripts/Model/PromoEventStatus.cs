/*
 * Builds a promotional event record from a server Hashtable. The start and end dates become a
 * display range. For DrawReward events it also reads a comma-separated list of target thresholds
 * and a matching comma-separated list of reward bundles, where each bundle is '&'-separated
 * "id|count" items. UpdateStatus later copies readiness and progress from a PromoEventStatusBrief
 * with the same eventId and recomputes sortWeight. The reward, target and status getters locate
 * nowTarget within targetList, and treat a nowTarget of -1 as its own case.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PromoEventStatus
{
    public string eventId;
    public string imgAddress = string.Empty;
    public string webUrl = string.Empty;
    public bool isHotEvent;
    private System.DateTime startDate;
    private System.DateTime endDate;
    public string dateDesc; 
    public string mainTitle;
    public string subTitle;
    public string eventDesc;
    public bool isReady;
    public bool isReaded;
    public PromoEventImageSize imageSize;
    public string actionButtonText;
    public PromoEventType eventType;
    public InternalActionType actionType;
    public int[] targetList;
    public PromoTargetReward[] prizeList;
    public int nowTarget;
    public int nowProgress;
    public int initWeight;
    public int sortWeight = 100;

    public PromoEventStatus(Hashtable res,int initW = 0)
    {
        eventId = (string)res["eventId"];
        // If parsing fails, TryParse leaves the date at DateTime.MinValue, so dateDesc then shows
        // "0001.01.01" for that side.
        System.DateTime.TryParse((string)res["startDate"], out startDate);
        System.DateTime.TryParse((string)res["endDate"], out endDate);
        dateDesc = startDate.ToString("yyyy.MM.dd") + " - " + endDate.ToString("yyyy.MM.dd");
        mainTitle = (string)res["mainTitle"];
        subTitle = (string)res["subTitle"];
        eventDesc = (string)res["eventDesc"];
        imgAddress = (string)res["imgAddress"];
        webUrl = (string)res["webUrl"];
        actionButtonText = (string)res["actionButtonText"];
        // Flags arrive as ints: only 1 counts as true, and any other value, including the default
        // 0 for a missing key, is false.
        isHotEvent = Zalretec.Base.GetHashValue(res,"isHotEvent",0) == 1;
        imageSize = (PromoEventImageSize)Zalretec.Base.GetHashValue(res,"imageSize",0);
        actionType = (InternalActionType)Zalretec.Base.GetHashValue(res, "actionType", 0);
        eventType = (PromoEventType)Zalretec.Base.GetHashValue(res,"eventType",0);
        isReady = Zalretec.Base.GetHashValue(res, "isReady", 0) == 1;
        // Only DrawReward events carry targets and prizes; every other type leaves both arrays
        // null, which is why each getter checks eventType first.
        if (eventType == PromoEventType.DrawReward)
        {
            nowTarget = Zalretec.Base.GetHashValue(res, "nowTarget", 0);
            nowProgress = Zalretec.Base.GetHashValue(res, "nowProgress", 0);
            string targetStr = (string)res["targetList"];
			string[] targetStrArray;
			// Split runs only when a comma appears after the first character; otherwise the whole
			// string is one entry. For example "500" becomes [500] and "100,500,1000" becomes
			// [100,500,1000].
			if (targetStr.IndexOf(",") > 0)
                targetStrArray = targetStr.Split(',');
            else
            {
                targetStrArray = new string[1];
                targetStrArray[0] = targetStr;
            }
            
            System.Collections.Generic.List<int> targetTempArray = new System.Collections.Generic.List<int>();
            foreach (string t in targetStrArray)
            {
                // int.Parse throws FormatException on any non-numeric entry, which aborts
                // construction of the event.
                targetTempArray.Add(int.Parse(t));
            }
            targetList = targetTempArray.ToArray();

			// Prize bundles line up with targetList by position: prizeList[i] is the reward for
			// reaching targetList[i].
			string prizeStr = (string)res["prizeList"];
			string[] prizeArray;
			if (prizeStr.IndexOf(",") > 0)
                prizeArray = prizeStr.Split(',');
            else
            {
                prizeArray = new string[1];
                prizeArray[0] = prizeStr;
            }
                
            
            System.Collections.Generic.List<PromoTargetReward> prizeTempList = new System.Collections.Generic.List<PromoTargetReward>();
            foreach (string p in prizeArray)
            {
                string[] prizeItems;
				// For example "G1|100&G2|5" yields two items, while "G1|100" stays a single item.
				if (p.IndexOf('&') > 0)
                    prizeItems = p.Split('&');
                else
                {
                    prizeItems = new string[1];
                    prizeItems[0] = p;
                }
					
                System.Collections.Generic.List<IdWithCount> prizeWithCountListTemp = new System.Collections.Generic.List<IdWithCount>();
                foreach (string pr in prizeItems)
                {
                    // Each item must contain '|' followed by an integer count; an item without it
                    // throws when index 1 is read.
                    string[] prizeWithCountProduct = pr.Split('|');
                    prizeWithCountListTemp.Add(new IdWithCount(prizeWithCountProduct[0],int.Parse(prizeWithCountProduct[1])));
                }

                PromoTargetReward targetReward = new PromoTargetReward();
                targetReward.reward = prizeWithCountListTemp.ToArray();
                prizeTempList.Add(targetReward);
            }
            prizeList = prizeTempList.ToArray();
        }
        else
        {
            targetList = null;
            prizeList = null;
        }
        // initWeight has to be set before setEventWeight, because the weight adds it in.
        initWeight = initW;
        setEventWeight();
    }

    /// <summary>
    /// A brief for a different eventId is ignored, so callers may pass any brief to every event.
    /// </summary>
    public void UpdateStatus(PromoEventStatusBrief brief)
    {
        if (eventId == brief.eventId)
        {
            isReady = brief.isReady;
            nowTarget = brief.nowTarget;
            nowProgress = brief.nowProgress;
            setEventWeight();
        }
    }

    /// <summary>
    /// Returns the bundle at nowTarget's position in targetList. A nowTarget of -1 returns the last
    /// bundle. A target not found, or an event that is not DrawReward, returns an empty array.
    /// </summary>
    public IdWithCount[] GetNowReward()
    {
        if (eventType == PromoEventType.DrawReward)
        {
            if (nowTarget != -1)
            {
                int index = Zalretec.Base.GetArrayIndex(targetList,nowTarget);
                if(index != -1)
                    return prizeList[index].reward;
            }
            else
            {
                // With three targets and nowTarget -1, this returns prizeList[2].reward.
                return prizeList[prizeList.Length-1].reward;
            }
        }
        return new IdWithCount[0];
    }

    /// <summary>
    /// Returns the position of nowTarget in targetList, not the target value; it returns -1 when
    /// nowTarget is -1 or the event is not DrawReward.
    /// </summary>
    public int GetNowTarget()
    {
        if (eventType == PromoEventType.DrawReward && nowTarget != -1)
        {
            int index = Zalretec.Base.GetArrayIndex(targetList,nowTarget);
            return index;
        }
        return -1;
    }

    /// <summary>
    /// Builds one status per target: -1 for targets before the current one, 1 for the current one
    /// when isReady and 0 when not, and 0 for later ones. For example targets [100,500,1000],
    /// nowTarget 500 and isReady true give [-1,1,0].
    /// </summary>
    public int[] GetTargetStatus()
    {
        if (eventType == PromoEventType.DrawReward)
        {
            System.Collections.Generic.List<int> statuList = new System.Collections.Generic.List<int>();
            for (int i = 0; i < targetList.Length; i++)
            {
                statuList.Add(0);
            }
            int[] statusArray = statuList.ToArray();
            if (nowTarget == -1)
            {
                // A nowTarget of -1 marks every target -1.
                for (int i = 0; i < statusArray.Length; i++)
                {
                    statusArray[i] = -1;
                }
            }
            else
            {
                int index = Zalretec.Base.GetArrayIndex(targetList, nowTarget);
                for (int i = 0; i < statusArray.Length; i++)
                {
                    if (i < index)
                        statusArray[i] = -1;
                    else if (i > index)
                        statusArray[i] = 0;
                    else if (isReady)
                        statusArray[i] = 1;
                    else
                        statusArray[i] = 0;
                }
            }
            return statusArray;
        }
        return new int[0];
    }

    /// <summary>
    /// Example: initWeight 10, ready, hot, nowTarget 500 gives 100+10+100+50 = 260; with nowTarget
    /// -1, not ready and not hot, it gives 100+10-150 = -40.
    /// </summary>
    void setEventWeight()
    {
        int weight = 100;
        weight += initWeight;
        if (isReady)
            weight += 100;
        if (isHotEvent)
            weight += 50;
        if (nowTarget == -1)
            weight-=150;
        sortWeight = weight;
    }

    /// <summary>
    /// This is a prefix check only: true when imgAddress begins with "http".
    /// </summary>
    public bool IsHaveImage()
    {
        return imgAddress.StartsWith("http");
    }
}

/// <summary>
/// Carries just the fields that UpdateStatus copies onto a matching PromoEventStatus.
/// </summary>
[System.Serializable]
public struct PromoEventStatusBrief
{
    public string eventId;
    public bool isReady;
    public int nowTarget;
    public int nowProgress;

    public PromoEventStatusBrief(string id,bool flag,int target,int progress)
    {
        eventId = id;
        isReady = flag;
        nowTarget = target;
        nowProgress = progress;
    }
}

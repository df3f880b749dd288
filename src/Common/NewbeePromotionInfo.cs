using UnityEngine;

[System.Serializable]
public struct NewbeePromotionInfo
{
    public string sevenEventType; //事件子类型              
    public int seq;	//排序                   
    public int isUse;	//是否开启(1 是  0 否)           
    public int buttonType;	//事件显示类型(0活动显示, 1公告显示) 
    public IdWithCount[] prize;	//奖励数量                
    public int isActivity;	//是否完成(1 是  0 否)          
    public IdWithCount[] makeupCost;	//补签需要花费的数量          
    /// <summary>
    /// Read against target; e.g. progressBar 3 with target 7 is not yet reached.
    /// </summary>
    public int progressBar;	//进度条          
    public int target; //达成目标数量            
    public string sevenEventId; //活动Id
    public string loginPrize;	//登陆奖励描述
}

/*
 * One player's PK result row; the inline Chinese comments name rank, gun level, PK score, used
 * ammo stock, user name and id, prizes, remaining HP and the first-win flag.
 */
using UnityEngine;

[System.Serializable]
public struct PKPrizeInfo
{
    public int seq; //名次                   
    public int shipNum; //炮台等级             
    public int pkScore; //pk积分                  
    public int groove;  //使用过的子弹库存               
    public string userName;	//用户名                  
    public string userId; //用户名ID                
    public IdWithCount[] prizes;	//奖励物品信息              
    public int hp;  //弹孔替换的剩余血量           
    public bool isFirstWin;	//是否是第一个赢得pk
}

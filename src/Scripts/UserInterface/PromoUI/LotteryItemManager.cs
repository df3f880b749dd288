using UnityEngine;

// 彩金转盘(JackPotControl)的一条转轴: 与小游戏老虎机的转轴同样转动, 停在 IconIndex 图标上
public class LotteryItemManager : SmallGameSlotMachinesLottery
{
	//转轴的初始位置由 JackPotControl 摆放, 这里只取面板
	void Start()
	{
		panel = GetComponent<UIPanel>();
	}

	//静止时按当前位置和结果图标备好转动距离, 外部把 status 置 1 即开始转;
	//匀速等待停止(IsStop, 前一条转轴停下时才给)期间, 结果图标移到下一圈, 给了 IsStop 后再停在上面
	void Update()
	{
		if (status == 0)
		{
			resetRunDistance(1800);
		}
		else if (status == 3 && !IsStop)
		{
			resetRunDistance(-5400);
		}
	}
}

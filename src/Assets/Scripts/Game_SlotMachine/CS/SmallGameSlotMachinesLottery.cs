/*
 * Spins a vertically scrolling UIPanel reel through a state machine in FixedUpdate. Status 1
 * speeds up, 2 slows down, 3 waits for a result and 4 eases onto the target icon. Each step moves
 * the panel down by speed and sets clipOffset to the opposite offset, so the clip window stays in
 * place while the content scrolls. Callers set IconIndex, call resetRunDistance, set status to 1
 * and set IsStop once the result is known. The stop then fires onEnd and after it onBeforeEnd.
 */
using System;
using UnityEngine;
using System.Timers;

public class SmallGameSlotMachinesLottery : MonoBehaviour
{
	public UIPanel panel;
	public int status = 0;
    private int speed = 30;
    public int speedmax = 35;
    private int speedholdtime = 10;

    private float RunDistance = 0; //设定转动距离
    private float objectDistance = 0;// 中心点与指定奖品距离

    public int IconIndex;   //结果图标ID
    public bool IsStop = false; //是否已经返回结果


	void Start ()
	{
        panel = transform.GetComponent<UIPanel>();
        // Position and clipOffset start as opposites, the same relation that every later movement
        // step keeps.
        transform.localPosition = new Vector3(0,300,0);
        panel.clipOffset = new Vector2(0,-300);
	}

    private System.Action onBeforeEnd;
    private System.Action onEnd;
    public void setcallback(Action ation)
    {
        onBeforeEnd = ation;
    }
    public void setEndAction(Action ation)
    {
        onEnd = ation;
    }
    /// <summary>
    /// With initY 300, IconIndex 7 and addDistance 0, objectDistance = 0 - 5400 - 2100 - 0 + 300 =
    /// -7200 and RunDistance = 4200. Both stay 0 until this is called, so it has to run before
    /// status 1.
    /// </summary>
    public void resetRunDistance(int addDistance)
    {
        initY = panel.gameObject.transform.localPosition.y;
        objectDistance = (IconIndex - 7)*300 -5400 - (1800 + initY % 1800) - addDistance + initY ;
        RunDistance = -initY + 4500;
    }

    private float initY;
    private float positionY;

	void FixedUpdate ()
	{
        positionY = panel.gameObject.transform.localPosition.y;
        switch (status)
		{ 
		case 0 :
			//等待状态

			break;
		case 1 :
			//加速

			if(-positionY < RunDistance)
			{
                // speed is left at 0 after a stop, so later runs build up from 0 by one each step
                // until speedmax.
                if (speed<speedmax)
				{
					speed++;
				}
			}
			else if(-positionY > RunDistance) 
			{
                status = 2;
			}

			break;
		case 2 :
			//减速

			if(speed > 30){
				// After speed is back down to 30, the reel waits until its travel passes 500 short
				// of the target. In the example above, that is a travel above 6700.
				speed--;

			}
			else
            if(-objectDistance-500 < -positionY)
            {
                status = 3; //判断是否返回得到结果
			}
			
			break;
		case 3 :
			//只在设定时间间隔内匀速运动，如果一开始就有返回结果，就不会执行这个状态
			
            if(Mathf.Abs(-objectDistance+positionY)<300 && IsStop == true)
			{
                status = 4;//得到返回结果后 如果圆盘运动至设定时间间距，就执行匀速运动。
			}
			break;
		case 4 :

            // Inside 200 units, speed drops to 6, then to 3 inside 100 and to 1 inside 50. Within
            // 2 units at speed 1, a final 1-unit step toward the target ends the run.
            if (Mathf.Abs(-objectDistance + positionY) < 2 && speed == 1)
			{//完全到达目标物图标中心位置
                if ((-objectDistance + positionY) > 0)
                {
					panel.gameObject.transform.localPosition = new Vector3(0,positionY-1 ,0);
				}
                else
                {
					panel.gameObject.transform.localPosition = new Vector3(0, positionY+1, 0);
				}
				
				speed = 0;
                status = 0;
                if (onEnd != null)
                   onEnd();
                if (onBeforeEnd != null)
                    onBeforeEnd();

			}
            else
                if (Mathf.Abs(-objectDistance + positionY) < 50)
				{
					speed = 1;
				}
                else
                    if (Mathf.Abs(-objectDistance + positionY) < 100)
					{
						//快到了
						
						speed = 3;
					}
                    else
                        if (Mathf.Abs(-objectDistance + positionY) < 200)
						{
							//接近了
							
							speed = 6;
						}

			break;
		}

        //速度大于0时改变速度
        if (status != 0)
        {
            panel.gameObject.transform.localPosition = new Vector3(0, positionY - speed, 0);
            panel.clipOffset = new Vector2(0, -panel.gameObject.transform.localPosition.y);
        }


	}
}

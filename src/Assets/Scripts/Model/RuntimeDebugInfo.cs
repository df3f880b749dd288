/*
 * Watches post office traffic. messageIntoPostOffice stamps the arrival time and clears the
 * timeout count. Each checkTime call that finds at least timeMax milliseconds elapsed bumps the
 * count, and reaching countMax resets the count and runs the callback.
 */
using System;

public class RuntimeDebugInfo 
{
    public DateTime lastPostOfficeInboxTime;
    public int postOfficeTimeoutCount;
    public RuntimeDebugInfo()
    {
    }

    public void messageIntoPostOffice()
    {
        lastPostOfficeInboxTime = System.DateTime.Now;
        postOfficeTimeoutCount = 0;
    }

    public void checkTime(int timeMax,int countMax,Action callback)
    {
        int nowDiff = getTimeLeft();
        if(nowDiff >= timeMax)
        {
            postOfficeTimeoutCount ++;
            if(postOfficeTimeoutCount >= countMax)
            {
                postOfficeTimeoutCount = 0;
                callback();
            }
        }
    }

    public int getTimeLeft()
    {
        // Despite its name, this returns the milliseconds elapsed since the last inbox message.
        return (int)System.DateTime.Now.Subtract(lastPostOfficeInboxTime).TotalMilliseconds;
    }
}

/*
 * Serializable record of one order with its retry count, user, amount and pay type.
 */
using System;

[Serializable]
public class OrderCheckStatus
{
	public OrderCheckStatus ()
	{
	}
	
	public string order = null;
	public string iosOrder = null;
	public int retryCount = 0;
	public string userId = null;
	public int amount = 0;
	public int payType = 0;
}

/*
 * Serializable wrapper holding an array of order check records.
 */
using System;

[Serializable]
public class OrderCheckStatusList
{
	public OrderCheckStatus[] list = null;
}

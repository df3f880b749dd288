/*
 * Login server address data; every port is kept as a string.
 */
using UnityEngine;

using System;
[Serializable]
public struct LoginServerInfo
{
	public string jettyPort;
	public string serverName;
    public string socketIp;
	public string socketPort;
	public string webSocketPort;
}

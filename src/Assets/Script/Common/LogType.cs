/*
 * Log categories; in global-namespace code this name wins over UnityEngine.LogType.
 */
using UnityEngine;

public enum LogType
{
	System,
	PostInBox,
	PostOutBox,
	HttpRequest,
}

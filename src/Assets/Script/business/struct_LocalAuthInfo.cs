/*
 * Keeps one stored third-party login (platform type, open id, token, expiry text, nickname) and
 * tells whether it has expired; LocalAuthInfoList wraps an array of them for JSON.
 */
using UnityEngine;
using System;

[Serializable]
public class LocalAuthInfo
{
	public int authType;
	public string userOpenId;
	public string accessTonken;
	public string expiresTime;
	public string userNickName;

	private DateTime expiresDate;

	public LocalAuthInfo(int type, string id, string token, string date, string name)
	{
		authType = type;
		userOpenId = id;
		accessTonken = token;
		expiresTime = date;
		userNickName = name;

		DateTime.TryParse (expiresTime, out expiresDate);
	}

	public LocalAuthInfo(LoginPlatType type, string id, string token, DateTime date, string name)
	{
		authType = (int)type;
		userOpenId = id;
		accessTonken = token;
		expiresTime = date.ToString();
		userNickName = name;

		DateTime.TryParse (expiresTime, out expiresDate);
	}

	public LocalAuthInfo()
	{
		authType = 0;
		userOpenId = null;
		accessTonken = null;
		expiresTime = null;
		userNickName = null;
	}

	/// <summary>
	/// Re-parses expiresTime on each call; text that fails to parse leaves DateTime.MinValue, so
	/// the entry counts as expired, and a null open id always counts as expired.
	/// </summary>
	public bool IsOverExpire()
	{
		DateTime now = DateTime.Now;
		DateTime.TryParse (expiresTime, out expiresDate);
		if (userOpenId != null) 
		{
			return now > expiresDate;
		}
		else
		{
			return true;
		}
	}
}

[Serializable]
public class LocalAuthInfoList
{
	public LocalAuthInfo[] list;
}

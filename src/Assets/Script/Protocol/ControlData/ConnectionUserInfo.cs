/*
 * Serializable record of the account fields that login, registration and phone requests write;
 * userPuid and userCreatTime come from the server's login result.
 */
using System;

[Serializable]
public class ConnectionUserInfo
{
	/// <summary>
    /// 用于记录输入的用户名
	/// </summary>
	public string userInputName;
	/// <summary>
    /// 实际使用的用户名
	/// </summary>
	public string userName;
	public string userPass;
	public string userIdCard;
	public string userPhoneNumber;
	public string userEmail;

	public string userPhoneCode;

	public string userNickName;
    public string userPuid;
    public string userCreatTime;

	public ConnectionUserInfo()
	{
		
	}
}

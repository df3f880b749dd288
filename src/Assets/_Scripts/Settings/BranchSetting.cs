/*
 * Holds one development branch's settings: version strings, a default login server address that a
 * server-provided address can override, backup login and game server addresses, a key/value list
 * of server settings, a login-platform mapping, goods lists and sub-settings. The address getters
 * prefer the server-provided login address over the default and rotate through the backup or game
 * addresses by attempt number. The Set and Clear methods overwrite the server-provided values,
 * which GetServerAddressList writes out as JSON text. DeepClone copies through JsonUtility, so the
 * copy has only the fields JsonUtility serializes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 开发分支设置信息 (各分支包 ScriptableObject 的 MainBranchSetting)
/// </summary>
[System.Serializable]
public class BranchSetting
{
	public BranchIdentifier type;
	[Tooltip("当前使用的服务器")]
	public BranchServerType activeServerType;

	#region 版本
	public string nowVersionString;
	public string iosNowVersion;
	public string nowSelfVersion;
	public string iosURLScheme;
	#endregion

	#region 服务器地址
	[Tooltip("默认登陆服务器地址 (以/结尾)")]
	public string loginServerAddress;
	[Tooltip("服务器提供的登陆服务器地址, 空则使用默认地址")]
	public string nowLoginServerAddress;
	[Tooltip("备用登陆服务器地址")]
	public string[] nowLoginServerBackupAddress;
	[Tooltip("游戏服务器地址")]
	public string[] nowGameServerAddress;
	[Tooltip("服务器配置 (id: 键, desc: 值)")]
	public List<IdWithDesc> serverSettings = new List<IdWithDesc>();
	#endregion

	#region 登陆, 商品, 子设置
	public LoginPlatTypeBranchSetting[] loginPlatTypeList;
	public UnionGoodsInfo[] androidGoodsList;
	public UnionGoodsInfo[] iosGeneralGoodsList;
	public UnionGoodsInfo[] diamondGoodsList;
	public LobbyBranchSetting lobbySetting;
	public SystemBranchSetting systemSetting;
	public PVEMasterBranchSetting PVEMasterSetting;
	public CurrencyBranchSetting currencySetting;
	public CustomServiceBranchSetting customServiceSetting;
	#endregion

	#region 服务器地址
	/// <summary>
	/// 登陆服务器地址: 服务器提供的地址优先, 否则为默认地址
	/// </summary>
	public string GetServerAddress()
	{
		// An empty string counts as unset, the same as null, so the default address is used in
		// both cases.
		return string.IsNullOrEmpty(nowLoginServerAddress) ? loginServerAddress : nowLoginServerAddress;
	}

	/// <summary>
	/// 第 retryCount 次尝试(从1起)的登陆服务器地址: 依次轮换登陆服务器和备用地址(仅正式服务器)
	/// </summary>
	public string GetServerAddress(int retryCount)
	{
		// Attempt 1 (or anything below 1), a null backup list, or any server type other than
		// PublicServer always gives the primary address. With 2 backups the cycle length is 3:
		// attempt 2 gives index 1, so backup[0]; attempt 3 gives backup[1]; attempt 4 gives index
		// 0, so the primary again. An empty backup array makes the cycle length 1, so every
		// attempt gets the primary.
		if (retryCount <= 1 || nowLoginServerBackupAddress == null || activeServerType != BranchServerType.PublicServer)
			return GetServerAddress();
		int index = (retryCount - 1) % (nowLoginServerBackupAddress.Length + 1);
		return index == 0 ? GetServerAddress() : nowLoginServerBackupAddress[index - 1];
	}

	/// <summary>
	/// 第 index 个(从0起, 超出则轮换)游戏服务器地址, 没有则为null
	/// </summary>
	public string GetGameServerAddress(int index)
	{
		if (nowGameServerAddress == null || nowGameServerAddress.Length == 0)
			return null;
		// Indexes wrap around the list, so with 3 addresses index 4 gives 4 % 3 = 1, the second
		// address. This holds for index 0 and up.
		return nowGameServerAddress[index % nowGameServerAddress.Length];
	}

	public void SetServerProvideLoginServerAddress(string address)
	{
		nowLoginServerAddress = address;
	}

	public void SetServerProvideLoginServerBackupAddress(string[] list)
	{
		nowLoginServerBackupAddress = list;
	}

	public void SetGameServerAddress(string[] list)
	{
		nowGameServerAddress = list;
	}

	/// <summary>
	/// 清除服务器提供的登陆服务器地址, 回到默认地址
	/// </summary>
	public void ClearServerProvideLoginServerAddress()
	{
		// Once this is null, GetServerAddress falls back to loginServerAddress.
		nowLoginServerAddress = null;
	}

	/// <summary>
	/// 服务器地址 JSON (存入 PlayerPrefs): {nowLoginServerAddress, nowLoginServerBackupAddress[], nowGameServerAddress[]}
	/// </summary>
	public string GetServerAddressList()
	{
		// A null login address concatenates as nothing, so it is written as "". Both arrays go
		// through getJsonArray.
		return "{\"nowLoginServerAddress\":\"" + nowLoginServerAddress
			+ "\",\"nowLoginServerBackupAddress\":" + getJsonArray(nowLoginServerBackupAddress)
			+ ",\"nowGameServerAddress\":" + getJsonArray(nowGameServerAddress) + "}";
	}

	private static string getJsonArray(string[] list)
	{
		// {"a","b"} becomes ["a","b"]; a null array and an empty array both become [].
		return (list == null || list.Length == 0) ? "[]" : "[\"" + string.Join("\",\"", list) + "\"]";
	}
	#endregion

	#region 服务器配置
	/// <summary>
	/// 服务器配置值, 没有则为null
	/// </summary>
	public string GetServerSetting(string key)
	{
		// The first entry whose id matches wins. SetServerSetting keeps ids unique, as long as
		// entries are only added through it.
		foreach (IdWithDesc setting in serverSettings)
		{
			if (setting.id == key)
				return setting.desc;
		}
		return null;
	}

	public void SetServerSetting(string key, string value)
	{
		// An existing key is replaced at the same list position rather than added again, so later
		// lookups cannot find a duplicate.
		int index = serverSettings.FindIndex(setting => setting.id == key);
		if (index >= 0)
			serverSettings[index] = new IdWithDesc(key, value);
		else
			serverSettings.Add(new IdWithDesc(key, value));
	}
	#endregion

	/// <summary>
	/// 分支登陆类型对应的登陆平台, 没有设置则为游客
	/// </summary>
	public LoginPlatType GetLoginPlatType(BranchLoginType loginType)
	{
		if (loginPlatTypeList != null)
		{
			// The first entry for the login type wins. A null list, or a type with no entry, falls
			// through to Visitor.
			foreach (LoginPlatTypeBranchSetting setting in loginPlatTypeList)
			{
				if (setting.type == loginType)
					return setting.platType;
			}
		}
		return LoginPlatType.Visitor;
	}

	/// <summary>
	/// 钻石商品的金币价格 = 钻石数量 * 每个钻石花费金币
	/// </summary>
	public void SetPreDiamondCostCoin(int cost)
	{
		// diamondGoodsList must not be null here. For example, coinValue 60 with cost 10 writes
		// rmbDesc "600".
		for (int i = 0; i < diamondGoodsList.Length; i++)
		{
			diamondGoodsList[i].rmbDesc = (diamondGoodsList[i].coinValue * cost).ToString();
		}
	}

	public BranchSetting DeepClone()
	{
		// Serializing and deserializing builds new objects and arrays, so changing the clone
		// leaves this instance unchanged.
		return JsonUtility.FromJson<BranchSetting>(JsonUtility.ToJson(this));
	}
}

/*
 * Defines the sound-effect and command-line key enums and a ScriptableObject holding game-wide
 * settings such as skill definitions, screen size, retry limits and bullet id rules. Command-line
 * handling works through commandLineArgsKeyValueList, whose value fields hold argument names:
 * GetCommandLineArgKey splits an argument at '=' and looks the name up by value to get its key.
 */
using UnityEngine;

/*
	Resourcs/Database/GameSetting.cs
*/
public enum ButtonClickSoundEffect {
	BUTTON = 0,
	LOCK,
	UNLOCK,
	PK_READY,
	PK_READY_FAIL,
	PK_COUNTDOWN,
	WEAPON_UPGRADE,
	ERROR,
	COIN_FLY,
	NORMAL,
	MART_BUY,
	SHOW_POPUP_INTERFACE,
	CATCH_FISH_DIAMOND
}

public enum CommandLineArgsKey{
	UnNamed = 0,
	DatabaseURL = 1,
	ServerURL = 2,
	NetManagerURL = 3,
	NetManagerPort = 4,
	UserName = 5,
	UserSign = 6,
	MacUUID = 7,
	LoginType = 8
}

[System.Serializable]
public struct CommandLineArgsKeyValue{
	public CommandLineArgsKey key;
	public string value;

	public CommandLineArgsKeyValue(CommandLineArgsKey _key, string _value){
		key = _key;
		value = _value;
	}
}

public class GameSetting : ScriptableObject {

	public GameParamsSetting		GameParams;

	public ScreenEdge				screenEdge;
	public int						ScreenWidth;
	public int						ScreenHeight;

	public string					LocalStorageMD5Key;

	public float					RaycastDistance;

	public SkillSettingInfo[]		SkillSettings;

	public int						BatteryFireRate;

	public int						MessageProtectTimeInSecond;

	public int						UserMaxBulletCount;

	public IdWithCount[]			MessageProtectTimeList;
	
	public int						BankCoolDownDuration;
	
	public int						BulletIdMaxNumber;

	public int						LoginMaxRetryCount;
	
	public int						SocketMaxRetryCount;

	public string[]					TripleBulletIdSuffix;
	
	public string					RobotBulletIdPrefix;
	
	public string[]					CheckInternetConnectionUrlList;
	
	public CommandLineArgsKeyValue[]	commandLineArgsKeyValueList;

	/// <summary>
	/// Both skill lookups stop at the first match and return null if nothing matches.
	/// </summary>
	public SkillSettingInfo GetSkillInfo(string skillId){
		SkillSettingInfo info = null;

		foreach (SkillSettingInfo sInfo in SkillSettings) {
			if(sInfo.id == skillId){
				info = sInfo;
				break;
			}
		}

		return info;
	}

	public SkillSettingInfo GetSkillInfo(SkillType type){
		SkillSettingInfo info = null;
		
		foreach (SkillSettingInfo sInfo in SkillSettings) {
			if(sInfo.type == type){
				info = sInfo;
				break;
			}
		}
		
		return info;
	}

	public string GetCommandLineArgsKeyValue(CommandLineArgsKey key){
		string val = null;

		// Value of the first pair with the key, or null.
		foreach (CommandLineArgsKeyValue slkv in commandLineArgsKeyValueList) {
			if(slkv.key == key){
				val = slkv.value;
				break;
			}
		}

		return val;
	}

	public bool GetCommandLineArgsValueKey(string value, out CommandLineArgsKey key){
		key = CommandLineArgsKey.UnNamed;
		bool result = false;
		// Reverse lookup: matches the stored value, so on false the key stays UnNamed.
		foreach (CommandLineArgsKeyValue slkv in commandLineArgsKeyValueList) {
			if(slkv.value == value){
				key = slkv.key;
				result = true;
				break;
			}
		}
		
		return result;
	}


	/*
	 * 	CommandLineArg 格式 key=value,
	 * */
	public CommandLineArgsKey GetCommandLineArgKey(string CommandLineArg, out string value){
		// For "abc=xyz", with a pair (ServerURL, "abc"), the result is ServerURL and value "xyz".
		// Without '=' the result is UnNamed and the whole argument comes back as the value; an
		// unknown name also gives UnNamed but still returns the text after '='.
		value = CommandLineArg;
		CommandLineArgsKey key = CommandLineArgsKey.UnNamed;
		int index = CommandLineArg.IndexOf ("=");

		if (index >= 0) {
			string k = CommandLineArg.Substring(0, index);
			GetCommandLineArgsValueKey(k, out key);
			value = CommandLineArg.Substring(index + 1);
		}

		return key;
	}
}

/*
 * Unity asset that maps display ids, error codes and network message types to text through three
 * lists. Each lookup scans its whole list and falls back to the id or the enum name when nothing
 * matches, and GetText also fills numbered placeholders from its arguments.
 */
using UnityEngine;
using System.CodeDom;
using System.Collections.Generic;

public class DescDatabase : ScriptableObject
{
    public List<IdWithDesc> DisplayText;

    public List<ErrorWithDesc> ErrorText;

	public List<MessageTypeWithDesc> MessageText;

    public string GetText(string id, params string[] list)
    {
        string result = id;

        // The loop never breaks early, so if an id appears twice the last entry wins.
        foreach (IdWithDesc type in DisplayText)
        {
            if (type.id == id)
            {
                result = type.desc;
            }
        }

        // Placeholders are filled only as a chain: 2% is checked only after 1% was found, and 3%
        // only after 2%. A placeholder without a matching argument throws an index error. For
        // example, "Won 1% coins" with ("50") gives "Won 50 coins".
        if (result.IndexOf("1%") >= 0)
        {
            result = result.Replace("1%", list[0]);
            if (result.IndexOf("2%") >= 0) {
                result = result.Replace("2%", list[1]);

                if (result.IndexOf("3%") >= 0)
                {
                    result = result.Replace("3%", list[2]);
                }
            }
        }

        return result;
    }

    public string GetErrorText(ErrorDefine error)
    {
        string result = error.ToString();

        foreach (ErrorWithDesc type in ErrorText)
        {
            if (type.error == error)
            {
                result = type.desc;
            }
        }

        return result;
    }


	public string GetMessageText(NetMessageType message)
	{
		string result = message.ToString();
		
		foreach (MessageTypeWithDesc type in MessageText)
		{
			if (type.message == message)
			{
				result = type.desc;
			}
		}
		
		return result;
	}
}

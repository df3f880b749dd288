/*
 * Stores per-game sign flags as 0 or 1, indexed by the integer value of UserSignRecorderType, and
 * grows signList as needed so any type can be set.
 */
using UnityEngine;
using Zalretec;

[System.Serializable]
public class UserSignRecorder
{
    public string gameId;
    public int[] signList;
    

    public UserSignRecorder(string id)
    {
        gameId = id;
        signList = new int[0];
    }

    public void setSignRecorder(UserSignRecorderType type,bool sign)
	{
		int index = (int)type;
		if (signList == null) {
			signList = new int[index+1];
		} else {
			if (index >= signList.Length) {
				// Example: length 2 and index 4 append three zeros, giving length 5, and slot 4 is
				// set next.
				for (int i = signList.Length; i < index + 1; i++) {
					signList = Base.AddItemToArray(signList, 0);
				}
			}
		}

		signList [index] = sign ? 1 : 0;
	}
}

/*
 * Keeps a serializable array of per-player sign records, each found by its game id and holding
 * flags indexed by UserSignRecorderType. Reads give false when no record exists or its flag array
 * is too short. Setting a flag first creates and appends a record for an unknown id, then hands
 * the change to that record.
 */
using UnityEngine;
using System.Xml.Serialization;
using Zalretec;

/// <summary>
/// 玩家UserSignRecorder管理
/// </summary>
[System.Serializable]
public class UserSignRecorderList
{
    public UserSignRecorder[]       list = new UserSignRecorder[0];    

    public UserSignRecorderList()
    {
    }

    public bool getSign(string id ,UserSignRecorderType type)
    {
        UserSignRecorder recorder = getSignRecorder(id);
        // The length check makes an index past the end of signList read as unset instead of
        // throwing, and a flag counts as set only when its stored value is exactly 1.
        if (recorder != null && recorder.signList != null && recorder.signList.Length > (int)type  )
            return recorder.signList[(int)type] == 1;

        return false;
    }

    /// <summary>
    /// 獲取玩家SignRecorder
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public UserSignRecorder getSignRecorder(string id)
    {
        if (list != null && list.Length > 0)
        {
            // Linear scan where the first record with a matching gameId wins, so any later
            // duplicates are never reached.
            foreach (UserSignRecorder tmp in list)
            {
                if (tmp.gameId == id)
                {
                    return tmp;
                }
            }
        }

        return null;
    }

    public void setSignRecorder(string id ,UserSignRecorderType type ,bool sign)
    {
        UserSignRecorder recorder = getSignRecorder(id);
       
        if (recorder == null)
        {
            recorder = new UserSignRecorder(id);
            // The array returned by AddItemToArray replaces list.
            list = list.AddItemToArray(recorder);
        }

        recorder.setSignRecorder(type, sign);
    }
}

/*
 * Tracks PK entries per game id. Each record's pkRecorder holds the last scene type in slot 0 and
 * counts entries to the PKFree, PKNormal and PKPro scenes in slots 1 to 3. Both the lookup and the
 * update append a fresh record when the game id is absent, so the list grows by one per new id.
 */
using System;
using UnityEngine;
using Zalretec;
[Serializable]
public class UserPKRecorder
{
    public string gameId;
    public int[] pkRecorder;
    public UserPKRecorder()
    {
    }
}
[Serializable]
public class UserPKRecorderList
{
    public UserPKRecorder[] list = new UserPKRecorder[0];
    public UserPKRecorderList()
    {
    }

    public bool checkPKCount(string gameId, SceneDetailType sceneType, out int count)
    {
        count = 0;
        return false;
    }

    /// <summary>
    /// Returns false when it has to create the record, but the out recorder is usable either way: a
    /// new one starts at {11,0,0,0} and is appended to list.
    /// </summary>
    public bool getUserRecorder(string gameId,out UserPKRecorder recorder)
    {
        bool rst = false;
        if (list.Length > 0)
        {
            foreach (UserPKRecorder ur in list)
            {
                if (ur.gameId == gameId)
                {
                    recorder = ur;
                    rst = true;
                    return rst;
                }
            }
        }
        recorder = new UserPKRecorder();
        recorder.gameId = gameId;
        recorder.pkRecorder = new int[4] { 11, 0, 0, 0 };
        list = Base.AddItemToArray(list, recorder);
        return rst;
    }

    /// <summary>
    ///     pkRecorder[0] : 进入场次
    ///     pkRecorder[1] : 体验场入场次数
    ///     pkRecorder[2] : 初级场入场次数
    ///     pkRecorder[3] : 中极场入场次数
    /// </summary>
    /// <param name="gameId"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool updateUserRecorder(string gameId, SceneDetailType type)
    {
        // The scene type is read from GameCenter.NowPKSceneInfo rather than from the type
        // parameter, and the method returns true on every path.
        bool rst = true;
        int s_type = 0;
        switch (GameCenter.NowPKSceneInfo.type)
        {
            case SceneDetailType.PKFree:
                s_type = 1;
                break;
            case SceneDetailType.PKNormal:
                s_type = 2;
                break;
            case SceneDetailType.PKPro:
                s_type = 3;
                break;
            default:
                break;
        }
        if (list.Length > 0)
        {
            foreach (UserPKRecorder recorder in list)
            {
                if (recorder.gameId == gameId)
                {
                    recorder.pkRecorder[0] = (int)GameCenter.NowPKSceneInfo.type;
                    recorder.pkRecorder[s_type]++;
                    return rst;
                }
            }
        }
        // An unknown game id gets a new record, appended through Base.AddItemToArray, which
        // replaces the list array.
        UserPKRecorder ur = new UserPKRecorder();
        ur.gameId = gameId;
        ur.pkRecorder = new int[4] { 11, 0, 0, 0 };
        ur.pkRecorder[s_type]++;
        ur.pkRecorder[0] = (int)GameCenter.NowPKSceneInfo.type;
        list = Base.AddItemToArray(list, ur);
        return rst;
    }
}

/*
 * Chooses a background prefab for a scene. The SystemSceneType overload returns
 * defaultGameSceneBackground for Game and, for any other type, the first sceneBackgroundList entry
 * with that type, falling back to defaultBackground. The SceneDetailType overload looks for the
 * first Game entry with that detail type, falling back to defaultGameSceneBackground.
 */
using UnityEngine;

[System.Serializable]
public class SceneBackgroundSetting
{
    public string id;
    public GameObject defaultBackground;
    public GameObject defaultGameSceneBackground;
    public SceneBackgroundInfo[] sceneBackgroundList;
    public SceneBackgroundSetting()
    {
        
    }

    public GameObject getBackground(SystemSceneType sceneType)
    {
        GameObject rst = defaultBackground;
        // Game scenes never consult the list in this overload; per-game backgrounds come from the
        // SceneDetailType overload.
        if(sceneType == SystemSceneType.Game)
        {
            rst = defaultGameSceneBackground;
        }
        else
        {
            if (sceneBackgroundList.Length > 0)
            {
                foreach (SceneBackgroundInfo info in sceneBackgroundList)
                {
                    if (sceneType == info.sceneType)
                    {
                        rst = info.background;
                        break;
                    }
                }
            }
        }
        
        return rst;
    }

    public GameObject getBackground(SceneDetailType gameType)
    {
        GameObject rst = defaultGameSceneBackground;
        if (sceneBackgroundList.Length > 0)
        {
            foreach (SceneBackgroundInfo info in sceneBackgroundList)
            {
                if (info.sceneType == SystemSceneType.Game && info.detailType == gameType)//get specified game background
                {
                    rst = info.background;
                    break;
                }
            }
        }
        return rst;
    }
}

/*
 * Creates the background prefab for the current scene under this object and, in game scenes, keeps
 * its formation look in step with GameCenter. Awake chooses the prefab by detailed scene type in
 * game scenes and by plain scene type elsewhere. Only a moving background control, or a gravity
 * control with isUseFormationBackground set, turns on watching. Update then compares
 * GameCenter.SceneOnFormaiton with the last seen value each frame and tells the control to switch
 * when it differs.
 */
using UnityEngine;

public class BackgroundLoader : MonoBehaviour
{
    private bool gameOnFishFormation;

    MovingBackgroundControl nowBackgroundControl;
    GravityBacakgroundControl nowGravityBackgroundControl;

    bool isWatchFishFormation;
    GameDatabase GD;
    void Awake()
    {
        GD =    Resources.Load("Database/GameDatabase") as GameDatabase;
    
        GameObject tmp;
        if (GameCenter.NowSceneType == SystemSceneType.Game)
        {
            tmp = Instantiate(GD.backgroundSetting.getBackground(GameCenter.NowDetailSceneType)) as GameObject;
            nowBackgroundControl = tmp.GetComponent<MovingBackgroundControl>();
            nowGravityBackgroundControl = tmp.GetComponent<GravityBacakgroundControl>();

            // The moving control is checked first, so a prefab carrying both kinds of control is
            // driven only through the moving one.
            if (nowBackgroundControl != null)
            {
                // Recording the starting state here lets Update react only to later changes
                // instead of switching on its first frame.
                gameOnFishFormation = GameCenter.SceneOnFormaiton ;
                nowBackgroundControl.isFormation    = gameOnFishFormation;
                isWatchFishFormation                = true;
            }
            else if (nowGravityBackgroundControl != null && nowGravityBackgroundControl.isUseFormationBackground)
            {
                gameOnFishFormation = GameCenter.SceneOnFormaiton;
                nowGravityBackgroundControl.isFormation = gameOnFishFormation;
                isWatchFishFormation = true;
            }
            else
            {
                isWatchFishFormation                = false;
            }
        }
        else tmp = Instantiate(GD.backgroundSetting.getBackground(GameCenter.NowSceneType)) as GameObject;
        
        tmp.name = "Background";
        tmp.transform.parent = this.transform;
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (isWatchFishFormation && GameCenter.SceneOnFormaiton != gameOnFishFormation)
        {
            // Storing the new value before switching means each change is handled once, not on
            // every following frame.
            gameOnFishFormation = GameCenter.SceneOnFormaiton;
            if (nowBackgroundControl != null)
            {
                nowBackgroundControl.ChangeBackground(gameOnFishFormation);
            }
            else if(nowGravityBackgroundControl != null)
            {
                // The gravity switch goes through a timer job instead of running at once, and the
                // delegate reads gameOnFishFormation when it runs, so it applies the value current
                // at that time.
                GameCenter.TIMER.StartCoroutineJob(1, delegate
                {
                    nowGravityBackgroundControl.ChangeBackground(gameOnFishFormation);
                });
                
            }
        }
	}
}

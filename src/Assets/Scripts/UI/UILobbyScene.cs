/*
 * Runs one clickable room entry in the lobby. It shows the gun value its SceneDetailType requires,
 * plays a lock or unlock animation against the user's max gun value, refreshes the player count
 * every frame for newbie, middle, pro and PK entries, and routes clicks to the game scene or the
 * PK ticket check. In the EvroTix branch a newbie entry turns itself into the middle entry once
 * the user qualifies.
 */
using UnityEngine;

public class UILobbyScene : MonoBehaviour {

    public SceneDetailType type;

    public UILabel needGunValueLabel;
    public UILabel peopleNumLabel;

    public GameObject sceneNew;
    public GameObject sceneNormarl;
    public Spine.Unity.SkeletonAnimation sceneAnimation;

    private void Awake () {
        // The handler is bound in Awake, before Start can change type, and reads type at click
        // time.
        UIEventListener.Get(gameObject).onClick = buttonOnClick;
    }

    private void Start () {

        // The text is set from the starting type. After a switch to middle it still shows the
        // newbie value, but the lock check below hides it because the user already meets the
        // middle minimum.
        needGunValueLabel.text = GameCenter.GD.GetSceneInfo(type).minGunValue.ToString();
        if (GameCenter.NowBranchSetting.type == BranchIdentifier.EvroTix) {
            // If the middle room needs 50 and the user's max is 100, a newbie entry becomes a
            // middle entry.
            if (GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue) {
                if (type == SceneDetailType.PVENewbie) {
                    ChangeScene(SceneDetailType.PVEMiddle);
                }
            }
        }

        // Newbie and PK entries skip the lock check, so their animation and label keep their
        // prefab state.
        if (type != SceneDetailType.PVENewbie && type != SceneDetailType.PKFree) {
            if (GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo(type).minGunValue) {
                // sceneAnimation here is the skeleton of whichever child ChangeScene activated.
                sceneAnimation.AnimationName = "Unlock";
                needGunValueLabel.gameObject.SetActive(false);
            } else {
                sceneAnimation.AnimationName = "lock";
                needGunValueLabel.gameObject.SetActive(true);
            }
        }
    }

    private void Update () {
        if (type == SceneDetailType.PVENewbie||
            type == SceneDetailType.PVEMiddle ||
            type == SceneDetailType.PVEPro||
            type == SceneDetailType.PKFree) {
            SetInfo();
        }
    }

    public void ChangeScene (SceneDetailType _type) {
        // Only newbie and middle swap visuals; other types just change type and keep the current
        // skeleton.
        type = _type;
        switch (_type) {
            case SceneDetailType.PVENewbie:
            sceneNew.SetActive(true);
            sceneNormarl.SetActive(false);
            sceneAnimation = sceneNew.GetComponent<Spine.Unity.SkeletonAnimation>();
            break;
            case SceneDetailType.PVEMiddle:
            sceneNew.SetActive(false);
            sceneNormarl.SetActive(true);
            sceneAnimation = sceneNormarl.GetComponent<Spine.Unity.SkeletonAnimation>();
            break;
        }
    }

    public void SetInfo () {
        // Entries without a count label are allowed.
        if (peopleNumLabel != null) {
            peopleNumLabel.text = GameCenter.GetRoomPlayerCount(type).ToString();
        }
    }

    public void buttonOnClick(GameObject go) {
        // Master entries match no branch, so clicking them does nothing here.
        if (type == SceneDetailType.PVENewbie || type == SceneDetailType.PVEMiddle) {
            GameCenter.GotoGameScene(type);
        } else if (type == SceneDetailType.PKFree) {

            // Start never sets this label's visibility for PKFree, so the check depends on the
            // prefab's initial active state.
            if (!needGunValueLabel.gameObject.activeSelf)
            {
                GameCenter.CheckPKTicketInfo();
            }

        }else if(type == SceneDetailType.PVEPro) {
            GameCenter.GotoGameScene(type);
        }
    }
}

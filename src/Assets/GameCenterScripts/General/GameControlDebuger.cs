/*
 * Turns inspector-editable booleans into one-shot debug triggers. Each Update checks every flag in
 * a fixed order, clears any that are set and then calls into GameCenter, so ticking a box in the
 * editor runs its action once on the next frame. testIntHolder and testStringHolder supply
 * arguments to some actions, and testActionName chooses which of several unrelated actions the
 * second generic trigger runs.
 */
using UnityEngine;

public class GameControlDebuger : MonoBehaviour
{
    public bool testAndroidEscapeKey = false;
    public bool testNetStop = false;
    public string testStringHolder;
    public int testIntHolder;
    public bool testActionTigger = false;
    public bool setTestNewUser = false;
    public NetMessageType testActionName;
    public bool testActionTiggerII = false;
    public bool switchRobotOff = false;
    public bool switchRobotOn = false;
    public bool testLocalDiamondGun = false;
    public bool testLocalDiamondGunOff = false;

    public bool cleanPlayerpref = false;
    public bool testGuestLogin = false;
    public bool testSollaRenGusetLogin = false;
	// Use this for initialization
	void Start () {
	
	}
	private string fishId;
	// Update is called once per frame
	void Update () {
        // Each flag is cleared before its action runs, so the action is not retried on later
        // frames even if the call throws.
        if (testAndroidEscapeKey)
        {
            testAndroidEscapeKey = false;
            GameCenter.UserOnAndroidEscapeKey();
        }
        if (testGuestLogin)
        {
            testGuestLogin = false;
            GameCenter.LoginUser();
        }
        if (testNetStop)
        {
            testNetStop = false;
            GameCenter.POST.StopNet();
        }

        if (testActionTigger)
        {
            testActionTigger = false;
            // Set testIntHolder before ticking this trigger, because its value is passed straight
            // through.
            GameCenter.onActiveRobot(testIntHolder);
        }
        if (setTestNewUser)
        {
            setTestNewUser = false;
            // Sends a TaskSign message with the integer argument 4.
            GameCenter.POST.MsgOut(NetMessageType.TaskSign, (int)4);
        }
        if (switchRobotOff)
        {
            switchRobotOff = false;
            // Replacing the dictionary with an empty one clears every robot switch at once.
            GameCenter.RobotSwithList = new System.Collections.Generic.Dictionary<SceneDetailType, bool>();
        }
        if (cleanPlayerpref)
        {
            cleanPlayerpref = false;
            PlayerPrefs.DeleteAll();
        }
        if (testLocalDiamondGun)
        {
            testLocalDiamondGun = false;
            GameCenter.UserOnUseSkill(SkillType.Diamond, true);
        }
        if (testLocalDiamondGunOff)
        {
            testLocalDiamondGunOff = false;
            GameCenter.UserOnUseSkill(SkillType.Diamond, false);
        }
        if (switchRobotOn)
        {
            switchRobotOn = false;
            // A fresh dictionary is created before adding, so the Add calls cannot collide with
            // keys from an earlier switch-on. Only the three PVE scene types are enabled.
            GameCenter.RobotSwithList = new System.Collections.Generic.Dictionary<SceneDetailType, bool>();
            GameCenter.RobotSwithList.Add(SceneDetailType.PVENewbie, true);
            GameCenter.RobotSwithList.Add(SceneDetailType.PVEMiddle, true);
            GameCenter.RobotSwithList.Add(SceneDetailType.PVEPro, true);
        }
        if (testSollaRenGusetLogin)
        {
            testSollaRenGusetLogin = false;
            GameCenter.StartSollaRenLogin(LoginPlatType.SollaRenVisitor);
        }
        if (testActionTiggerII)
        {
            testActionTiggerII = false;
            // The message type only selects a test, and none of these cases sends that message.
            // Values without a case do nothing.
            switch (this.testActionName)
            {
                case NetMessageType.Login:
                    // Logs the item count of gift package entry 99, or "No Result" when the
                    // package list is null.
                    UnityEngine.Debug.Log(GameCenter.NowGiftPackageList!=null? GameCenter.NowGiftPackageList[99].item_list.Length.ToString() : "No Result");
                    break;
                case NetMessageType.IntoShip:
                    // IntoShip filters by the holder string. GetUserInfo and Shoot pass null, with
                    // true and false respectively.
                    GameCenter.onUserFilteFriendList(testStringHolder, true);
                    break;
                case NetMessageType.GetUserInfo:
                    GameCenter.onUserFilteFriendList(null, true);
                    break;
                case NetMessageType.Shoot:
                    GameCenter.onUserFilteFriendList(null, false);
                    break;
                case NetMessageType.ShootTorpedo:
                    GameCenter.onUserSetWeaponView(testStringHolder);
                    break;
                case NetMessageType.LockFish:
                    GameCenter.NetworkOnOffline();
                    break;
                case NetMessageType.RageFire:
                    // The message and title come from GameCenter.DD text keys, the two button
                    // labels are fixed strings and the remaining arguments are null.
                    GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("S_QuitGameComfirm"), null, GameCenter.DD.GetText("T_NormalAlert"),
                                                              "确定",
                                                              "取消",
                                                              null);
                    break;
            }
        }
	}
}

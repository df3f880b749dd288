/*
 * Holds the game's process-wide state as static fields of the partial GameCenter class, so any
 * script can read or change it without an instance. The state covers version strings, feature
 * switches, one state-machine enum per subsystem, progress flags for login, PK, mail and tutorial,
 * battery references and sound toggles. Its one method turns a failed server response into
 * feedback for the user. It can show an alert first, offering a shop when the error means funds
 * are short, and then closes the loading window for the message types that opened one.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameCenter : MonoBehaviour 
{	
	public static string NowGameVersion = "99";

	public static string NewGameVersion = "99";	

	public static bool IsGuestCanCharge = true;

	public static bool IsShowAppleStore = true;

	public static bool IsOnStateOffline = false;

	public static bool IsStoredMid = false;

	public static bool IsStoredSid = false;

	public static bool IsStoredWechatAuth = false;

	public static bool IsStoredQQAuth = false;

	public static bool IsStoredWeiboAuth = false;

	public static bool IsBankCheckedPassStatus = false;

	public static bool IsBankNeedModifyPassword = false;

	public static int DiamondPlusRate = 2;

	/// <summary>
	/// Each subsystem keeps its own status enum, and these initial values are the states the
	/// machines start in before any loading, login or lobby work has run.
	/// </summary>
	public static SystemStatus SystemMainState = SystemStatus.Loading;

	public static SystemLoadingStatus SystemLoadingState = SystemLoadingStatus.Idle;

	public static SystemLoginStatus SystemLoginState = SystemLoginStatus.ConnectToServer;

	public static SystemLobbyStatus SystemLobbyState = SystemLobbyStatus.Idle;

	public static SystemGameStatus SystemGameState = SystemGameStatus.InitEnvironment;

	public static SystemTransferStatus SystemTransferState = SystemTransferStatus.Transfer;	

	public static SystemBankStatus SystemBankState = SystemBankStatus.CheckPassStatus;

	/// <summary>
	/// The field has the same name as its enum type, so the initializer needs global:: to reach the
	/// type instead of the field.
	/// </summary>
	public static SystemSignupPKStatus SystemSignupPKStatus = global::SystemSignupPKStatus.Idle;

	public static GoToPvpStatus SystemPvpSign = GoToPvpStatus.NotGoingPVP;

	public static bool IsOnBackStageAction = false;

	public static bool ShowedFirstChargeBox = false;

	public static string IntoShipErrorDesc = null;

    /// <summary>
    /// Mail is keyed by a string, and the dictionary is created empty at load, so a read before any
    /// mail query sees zero entries instead of null.
    /// </summary>
    public static Dictionary<string, MailInfo> NowUserMailList = new Dictionary<string, MailInfo>();

    public static bool IsOnQueryAllMail = false;

    public static bool IsHasNewMail = false;


    public static int NowMailPage = 0;

    public static int AllMailPage = 0;

    public static SystemSceneType NowSceneType = SystemSceneType.Loading;

    public static bool SceneReverse = false;

	public static bool IsPvpEnd = false;

	public static int PvpBullet = 2000;

	/// <summary>
	/// These three "once" flags are private, so only GameCenter code can read or set them.
	/// </summary>
	private static bool UserGotGiveListAtLeastOnce = false;
	
	private static bool UserGotFriendsListOnce = false;
	
	private static bool UserGotRequestListOnce = false;
	
	/// <summary>
	/// Only BatteryA is public; the other three battery slots can be reached only from inside
	/// GameCenter.
	/// </summary>
	public static BatteryControl BatteryA = null;

    private static BatteryControl BatteryB = null;

    private static BatteryControl BatteryC = null;

    private static BatteryControl BatteryD = null;

    public static bool FishManagerRegisted = false;

    public static bool userLogined = false;

    public static bool userItemInited = false;

    public static bool intoShipReady = false;

    public static bool gameSceneReady = false;

    public static bool BatteryAllRegisted = false;

    public static int NowUserBulletFireCount = 0;

    /// <summary>
    /// Stays null until it is assigned, so code that indexes it must check for null first.
    /// </summary>
    private static int[] gunValueList = null;

    public static bool soundMusicOn = true;

    public static bool soundEffectOn = true;

    public static bool soundBulletOn = true;

    public static bool IsOnEvroTixCheckMoney = false;

	public static bool IsUseHeepayForWeChat = false;

	public static int PreDiamondCostCoin = 1600;

	public static int PreTicketCostFrag = 5;

	public static bool IsDailyDialResponsed = false;

	public static int NowStoreStatus = 0;

	public static bool IsShowedPromoEventsAfterStart = false;
	
	public static bool IsToShowPromoEventsAfterInit = false;

	public static bool IsIosOnVerify = true;

	public static bool IsUserCanGetHelpCoin = false;

	public static int NowUserHelpCoinValue = 0;

	public static int NowUserHelpCoinCount = 0;

	public static string NowUserHelpCoinToken = string.Empty;

	public static bool UserCancelSollaRenLogin = false;

	public static int NowDailyDialInterface = 0;

	public static int NowLoginNoticeVersion = 0;

	public static bool IsActiveLoginNotice = true;

	public static bool IsNeedToSaveAutoLoginInfo = false;
	
	public static bool IsUserAutoLogin = false;
	
	public static bool IsUserAutoLoginProgress = false;
	
	public static bool IsUserPKLogin = false;

	public static bool IsLoginPKServer = false;

	public static bool IsUserPKLoginShowSmsUI = false;

	public static bool IsUserPKLoginFail = false;

	public static bool IsUserPKReturnLogin = false;

	public static bool IsUserPKSignupDone = false;

	public static int PKGameTime = 150;
	
	public static int PKSignupCacelState = 0;

	public static int PKEndTime = -1;

	public static bool IsPKStart = false;

	public static bool IsPKEnd = false;

	/// <summary>
	/// Holds exactly three switches, and only the third starts true; any index outside 0 to 2
	/// throws.
	/// </summary>
	public static bool[] PKHpOnFishDeadSwitch = new bool[] {false,false,true};

	public static bool IsWorldSpeakInLobby = false;

	public static bool IsDataCenterReady = false;

	public static bool IsNowUserNewbee = false;

	public static bool IsNowUserGetTutorialGift = false;

	public static bool IsNowUserFinishTutorial = false;

	/// <summary>
	/// This array and BossFishTagList both start as null, so readers have to handle null before the
	/// lists are filled.
	/// </summary>
	public static string[] GameServerBlackList = null;

	public static string NowGameServerSocketHost = "0.0.0.0";

	public static string[] BossFishTagList = null;

	public static string MainDomainName = "examplegame";

	public static bool IsGotWeaponViewShopItemList = false;

	public static bool IsGotUserOwnWeaponViewList = false;

	public static EventBoxStatus EventBoxInfo = null;

	public static bool IsUpdateSettingXML = false;

	public static string AndroidIMEI = null;

	public static bool IsPostWaitingForGetOrderResult = false;

	public static bool IsPassedLoginScene = false;

	public static string NowFriendFilterText = null;
	
	public static string IPAddressFilterPoolString = "58.145.192.0-58.145.255.255,58.146.128.0-58.146.191.255";

	/// <summary>
	/// Handles an error reply for a network message in two stages: an optional alert, chosen by the
	/// kind of error, then UI cleanup chosen by the message type. The cleanup stage runs even when
	/// alert is false, so a silent failure still closes the loading window for the types listed
	/// below.
	/// </summary>
	public static void UserOnErrorRespones(NetMessageType type, ErrorDefine error, bool alert = true)
	{		
		// The text is looked up once and shared by every alert branch below.
		string errorText = DD.GetErrorText(error);

		if(alert)
		{
			// The -1 is only a placeholder, because the out parameter of IsErrorNeedBuyMoney
			// always overwrites it.
			int tmp = -1;
			
			// A true result means the error is a lack of funds, and tmp then tells which shop to
			// offer.
			if(GameCenter.IsErrorNeedBuyMoney(error, out tmp))
			{
				// A value of 1 offers the coin shop with a charge button, and 2 or 3 offer the
				// diamond shop with a buy button. Any other value shows no alert at all, even
				// though the error was flagged.
				switch (tmp)
				{
				case 1:
					ALERT.CreatAlertBox(errorText, 
					                    new System.Action(GameCenter.WINDOW.OpenShopCoin), 
					                    DD.GetText("T_Warning"), DD.GetText("B_Charge"));
					break;
				case 2:
					ALERT.CreatAlertBox(errorText, 
					                    new System.Action(GameCenter.WINDOW.OpenShopDiamond), 
					                    DD.GetText("T_Warning"), DD.GetText("B_Buy"));
					break;
				case 3:
					ALERT.CreatAlertBox(DD.GetErrorText(error), 
					                    new System.Action(GameCenter.WINDOW.OpenShopDiamond), 
					                    DD.GetText("T_Warning"), DD.GetText("B_Buy"));
					break;
				}
			}
			else
			{
				// Errors that need no purchase get a warning with no callback, and its button
				// label is a literal string rather than a text lookup.
				ALERT.CreatWarningBox(errorText, 
				                      null, 
				                      DD.GetText("T_Warning"), "确定");
			}			
		}

		// The cases that call LoadingEnd are the requests that show a loading state while they
		// wait. Cases that only break, and any type not listed, leave the UI as it is.
		switch (type)
		{
		case NetMessageType.TokenLogin:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.ModifyLoginPass:
            // Changing the login password reports through its own result handler instead of a
            // plain LoadingEnd.
            WINDOW.ResultForModifyLoginPass();
			break;
		case NetMessageType.WeChatAuth:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.QQAuth:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.ForkAuth:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.LoginServer:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.LoginServerRegister:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.Buy:
			WINDOW.LoadingEnd();
			break;
        case NetMessageType.IntoShip:
                break;
        case NetMessageType.BatteryUpgrade:
                break;
        case NetMessageType.Lottery:
                break;
        case NetMessageType.SignUpPvp:
            // PVP signup failures pass the error value to the PVP fast window, so that window can
            // react to the specific error.
            WINDOW.OnRefreshSpecial(WindowType.PVPFastWindow, new object[] { error });
                break;
        case NetMessageType.SignUpGrand:
                break;
        case NetMessageType.MailRead:
                break;
        case NetMessageType.MailGet:
                break;
        case NetMessageType.MailDelete:
                break;
        case NetMessageType.MailSend:
                break;
        case NetMessageType.ItemSale:
                break;
        case NetMessageType.ItemGive:
                break;
        case NetMessageType.SkillUse:
                break;
        case NetMessageType.UserAddFriend:
                break;
        case NetMessageType.UserRequestDeal:
                break;
        case NetMessageType.WorldSpeaker:
                break;
        case NetMessageType.OpenPackage:
                break;
        case NetMessageType.BankDeposit:
			WINDOW.LoadingEnd();
                break;
        case NetMessageType.BankDraw:
       			WINDOW.LoadingEnd();
                break;
        case NetMessageType.BankQuickModifyPass:
                WINDOW.LoadingEnd();
                break;
		case NetMessageType.MarketExchange:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.BuyWeaponView:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.ChangeWeaponView:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.FishPoolAction:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.OpenEventBox:
			WINDOW.LoadingEnd();
			break;
		case NetMessageType.FishPoolUpgrade:
			WINDOW.LoadingEnd();
			break;
		}
	}
}

/*
 * Drives the client's top-level flow as a persistent Unity component. Awake builds the shared
 * GameCenter object and its helper components once, and registers enter, update and exit callbacks
 * for each sub-state in a GameStateControl under string keys. The Start coroutine runs every frame
 * and executes the registered sub-state that matches GameCenter's current main state. Each update
 * callback polls for a condition and, once it is met, calls executeStateExit; the exit callback
 * then picks the next sub-state through setState. Scene changes go through the Transfer states,
 * which load a Unity scene and then hand off to the matching main state, while Update separately
 * watches for network loss, connection timeouts and in-game keyboard and mouse input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;
using System.Xml;
using System.Net;
using System.Net.Security;

public class GameControl : MonoBehaviour 
{
	/// <summary>
	/// Copy of GameCenter.NowSceneInfo taken when the game environment starts, read when that setup
	/// finishes to choose between PvP and robot handling.
	/// </summary>
	private SceneInfo sceneInfo;

	private GameStateControl stateControl;
	/// <summary>
	/// Set once the Game scene load has been started, so the transfer update does not call
	/// LoadSceneAsync again on later frames; cleared on Transfer Init and before IntoShip is sent.
	/// </summary>
	private bool stateSignLoadingGameScene;
	/// <summary>
	/// Frame counter for the network check in Update, which acts once every 101 frames and then
	/// resets it to zero.
	/// </summary>
	private int offlineCount;

	/// <summary>
	/// HTTP reply body read by the GetGameServer update callbacks, where null is treated as no
	/// reply. Neither this field nor the flag below is set in this class, which only reads them and
	/// clears the flag.
	/// </summary>
	public string loginServerResponse;
	public bool loginServerHasResponsed;
	/// <summary>
	/// Whole seconds left before the current connection timeout, recomputed every frame in Update
	/// and zero when no timeout is pending.
	/// </summary>
	public int timeForConnectionTimeout;
	public int loginRetryCount;

	/// <summary>
	/// True while Space is held during play; Update fires one bullet per frame while this flag and
	/// the key state agree.
	/// </summary>
	private bool onPressSpace = false;

	public GameControlDataViewer GCVIEWER;
	public GameControlHttpHelper GCHTTP;
		
	public Ping SocketPing;
	public GameControlPingStatus SocketPingStatus;
	public int SocketPingFaultCount;

	/// <summary>
	/// Debug overlay text, e.g. 1000/60 gives "16.7 msf" above "(60 FPS)".
	/// </summary>
	private const string DISPLAY_TEXT_FORMAT = "{0} msf\n({1} FPS)";
	private const string MSF_FORMAT = "#.#";
	private const float MS_PER_SEC = 1000f;
	/// <summary>
	/// Smoothed frame rate; starting at 60 means the first readings are blended from a plausible
	/// value rather than from zero.
	/// </summary>
	private float fps = 60;
	private GUIStyle style = new GUIStyle();
	private string textField;

	/// <summary>
	/// Only the first GameControl, finding no GameCenter, builds the shared setup; every instance
	/// still registers its states and survives scene loads.
	/// </summary>
	void Awake () 
	{
		if(!FindObjectOfType(typeof(GameCenter)))
		{
			var go = new GameObject("Game Center");
			go.AddComponent<GameCenter>();
			// Design resolution from GameSetting, used for the scale factors below.
			GameSetting gs = Resources.Load("Database/GameSetting") as GameSetting;
			GameCenter.POST = go.AddComponent<PostOffice>();
			GameCenter.TIMER = go.AddComponent<TimerControl>();
			GameCenter.WEBREQUEST = go.AddComponent<WebRequestControl>();
			
			// Ratio of actual to design size, e.g. a 1920-pixel-wide screen against a 1280 design
			// width gives 1.5.
			GameCenter.screenScaleX = (float)Screen.width/gs.ScreenWidth;
			GameCenter.screenScaleY = (float)Screen.height/gs.ScreenHeight;

			GameCenter.GetPrefsSettings();
			GameCenter.InitMessageProtectSystem();
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			// Element 0 of the command line is the program path, so the list holds one fewer entry
			// and argument i is stored at i-1; with no extra arguments the list is empty and the
			// flag stays unset.
			GameCenter.CommandLineArgsList = new string[System.Environment.GetCommandLineArgs().Length-1];
			if (System.Environment.GetCommandLineArgs().Length > 1) {
				GameCenter.isHasCommandLineArgs = true;
				for (int i = 1; i < System.Environment.GetCommandLineArgs().Length; i++) {
					GameCenter.CommandLineArgsList[i-1] = System.Environment.GetCommandLineArgs()[i];
				}
			}

			// Only the Sollaren branch sets a server setting here; the EvroTix branch does
			// nothing.
			if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren)) {
				GameCenter.NowBranchSetting.SetServerSetting ("Mid", GameCenter.NowFiliationInfo.defaultMid);
			} else if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix)) {
			}

			// Overlay text style for OnGUI; it is set only in the first instance, so later
			// instances keep the default GUIStyle.
			style.fontSize = 30;
			style.normal.textColor = Color.white;

			// Every .NET HTTPS request in the process then accepts a server certificate only when
			// the platform reported no policy errors.
			ServicePointManager.ServerCertificateValidationCallback += (o, certificate, chain, errors) => {
				return errors == SslPolicyErrors.None;
			};
		}

		// Runs for every instance, including ones created after GameCenter already exists, so each
		// instance has its own state table.
		initStateControlDelegate();
		DontDestroyOnLoad(transform.gameObject);
	}

	/// <summary>
	/// Accepts the certificate when there are no policy errors. Otherwise, for every chain status
	/// other than RevocationStatusUnknown, it rebuilds the chain with online revocation checks over
	/// the whole chain, a one-minute retrieval timeout and all verification flags, and rejects the
	/// certificate if any rebuild fails. If every status is RevocationStatusUnknown, it returns
	/// true.
	/// </summary>
	public bool MyRemoteCertificateValidationCallback(System.Object sender, 
	                                                  System.Security.Cryptography.X509Certificates.X509Certificate certificate, 
	                                                  System.Security.Cryptography.X509Certificates.X509Chain chain, 
	                                                  System.Net.Security.SslPolicyErrors sslPolicyErrors) 
	{
			
			bool isOk = true;

			// If there are errors in the certificate chain, look at each error to determine the cause.
			if (sslPolicyErrors != SslPolicyErrors.None) {
				for (int i=0; i<chain.ChainStatus.Length; i++) {
					if (chain.ChainStatus[i].Status != System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.RevocationStatusUnknown) {
						chain.ChainPolicy.RevocationFlag = System.Security.Cryptography.X509Certificates.X509RevocationFlag.EntireChain;
						chain.ChainPolicy.RevocationMode = System.Security.Cryptography.X509Certificates.X509RevocationMode.Online;
						chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan (0, 1, 0);
						chain.ChainPolicy.VerificationFlags = System.Security.Cryptography.X509Certificates.X509VerificationFlags.AllFlags;
						bool chainIsValid = chain.Build ((System.Security.Cryptography.X509Certificates.X509Certificate2)certificate);
						if (!chainIsValid) {
							isOk = false;
						}
					}
				}

			}
			return isOk;
	}

	/// <summary>
	/// Runs after all Update calls, and only while the FPS overlay is enabled.
	/// </summary>
	void LateUpdate()
	{      
		if(GameCenter.DEBUG.IsGCShowFPS)
		{
			float timelapse = Time.deltaTime;
			// The blend weight grows with frame time: at 16 ms it is about 0.031 and at 100 ms
			// about 0.167. Slow frames therefore move the average faster, and the reading settles
			// over roughly half a second.
			float lerp = timelapse / (0.5f + timelapse);
			float currentFps = 1.0f / Time.deltaTime;
			fps = Mathf.Lerp(fps, currentFps, lerp);
			// Milliseconds per frame from the smoothed rate, e.g. 50 FPS gives 20.
			float msf = MS_PER_SEC / fps;
			textField = String.Format(DISPLAY_TEXT_FORMAT, msf.ToString(MSF_FORMAT), Mathf.RoundToInt(fps));
		}
	}


	void OnGUI()
	{
		if(GameCenter.DEBUG.IsGCShowPING)
		{
			
			// -1 marks that no run-debug object exists, as after the Login state clears it.
			int left = GameCenter.RUNDEBUG!=null? GameCenter.RUNDEBUG.getTimeLeft():-1;
			int failCount = GameCenter.RUNDEBUG!=null? GameCenter.RUNDEBUG.postOfficeTimeoutCount:-1;
			GUILayout.Label("Post Office Idle Time = "+left +",  Fail Count : "+failCount, style);
		}

		if(GameCenter.DEBUG.IsGCShowFPS)
		{
			// Shows the text last built in LateUpdate, so it stays empty until LateUpdate has run
			// with the flag on.
			GUI.Label(new Rect(500,0,200,100),textField , style);
			if (GUILayout.Button ("打开微信")) {
				GameCenter.onUserOpenWechat();
			}
		}

	}

	/// <summary>
	/// Runs as a coroutine for the life of the object, one pass per frame. The Bank, Tutorial,
	/// FishPool and SmallGame main states have empty cases, so no registered sub-state runs for
	/// them here.
	/// </summary>
	IEnumerator Start()
	{
		while(true)
		{
			switch(GameCenter.SystemMainState)
			{
			case SystemStatus.Loading :
				// The sub-state stored in GameCenter is turned into a key such as "Loading_Idle"
				// and run by stateControl.
				stateControl.ExecuteState(getStateKey(GameCenter.SystemLoadingState));
				break;
			case SystemStatus.Login :
				stateControl.ExecuteState(getStateKey(GameCenter.SystemLoginState));
				break;
			case SystemStatus.Lobby :
				stateControl.ExecuteState(getStateKey(GameCenter.SystemLobbyState));
				break;
			case SystemStatus.Game :
				stateControl.ExecuteState(getStateKey(GameCenter.SystemGameState));
				break;
			case SystemStatus.Transfer :
				stateControl.ExecuteState(getStateKey(GameCenter.SystemTransferState));
				break;
			case SystemStatus.Bank :
				break;
			case SystemStatus.SignupPK :
				stateControl.ExecuteState(getStateKey(GameCenter.SystemSignupPKStatus));
				break;
			case SystemStatus.Tutorial :
				break;
			case SystemStatus.FishPool :
				break;
			case SystemStatus.SmallGame :
				break;
			}
			yield return null;
		}
	}

	void Update()
	{
		offlineCount++;
		// Checked on the 101st frame after each reset, so network loss is noticed with up to that
		// many frames of delay.
		if(offlineCount > 100)
		{
			// Only the listed in-session states react to a lost connection; Loading, Login,
			// Transfer and Tutorial do not.
			if(GameCenter.IsState(SystemStatus.Lobby) || GameCenter.IsState(SystemStatus.Game) || GameCenter.IsState(SystemStatus.Bank) || GameCenter.IsState(SystemStatus.FishPool) || GameCenter.IsState(SystemStatus.SignupPK) || GameCenter.IsState(SystemStatus.SmallGame))
			{
				// IsOnStateOffline makes the trigger fire once; it is not cleared in this class.
				if(!GameCenter.IsOnStateOffline && !GameCenter.POST.GetNetStatus())
				{
					GameCenter.IsOnStateOffline = true;
					GameCenter.SystemConnectionStatus.triggerOffline(GameCenter.NowSceneType, GameCenter.NowDetailSceneType, GameCenter.IsPvpGameScene());
					GameCenter.NetworkOnOffline();
				}
			}
			offlineCount = 0;
		}

		// The Android back key is handled only when no back-stage action is pending and no loading
		// window is showing.
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && !GameCenter.IsOnBackStageAction && !GameCenter.WINDOW.IsOnLoading())
		{
			GameCenter.UserOnAndroidEscapeKey();
		}

		if(GameCenter.SystemConnectionStatus != null && GameCenter.SystemConnectionStatus.isOnTimeOutIssue)
		{
			// Seconds until timeOutETA. The cast applies to the milliseconds before dividing, and
			// integer division truncates toward zero, so -999 ms gives 0 and -1000 ms gives -1.
			// The timeout therefore fires only once the ETA is at least a full second past.
			TimeSpan timeLeft = GameCenter.SystemConnectionStatus.timeOutETA.Subtract(DateTime.Now);
			timeForConnectionTimeout = (int)timeLeft.TotalMilliseconds / 1000;
			GameCenter.SetNowSystemTimeoutIssueTimeLeft(timeForConnectionTimeout);
			if(timeForConnectionTimeout < 0)
			{
				GameCenter.SystemConnectionStatus.triggerTimeOut();
				// Clearing the back-stage flag also lets the Android back key check above pass
				// again.
				GameCenter.IsOnBackStageAction = false;
				GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.timeOutIssue);
				// Only the UnionGoodsGetGoods timeout clears a MessageProtectTimeList entry here;
				// other issues leave that list untouched.
				if(GameCenter.SystemConnectionStatus.timeOutIssue == SystemTimeOutIssue.UnionGoodsGetGoods && GameCenter.MessageProtectTimeList.ContainsKey("UNIONGOODSGETGOODS"))
				{
					GameCenter.MessageProtectTimeList.Remove("UNIONGOODSGETGOODS");
				}
			}
		}else{
			timeForConnectionTimeout = 0;
		}

		// Player input is read only while the main state is Game and the game sub-state is InGame.
		if(GameCenter.IsState(SystemStatus.Game) && GameCenter.IsState(SystemGameStatus.InGame))
		{
			// In a PK scene nothing below runs until IsPKStart becomes true; the game setup exit
			// sets it to false.
			if(GameCenter.IsPKGameScene() && !GameCenter.IsPKStart)
			{
				return;
			}

			if(Input.GetKeyDown(KeyCode.Space))
			{
				onPressSpace = true;
			}
			if(Input.GetKeyUp(KeyCode.Space))
			{
				onPressSpace = false;
			}
			// Checking GetKey as well clears the flag if the key is no longer down even though no
			// key-up was seen, so firing stops.
			if(onPressSpace)
			{
				if(Input.GetKey(KeyCode.Space))
				{
					GameCenter.FC.OnTiggerFireBullet(Input.mousePosition);
				}else{
					onPressSpace = false;
				}
			}

			// S either retargets an existing lock or turns the lock skill on; Q turns it off.
			if(Input.GetKeyUp(KeyCode.S))
			{
				if(GameCenter.NowFireStatus.isLockFish)
				{
					GameCenter.FM.GetNewLockFish();
				}else{
					GameCenter.onUserUseSkillLock(true);
				}
			}
			if(Input.GetKeyUp(KeyCode.Q))
			{
				GameCenter.onUserUseSkillLock(false);
			}

			// Right or Up raises the gun value; Left or Down lowers it.
			if(Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.UpArrow))
			{
				GameCenter.onUserChangeGunValue(true);
			}
			if(Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.DownArrow))
			{
				GameCenter.onUserChangeGunValue(false);
			}

			// Key 1 switches to battery 0 unless battery 0 is already selected.
			if(Input.GetKeyUp(KeyCode.Alpha1) || Input.GetKeyUp(KeyCode.Keypad1))
			{
				if(GameCenter.NowUser.batteryIndex != 0)
				{
					GameCenter.onUserChangeBattery(0);
				}
			}
			// Battery 1 is selectable only when it is owned and the scene's skill layout lists
			// Triple with value 0; a missing Triple entry blocks it.
			if(Input.GetKeyUp(KeyCode.Alpha2) || Input.GetKeyUp(KeyCode.Keypad2))
			{
				if(GameCenter.NowUser.batteryIndex != 1 && GameCenter.NowUser.IsHaveBattery(1) && GameCenter.NowSceneSkillLayout.ContainsKey(SkillType.Triple) && GameCenter.NowSceneSkillLayout[SkillType.Triple] == 0)
				{
					GameCenter.onUserChangeBattery(1);
				}
			}

			// While a fish is locked, the mouse does not drive the gun position or rotation.
			if(!GameCenter.NowFireStatus.isLockFish)
			{
				GameCenter.FC.OnSetNowPos(Input.mousePosition);
				GameCenter.onUserRotate(Input.mousePosition);
			}
		}
	}

	/// <summary>
	/// Builds the state table. Each key is a prefixed enum name, and each GameState holds enter,
	/// update and exit callbacks, any of which may be null. No Bank state is added here.
	/// </summary>
	void initStateControlDelegate()
	{
		stateControl = new GameStateControl();
		stateControl.Init();

		stateControl.AddState(getStateKey(SystemLoadingStatus.Idle),new GameState(this.onStateLoadingIdleEnter,this.onStateLoadingIdleUpdate,null));
		stateControl.AddState(getStateKey(SystemLoginStatus.Idle),new GameState(this.onStateLoginIdleEnter,this.onStateLoginIdleUpdate,null));

		stateControl.AddState(getStateKey(SystemLobbyStatus.InitEnvironment),new GameState(this.onStateLobbyInitEnvironmentEnter,this.onStateLobbyInitEnvironmentUpdate,this.onStateLobbyInitEnvironmentExit));
		stateControl.AddState(getStateKey(SystemLobbyStatus.DailyPopup),new GameState(this.onStateLobbyDailyPopupEnter,this.onStateLobbyDailyPopupUpdate,this.onStateLobbyDailyPopupExit));
		stateControl.AddState(getStateKey(SystemLobbyStatus.InLobby),new GameState(this.onStateLobbyInLobbyEnter,this.onStateLobbyInLobbyUpdate,null));
		stateControl.AddState(getStateKey(SystemLobbyStatus.LobbyGetGameServer),new GameState(this.onStateLobbyGetGameServerEnter,this.onStateLobbyGetGameServerUpdate,null));

		stateControl.AddState(getStateKey(SystemTransferStatus.Init),new GameState(this.onStateTransferInitEnter,this.onStateTransferInitUpdate,this.onStateTransferInitExit));
		stateControl.AddState(getStateKey(SystemTransferStatus.Transfer),new GameState(this.onStateTransferTransferEnter,this.onStateTransferTransferUpdate,this.onStateTransferTransferExit));

		stateControl.AddState(getStateKey(SystemGameStatus.InitEnvironment),new GameState(this.onStateGameInitEnvironmentEnter,this.onStateGameInitEnvironmentUpdate,this.onStateGameInitEnvironmentExit));
		stateControl.AddState(getStateKey(SystemGameStatus.InGame),new GameState(this.onStateGameInGameEnter,this.onStateGameInGameUpdate,null));
		stateControl.AddState(getStateKey(SystemGameStatus.GameGetGameServer),new GameState(this.onStateGameGetGameServerEnter,this.onStateGameGetGameServerUpdate,null));

		stateControl.AddState(getStateKey(SystemLobbyStatus.Tutorial),new GameState(this.onStateLobbyTutorialEnter,this.onStateLobbyTutorialUpdate,this.onStateLobbyTutorialExit));

		stateControl.AddState(getStateKey(SystemTransferStatus.LoginServer),new GameState(this.onStateTransferLoginServerEnter,this.onStateTransferLoginServerUpdate,this.onStateTransferLoginServerExit));
		stateControl.AddState(getStateKey(SystemTransferStatus.GameServer),new GameState(this.onStateTransferGameServerEnter,this.onStateTransferGameServerUpdate,this.onStateTransferGameServerExit));

		stateControl.AddState(getStateKey(SystemSignupPKStatus.Idle),new GameState(this.onStateSignupPKIdleEnter,this.onStateSignupPKIdleUpdate,this.onStateSignupPKIdleExit));
		// Waiting and Done have only enter callbacks, so they do nothing per frame and never call
		// executeStateExit themselves.
		stateControl.AddState(getStateKey(SystemSignupPKStatus.Waiting),new GameState(this.onStateSignupPKWaitingEnter,null,null));
		stateControl.AddState(getStateKey(SystemSignupPKStatus.Done),new GameState(this.onStateSignupPKDoneEnter,null,null));

	}

	void onStateLoadingIdleEnter()
	{
		GameCenterLoadingWorker.OnInit();
	}
	void onStateLoadingIdleUpdate()
	{
		GameCenterLoadingWorker.OnUpdate();
	}

	/// <summary>
	/// Clears run-debug data and cancels the repeating post office check if it is scheduled. It
	/// also stops the order, item, prize pool, keep-alive and robot timers.
	/// </summary>
	void onStateLoginIdleEnter()
	{
		GameCenter.RUNDEBUG = null;
		GameCenterLoginWorker.OnInit();

		if(IsInvoking("checkPostOfficeAlive")) 
		{
			Debug.Log("[GAMECONTROL] Cancel Check PostOffice Alive");
			CancelInvoke("checkPostOfficeAlive");
		}

		if(!GameCenter.IsPassedLoginScene)
		{
			GameCenter.UILOGIN.SetLoginTip (null);
		}

		GameCenter.TIMER.StopCheckOrderList ();
		GameCenter.TIMER.StopCheckUserItem ();
		GameCenter.TIMER.StopGetPrizePool ();
		GameCenter.TIMER.StopSocketKeepAlive ();
		GameCenter.TIMER.StopCheckRobotNeed ();

	}
	void onStateLoginIdleUpdate()
	{
		GameCenterLoginWorker.OnUpdate();
	}





	/// <summary>
	/// First step of every scene change. It stops the lobby polling timers, sends LeftShip when
	/// leaving the Game scene, and loads the Transfer scene unless that scene is already active.
	/// </summary>
	void onStateTransferInitEnter()
	{
		GameCenter.TIMER.StopCheckRoomCount ();
		GameCenter.TIMER.StopCheckUserNotify ();
		GameCenter.TIMER.StopCheckBriberyPrizeProgress ();

		stateSignLoadingGameScene = false;
		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game")
		{
			GameCenter.POST.MsgOut(NetMessageType.LeftShip);
		}
		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Transfer")
		{
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Transfer");
		}
	}
	/// <summary>
	/// Waits for the Transfer scene to become active before moving on.
	/// </summary>
	void onStateTransferInitUpdate()
	{
		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Transfer")
		{
			executeStateExit(SystemTransferStatus.Init);
		}
	}
	/// <summary>
	/// SignupPK goes straight to GameServer; every other target goes to the Transfer step.
	/// </summary>
	void onStateTransferInitExit()
	{
		if(GameCenter.NowSceneType == SystemSceneType.SignupPK)
		{
			setState(SystemTransferStatus.GameServer);

		}else{
			
			setState(SystemTransferStatus.Transfer);
		}
	}

	/// <summary>
	/// LoginServer and GameServer exit on entry, so they only chain onward: LoginServer to
	/// GameServer, then GameServer to Transfer.
	/// </summary>
	void onStateTransferLoginServerEnter()
	{
		executeStateExit(SystemTransferStatus.LoginServer);
	}
	void onStateTransferLoginServerUpdate()
	{
	}
	void onStateTransferLoginServerExit()
	{
		setState(SystemTransferStatus.GameServer);
	}

	void onStateTransferGameServerEnter()
	{
		executeStateExit(SystemTransferStatus.GameServer);
	}	
	void onStateTransferGameServerUpdate()
	{
	}
	void onStateTransferGameServerExit()
	{
		setState(SystemTransferStatus.Transfer);
	}

	/// <summary>
	/// Starts loading the target scene unless it is already active. For Lobby, UILOBBY is cleared,
	/// so onStateLobbyInitEnvironmentUpdate waits until it is set again.
	/// </summary>
	void onStateTransferTransferEnter()
	{
		switch(GameCenter.NowSceneType)
		{
		case SystemSceneType.Login :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Login")
			{
				UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Login");
			}
			break;
		case SystemSceneType.Lobby :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Lobby")
			{
				UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Lobby");
				GameCenter.UILOBBY= null;
			}
			break;
		case SystemSceneType.Game :

			// When the player is already in PvP, a Game target is redirected to the Lobby scene by
			// rewriting NowSceneType, so the update and exit below treat it as a lobby transfer.
			if(GameCenter.SystemPvpSign == GoToPvpStatus.AlreadyInPVP)
			{
				if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Lobby")
				{
					UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Lobby");
				}
				GameCenter.NowSceneType = SystemSceneType.Lobby;

			}else{
				// Otherwise the Game scene is not loaded yet. Ship users and robot control are
				// rebuilt, IntoShip is sent with the detailed scene type, and the update waits for
				// the reply.
				stateSignLoadingGameScene = false;
				GameCenter.ResetRegistSetting();
				//reinit for robot state reset.
				GameCenter.InitShipUserList();
				GameCenter.InitRobotControl();
				GameCenter.POST.MsgOut(NetMessageType.IntoShip,(int)GameCenter.NowDetailSceneType);
			}
			break;
		case SystemSceneType.Bank :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Bank")
			{
				UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Bank");
			}
			break;
		case SystemSceneType.Tutorial :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "NewGuide")
			{
				UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("NewGuide");
			}
			break;
		case SystemSceneType.SignupPK :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "SignupPK")
			{
				UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("SignupPK");
			}
			break;
		case SystemSceneType.FishPool :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "FishPound")
			{
				UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("FishPound");
			}
			break;
		case SystemSceneType.OldFishPool :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Aquarium")
			{
				UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Aquarium");
			}
			break;
		case SystemSceneType.SmallGame :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "MiniGames")
			{
				UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("MiniGames");
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Polls every frame until the target scene is active, then exits. Scene names differ from the
	/// type names for Tutorial (NewGuide), FishPool (FishPound), OldFishPool (Aquarium) and
	/// SmallGame (MiniGames).
	/// </summary>
	void onStateTransferTransferUpdate()
	{
		switch(GameCenter.NowSceneType)
		{
		case SystemSceneType.Login :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Login")
			{
				executeStateExit(SystemTransferStatus.Transfer);
			}
			break;
		case SystemSceneType.Lobby :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Lobby")
			{
				executeStateExit(SystemTransferStatus.Transfer);
			}
			break;
		case SystemSceneType.Bank:
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Bank")
			{
				executeStateExit(SystemTransferStatus.Transfer);
			}
			break;
		case SystemSceneType.Tutorial :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "NewGuide")
			{
				executeStateExit(SystemTransferStatus.Transfer);
			}
			break;
		case SystemSceneType.FishPool :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "FishPound")
			{
				executeStateExit(SystemTransferStatus.Transfer);
			}
			break;
		case SystemSceneType.OldFishPool :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Aquarium")
			{
				executeStateExit(SystemTransferStatus.Transfer);
			}
			break;
		case SystemSceneType.SmallGame :
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MiniGames")
			{
				executeStateExit(SystemTransferStatus.Transfer);
			}
			break;
		case SystemSceneType.SignupPK:
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "SignupPK")
			{
				executeStateExit(SystemTransferStatus.Transfer);
			}
			break;
		case SystemSceneType.Game:
			// intoShipReady gates the Game scene load. The first ready frame starts the load and
			// sets the flag. On any later frame, or at once if the Game scene is already active,
			// the else branch exits the transfer.
			if(GameCenter.intoShipReady)
			{
				if(!stateSignLoadingGameScene && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Game")
				{
					stateSignLoadingGameScene = true;
					UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Game");
				}else{
					executeStateExit(SystemTransferStatus.Transfer);
				}
			}else{
				// While IntoShipErrorDesc is null, the transfer keeps waiting. With an error it
				// falls back to the lobby by restarting Transfer Init, and the lobby setup exit
				// reports and clears the error.
				if(GameCenter.IntoShipErrorDesc != null)
				{
					GameCenter.NowSceneType = SystemSceneType.Lobby;
					setState(SystemTransferStatus.Init);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Sets the main state first and then its entry sub-state. Tutorial, FishPool, OldFishPool and
	/// SmallGame set only a main state, for which the Start loop runs no sub-state, and OldFishPool
	/// shares the FishPool main state.
	/// </summary>
	void onStateTransferTransferExit()
	{
		switch(GameCenter.NowSceneType)
		{
		case SystemSceneType.Login :
			setState(SystemStatus.Login);
			setState(SystemLoginStatus.Idle);
			break;
		case SystemSceneType.Lobby :
			setState(SystemStatus.Lobby);
			setState(SystemLobbyStatus.InitEnvironment);
			break;
		case SystemSceneType.Game :				
			setState(SystemStatus.Game);
			setState(SystemGameStatus.InitEnvironment);	
			break;
		case SystemSceneType.Bank :				
			setState(SystemStatus.Bank);
			setState(SystemBankStatus.CheckPassStatus);	
			break;
		case SystemSceneType.Tutorial :				
			setState(SystemStatus.Tutorial);
			break;
		case SystemSceneType.FishPool :				
			setState(SystemStatus.FishPool);
			break;
		case SystemSceneType.OldFishPool :				
			setState(SystemStatus.FishPool);
			break;
		case SystemSceneType.SmallGame :				
			setState(SystemStatus.SmallGame);
			break;
		case SystemSceneType.SignupPK :				
			setState(SystemStatus.SignupPK);
			setState(SystemSignupPKStatus.Idle);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Resets the PvP and signup flags, hides the cancel button and sends the PK signup request for
	/// the current PK scene type.
	/// </summary>
	public void onStateSignupPKIdleEnter()
	{
		GameCenter.SystemPvpSign = GoToPvpStatus.NotGoingPVP;
		GameCenter.IsUserPKSignupDone = false;
		GameCenter.UISIGNUPPK.SetWaitText(GameCenter.DD.GetText("S_SignupPKSigningup"));
		GameCenter.UISIGNUPPK.SetButtonCancelActive(false);
		GameCenter.PKSignupCacelState = 0;
		GameCenter.POST.MsgOut(NetMessageType.PKMatchSignup, (int)GameCenter.NowPKSceneInfo.type);


	}
	/// <summary>
	/// IsUserPKSignupDone is not set in this class; the state waits for it to become true.
	/// </summary>
	public void onStateSignupPKIdleUpdate()
	{
		if(GameCenter.IsUserPKSignupDone)
		{
			executeStateExit(SystemSignupPKStatus.Idle);
		}
	}
	public void onStateSignupPKIdleExit()
	{
		setState(SystemSignupPKStatus.Waiting);
	}

	public void onStateSignupPKWaitingEnter()
	{
		GameCenter.UISIGNUPPK.SetWaitText(GameCenter.DD.GetText("S_SignupPKSignuped"));
	}

	public void onStateSignupPKDoneEnter()
	{
		GameCenter.GotoPKGameScene();
	}

	/// <summary>
	/// Starts the lobby timers, stops the robot check and resets the online and bribery prize
	/// states. Promo events are queried in full the first time and only updated after that.
	/// </summary>
	void onStateLobbyInitEnvironmentEnter()
	{
		GameCenter.SystemPvpSign = GoToPvpStatus.NotGoingPVP;
		GameCenter.TIMER.StartCheckOrderList ();
		GameCenter.TIMER.StartGetPrizePool ();
		GameCenter.TIMER.StopCheckRobotNeed ();

		GameCenter.NowOnlinePrizeState = OnlinePrizeStatus.Idle;
		GameCenter.NowBriberyPrizeState = OnlinePrizeStatus.Idle;

		if(GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents)
		{
			GameCenter.IsToShowPromoEventsAfterInit = false;
			if(!GameCenter.IsGotPromoEvents)
			{
				GameCenter.QueryPromoEvent();
			}else{
				GameCenter.QueryPromoEventUpdate();
			}
		}
	}
	/// <summary>
	/// Waits for UILOBBY to be set; Transfer clears it when it loads the Lobby scene.
	/// </summary>
	void onStateLobbyInitEnvironmentUpdate()
	{
		if(GameCenter.UILOBBY != null )
		{
			executeStateExit(SystemLobbyStatus.InitEnvironment);
		}
	}
	/// <summary>
	/// Both branches lead to DailyPopup. A pending IntoShip error from a failed game entry is shown
	/// here and then cleared, so it is reported once.
	/// </summary>
	void onStateLobbyInitEnvironmentExit()
	{
		if(GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
		{
			setState(SystemLobbyStatus.DailyPopup);
		}else{
			setState(SystemLobbyStatus.DailyPopup);
		}

		if(GameCenter.IntoShipErrorDesc != null)
		{
			GameCenter.UserOnErrorRespones(NetMessageType.IntoShip, GameCenter.IntoShipErrorDesc);
			GameCenter.IntoShipErrorDesc = null;;
		}
	}

	/// <summary>
	/// A user who has finished the tutorial collects the gift; otherwise the new-player guide
	/// starts. The state exits once the tutorial gift flag is set.
	/// </summary>
	void onStateLobbyTutorialEnter()
	{
		if (GameCenter.IsNowUserFinishTutorial) {
			GameCenter.UILOBBY.GetGift ();
			GameCenter.IsNowUserNewbee = false;
		} else {
			GameCenter.UserOnBeforTutorial ();
			GameCenter.UILOBBY.StartNewGuide ();
		}
	}
	void onStateLobbyTutorialUpdate()
	{
		if(GameCenter.IsNowUserGetTutorialGift)
		{
			executeStateExit(SystemLobbyStatus.Tutorial);
		}
	}
	void onStateLobbyTutorialExit()
	{
		setState(SystemLobbyStatus.DailyPopup);

	}

	/// <summary>
	/// Resets the daily dial reply and, when the branch shows the daily dial, asks the server for
	/// its status with a two-second fallback. Otherwise the status is set to -10, promo events may
	/// open, and the state exits within this call.
	/// </summary>
	void onStateLobbyDailyPopupEnter()
	{
		GameCenter.IsDailyDialResponsed = false;
		GameCenter.DailyDialStatus = new DailyDialInfo();
		bool isNoticeShowing = false;
		if(GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial)
		{
			isNoticeShowing = true;
		}

		if(isNoticeShowing)
		{
			GameCenter.POST.MsgOut(NetMessageType.DailyDialStatus);
			StartCoroutine(onDailyPopupTimeout());
		}else{
			GameCenter.DailyDialStatus.status = -10;
			if(GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents)
			{
				if(!GameCenter.IsShowedPromoEventsAfterStart)
				{
					GameCenter.IsShowedPromoEventsAfterStart = true;
					GameCenter.onUserInternalAction(GameCenter.NowBranchSetting.systemSetting.promoEventsDefaultShowNotice?InternalActionType.OpenPromoEventsNotice:InternalActionType.OpenPromoEvents);
				}
			}
			executeStateExit(SystemLobbyStatus.DailyPopup);
		}

	}
	/// <summary>
	/// Once a reply or the timeout arrives, 0 opens the dial, -1 opens the dial and the promo
	/// events, and -2 opens only the promo events. Any other status, including the -10 set by the
	/// timeout, is logged and skipped. Promo events open only while IsShowedPromoEventsAfterStart
	/// is still false.
	/// </summary>
	void onStateLobbyDailyPopupUpdate()
	{
		if(GameCenter.IsDailyDialResponsed)
		{
			switch(GameCenter.DailyDialStatus.status)
			{
			case 0 :
				GameCenter.UserOnOpenDailyDial ();
				break;
			case -1:
				GameCenter.UserOnOpenDailyDial ();
				if(GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents)
				{
					if(!GameCenter.IsShowedPromoEventsAfterStart)
					{
						GameCenter.IsShowedPromoEventsAfterStart = true;
						GameCenter.onUserInternalAction(GameCenter.NowBranchSetting.systemSetting.promoEventsDefaultShowNotice?InternalActionType.OpenPromoEventsNotice:InternalActionType.OpenPromoEvents);
					}
				}
				break;
			case -2:
				if(GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents)
				{
					if(!GameCenter.IsShowedPromoEventsAfterStart)
					{
						GameCenter.IsShowedPromoEventsAfterStart = true;
						GameCenter.onUserInternalAction(GameCenter.NowBranchSetting.systemSetting.promoEventsDefaultShowNotice?InternalActionType.OpenPromoEventsNotice:InternalActionType.OpenPromoEvents);
					}
				}
				break;
			default:
				Debug.Log("[GAMECONTROL] Daily Dial Passed By Message Status :: "+GameCenter.DailyDialStatus.status);
				break;
			}
			executeStateExit(SystemLobbyStatus.DailyPopup);
		}

	}
	void onStateLobbyDailyPopupExit()
	{
		setState(SystemLobbyStatus.InLobby);

	}
	/// <summary>
	/// If no reply has arrived after two seconds, marks the dial as skipped with -10 and sets the
	/// responded flag, so the update above moves on.
	/// </summary>
	IEnumerator onDailyPopupTimeout()
	{
		yield return new WaitForSeconds (2.0f);
		if(!GameCenter.IsDailyDialResponsed)
		{
			Debug.Log("[GAMECONTROL] Daily Dial Cancel By Message Timeout!");
			GameCenter.DailyDialStatus.status = -10;
			GameCenter.IsDailyDialResponsed = true;
		}
	}

	/// <summary>
	/// Starts the timers that run while in the lobby; Transfer Init stops the room count and notify
	/// timers again.
	/// </summary>
	void onStateLobbyInLobbyEnter()
	{
		GameCenter.TIMER.StartCheckRoomCount ();
		GameCenter.TIMER.StartCheckUserNotify ();
		GameCenter.TIMER.StartCheckUserItem ();

	}
	/// <summary>
	/// A pending HTTP request attempt moves the lobby into the server query state.
	/// </summary>
	void onStateLobbyInLobbyUpdate()
	{
		if(GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest)
		{
			setState(SystemLobbyStatus.LobbyGetGameServer);
		}
	}

	/// <summary>
	/// Starts the HTTP request coroutine; the update below then waits on loginServerHasResponsed.
	/// </summary>
	void onStateLobbyGetGameServerEnter()
	{
		StartCoroutine(GCHTTP.EvroTixHTTPRequest());

	}
	/// <summary>
	/// A non-null reply is handled in a try block, and any exception is logged and reported as an
	/// unknown error. The finally block returns to InLobby either way, and a null reply is reported
	/// the same way. The flag is cleared last, so the next request waits for a fresh reply.
	/// </summary>
	void onStateLobbyGetGameServerUpdate()
	{
		if(loginServerHasResponsed)
		{
			if(loginServerResponse != null)
			{
				try{
					GCHTTP.EvroTixHttpResponseLobbyGame();

				}catch(Exception e){
					Debug.Log("[GAMECONTROL] Server Response Server Down!  "+e);
					GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType, GameCenter.DD.GetErrorText(ErrorDefine.UNKNOW_ERROR));
				}finally{
					setState(SystemLobbyStatus.InLobby);
				}
			}else{
				Debug.Log("[GAMECONTROL] Server Response Nothing!");
				GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType, GameCenter.DD.GetErrorText(ErrorDefine.UNKNOW_ERROR));
				setState(SystemLobbyStatus.InLobby);
			}
			loginServerHasResponsed = false;
		}
	}

	/// <summary>
	/// Creates the robot controller under the scene object named "System", which must exist, and
	/// caches the scene info for the exit step.
	/// </summary>
	void onStateGameInitEnvironmentEnter()
	{
		GameObject robotControl = new GameObject("Robot Control");
		robotControl.transform.parent = GameObject.Find("System").transform;
		robotControl.AddComponent<RobotControl>();

		sceneInfo = GameCenter.NowSceneInfo;
	}
	/// <summary>
	/// Waits for the fish manager and all batteries to register. Reversed scenes then mirror both
	/// path sets by reversing them and rotating their transforms 180 degrees about X and Y.
	/// </summary>
	void onStateGameInitEnvironmentUpdate()
	{
		if(GameCenter.FishManagerRegisted && GameCenter.BatteryAllRegisted)
		{
			executeStateExit(SystemGameStatus.InitEnvironment);
			if(GameCenter.SceneOnFormaiton) GameCenter.UIGAME.InFishTide();
			if(GameCenter.SceneReverse)
			{
				GameCenter.PATH.ReverseAllPath();
				GameCenter.PATH.transform.localEulerAngles = new Vector3(180f,180f,0f);
				GameCenter.FFM.ReverseAllPath();
				GameCenter.FFM.transform.localEulerAngles = new Vector3(180f,180f,0f);
			}
		}
	}
	/// <summary>
	/// Finishes game setup: it places ship users, releases stored fish, refreshes skills and
	/// prizes, and enters InGame. PvP scenes mark the player as already in PvP, which makes a later
	/// Game transfer return to the lobby; other scenes may start the robot check. PK scenes start
	/// with IsPKStart false, which blocks input in Update.
	/// </summary>
	void onStateGameInitEnvironmentExit()
	{
		GameCenter.SetupShipUser ();
		GameCenter.gameSceneReady = true;

		GameCenter.ReleaseStoreFish();

		GameCenter.UserOnUpdateLotteryButton();
		GameCenter.UserOnSetSkillStatus (true);
		setState(SystemGameStatus.InGame);
		GameCenter.NowUser.rage = false;
		GameCenter.NowUser.lockFish = false;
		GameCenter.SKILL.OnSkillUpdate();
		GameCenter.UIGAME.SetOnlinePrize(GameCenter.NowOnlinePrizeState, GameCenter.NowOnlinePrizeETA, GameCenter.NowOnlinePrizeCoin);
		// The bribery prize timer and display start only when that prize is not idle.
		if(GameCenter.NowBriberyPrizeState!=(int)OnlinePrizeStatus.Idle)
		{
			GameCenter.TIMER.StartCheckBriberyPrizeProgress ();
			GameCenter.UIGAME.SetBriberyPrize (GameCenter.NowBriberyPrizeState, GameCenter.NowBriberyNowProgress,GameCenter.NowBriberyTarget, GameCenter.NowBriberyPrizeETA);
		}

		if(sceneInfo.isPvpScene)
		{
			GameCenter.SystemPvpSign = GoToPvpStatus.AlreadyInPVP;
			GameCenter.UIGAME.InitPvpScene();
		} else if(GameCenter.IsNeedSwitchOnRobot())
		{
			Debug.Log("[GAMECONTROL] Robot Switch On!");
			GameCenter.TIMER.StartCheckRobotNeed();
		}

		if(GameCenter.NowSceneInfo.isPKScene)
		{
			GameCenter.OnPKSceneReady();
			GameCenter.IsPKStart = false;
		}
	}

	void onStateGameInGameEnter()
	{

	}
	/// <summary>
	/// Same trigger as the lobby: a pending HTTP attempt moves to the server query state.
	/// </summary>
	void onStateGameInGameUpdate()
	{
		if(GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest)
		{
			setState(SystemGameStatus.GameGetGameServer);
		}

	}
	/// <summary>
	/// Only the EvroTix and Sollaren branches send the request; for other branches the update waits
	/// on loginServerHasResponsed without a request being started here.
	/// </summary>
	void onStateGameGetGameServerEnter()
	{
		if(GameCenter.IsNowBranch(BranchIdentifier.EvroTix) || GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
		{
			StartCoroutine(GCHTTP.EvroTixHTTPRequest());
		}

	}
	/// <summary>
	/// Mirrors the lobby handler but returns to InGame.
	/// </summary>
	void onStateGameGetGameServerUpdate()
	{
		if(loginServerHasResponsed)
		{
			if(loginServerResponse != null)
			{
				try{
					GCHTTP.EvroTixHttpResponseLobbyGame();

				}catch(Exception e){
					Debug.Log("[GAMECONTROL] Server Response Server Down!  "+e);
					GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType, GameCenter.DD.GetErrorText(ErrorDefine.UNKNOW_ERROR));
				}finally{
					setState(SystemGameStatus.InGame);
				}
			}else{
				Debug.Log("[GAMECONTROL] Server Response Nothing!");
				GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType, GameCenter.DD.GetErrorText(ErrorDefine.UNKNOW_ERROR));
				setState(SystemGameStatus.InGame);
			}
			loginServerHasResponsed = false;
		}

	}

	/// <summary>
	/// A missing key gives defaultResult and a log line. A present key is true only when its text
	/// is exactly "true", so "True" or "1" read as false.
	/// </summary>
	public bool getXmlDocAttribute(XmlDocument xmlDoc, XMLSettingKey key, bool defaultResult){
		string tmp = getXmlDocAttribute(xmlDoc, GameCenter.GetXmlDocKey(key, PuppetIdentifier.OriginalVersion), null);
		if(tmp == null){
			Debug.Log("[GAMECONTROL] Ask XML For "+GameCenter.GetXmlDocKey(key, PuppetIdentifier.OriginalVersion)+", XML Don't Has This Key, Use Default Value : "+defaultResult);
		}
		return tmp==null?defaultResult:(tmp==("true"))?true:false;
	}
	/// <summary>
	/// Maps the setting key to its XPath through GameCenter.GetXmlDocKey with OriginalVersion.
	/// </summary>
	public string getXmlDocAttribute(XmlDocument xmlDoc, XMLSettingKey key, string defaultResult = null){
		return getXmlDocAttribute(xmlDoc, GameCenter.GetXmlDocKey(key, PuppetIdentifier.OriginalVersion), defaultResult);
	}
	/// <summary>
	/// Runs the XPath query twice when the node exists. For a missing node it returns the default,
	/// which may be null, and logs only when a default was given.
	/// </summary>
	public string getXmlDocAttribute(XmlDocument xmlDoc, string key, string defaultResult = null){
		bool nullResult = xmlDoc.SelectSingleNode(key) == null;
		if(nullResult && defaultResult != null){
			Debug.Log("[GAMECONTROL] Ask XML For "+key+", XML Don't Has This Key, Use Default Value : "+defaultResult);
		}
		return nullResult?defaultResult:xmlDoc.SelectSingleNode(key).InnerText;
	}
	/// <summary>
	/// Returns the inner text of every matching node in document order, or an empty array when none
	/// match.
	/// </summary>
	public string[] getXmlDocAttributeList(XmlDocument xmlDoc, XMLSettingKey key){
		XmlNodeList xnl = xmlDoc.SelectNodes(GameCenter.GetXmlDocKey(key, PuppetIdentifier.OriginalVersion));
		if (xnl.Count > 0) {
			string[] tmp = new string[xnl.Count];
			for(int i = 0 ;i < xnl.Count;i++){
				tmp[i] = xnl.Item(i).InnerText;
			}
			return tmp;
		}
		else {
			return new string[0];
		}
	}

	/// <summary>
	/// Main states have no entry in stateControl, so this only records the state in GameCenter.
	/// </summary>
	public void setState(SystemStatus state)
	{ 
		GameCenter.SetState(state);
	}
	/// <summary>
	/// Each sub-state setter resets the target's entry in stateControl before recording the state
	/// in GameCenter.
	/// </summary>
	public void setState(SystemLoadingStatus state)
	{ 
		resetState(state);
		GameCenter.SetState(state);
	}
	public void setState(SystemLoginStatus state)
	{ 
		resetState(state);
		GameCenter.SetState(state);
	}
	public void setState(SystemLobbyStatus state)
	{ 
		resetState(state);
		GameCenter.SetState(state);
	}
	public void setState(SystemGameStatus state)
	{ 
		resetState(state);
		GameCenter.SetState(state);
	}
	public void setState(SystemTransferStatus state)
	{ 
		resetState(state);
		GameCenter.SetState(state);
	}
	public void setState(SystemBankStatus state)
	{ 
		resetState(state);
		GameCenter.SetState(state);
	}
	public void setState(SystemSignupPKStatus state)
	{ 
		resetState(state);
		GameCenter.SetState(state);
	}

	/// <summary>
	/// Prefixes keep same-named members of different enums apart: SystemLoginStatus.Idle becomes
	/// "Login_Idle" and SystemLoadingStatus.Idle becomes "Loading_Idle". These strings must match
	/// the keys registered in initStateControlDelegate.
	/// </summary>
	string getStateKey(SystemLoadingStatus state)
	{return "Loading_"+state.ToString();}
	string getStateKey(SystemLoginStatus state)
	{return "Login_"+state.ToString();}
	string getStateKey(SystemLobbyStatus state)
	{return "Lobby_"+state.ToString();}
	string getStateKey(SystemGameStatus state)
	{return "Game_"+state.ToString();}
	string getStateKey(SystemTransferStatus state)
	{return "Transfer_"+state.ToString();}
	string getStateKey(SystemBankStatus state)
	{return "Bank_"+state.ToString();}
	string getStateKey(SystemSignupPKStatus state)
	{return "SignupPK_"+state.ToString();}

	/// <summary>
	/// All the enum overloads funnel into this string form.
	/// </summary>
	public void resetState(string key)
	{ 
		stateControl.ResetState(key);
	}
	public void resetState(SystemLoadingStatus state)
	{ 
		resetState(getStateKey(state));
	}
	public void resetState(SystemLoginStatus state)
	{ 
		resetState(getStateKey(state));
	}
	public void resetState(SystemLobbyStatus state)
	{ 
		resetState(getStateKey(state));
	}
	public void resetState(SystemGameStatus state)
	{ 
		resetState(getStateKey(state));
	}
	public void resetState(SystemTransferStatus state)
	{ 
		resetState(getStateKey(state));
	}
	public void resetState(SystemBankStatus state)
	{ 
		resetState(getStateKey(state));
	}
	public void resetState(SystemSignupPKStatus state)
	{ 
		resetState(getStateKey(state));
	}

	/// <summary>
	/// Hands the key to stateControl; the exit callbacks registered for these keys are where the
	/// next sub-state is chosen through setState.
	/// </summary>
	public void executeStateExit(string key)
	{ 
		stateControl.ExecuteStateExit(key);		
	}
	public void executeStateExit(SystemLoadingStatus state)
	{ 
		executeStateExit(getStateKey(state));
	}
	public void executeStateExit(SystemLoginStatus state)
	{ 
		executeStateExit(getStateKey(state));
	}
	public void executeStateExit(SystemLobbyStatus state)
	{ 
		executeStateExit(getStateKey(state));
	}
	public void executeStateExit(SystemGameStatus state)
	{ 
		executeStateExit(getStateKey(state));
	}
	public void executeStateExit(SystemTransferStatus state)
	{ 
		executeStateExit(getStateKey(state));
	}
	public void executeStateExit(SystemBankStatus state)
	{ 
		executeStateExit(getStateKey(state));
	}
	public void executeStateExit(SystemSignupPKStatus state)
	{ 
		executeStateExit(getStateKey(state));
	}
}

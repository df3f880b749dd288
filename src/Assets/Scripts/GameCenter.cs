/*
 * Central static hub for the client: a single persistent MonoBehaviour whose Awake loads the
 * ScriptableObject databases and settings from Resources and seeds the shared runtime state. Every
 * other part of the game reads and writes that state through these static fields. The methods here
 * are mostly stateless queries over it: state-machine getters and setters, branch and fork checks,
 * affordability and scene-type tests, XML setting lookups, and PlayerPrefs persistence for sign-in
 * records and the last first-charge popup time. Awake must run before any caller touches GD, GS,
 * PS or the branch, puppet and fork info, because the lookups read those fields directly.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Zalretec;
using Zalretec.NetTools;
using DG.Tweening;


public partial class GameCenter : MonoBehaviour {
    #region GameData Manager 矩阵变换数据管理
    /// <summary>
    /// PBS : 消息传递者
    /// </summary>
    public static PostOffice POST;
    /// <summary>
    /// FFM : Fish Formaiton Manager,鱼生成管理
    /// </summary>
    public static FishFormaitionManager FFM;
    /// <summary>
    /// Path Control : 鱼路线控制
    /// </summary>
    public static PathControl PATH;
    /// <summary>
    /// GameDataBase : 游戏数据库
    /// </summary>
    public static GameDatabase GD;
    /// <summary>
    /// GameSetting : 游戏配置库
    /// </summary>
    public static GameSetting GS;
    /// <summary>
    /// Debug Setting : 系统调试配置
    /// </summary>
    public static DebugSetting DEBUG;
    /// <summary>
    /// Package Setting : 包配置文件读取
    /// </summary>
    public static PackageSetting PS;
    /// <summary>
    /// Description Database : 当前用语言描述数据库
    /// </summary>
    public static DescDatabase DD;
    /// <summary>
    /// Now Branch Setting : 当前开发分支设置信息
    /// </summary>
    public static BranchSetting NowBranchSetting;
    /// <summary>
    /// NowForkInfo : 当前用户马甲类型
    /// </summary>
    public static PuppetInfo NowPuppetInfo;
    /// <summary>
    /// NowForkInfo : 当前用户替身类型
    /// </summary>
    public static ForkInfo NowForkInfo;
    /// <summary>
    /// NowFiliationInfo : 当前用户渠道类型
    /// </summary>
    public static FiliationInfo NowFiliationInfo;
    /// <summary>
    /// 当前登录界面设置内容
    /// </summary>
    public static LoginInterfaceSetting NowLoginInterfaceSetting;
    /// <summary>
    /// 当前用户提示信息
    /// </summary>
    public static UserNotifySign NowUserNotifySign;
    #region 技能配置
    /// <summary>
    /// Filled in Awake from GD.pveSkillInfoes and keyed by each entry's type, so a lookup by
    /// SkillType returns that skill's settings.
    /// </summary>
    public static Dictionary<SkillType, SkillSettingInfo> SkillSettings;
    #endregion
    #endregion
    #region Functional Manager 其他游戏功能管理
    /// <summary>
    /// FM : Fish Manager 游戏管理者，运行游戏逻辑
    /// </summary>
    public static FishManager FM;
    /// <summary>
    /// Fire Control : 发射控制
    /// </summary>
    public static FireControl FC;
    /// <summary>
    /// UI Skill Manager : UI界面飞艇技能管理
    /// </summary>
    public static UISkillManager SKILL;
    /// <summary>
    /// WC : Window Manager 窗口管理
    /// </summary>
    public static WindowControl WINDOW;
    /// <summary>
    /// Animation 游戏特殊动画管理
    /// </summary>
    public static AnimationManager ANI;
    /// <summary>
    /// UI 界面
    /// </summary>
    public static UIGameScene UIGAME;
    /// <summary>
    /// These screen references are not assigned in this code; callers must set them before using
    /// them.
    /// </summary>
    public static UILobby UILOBBY;
    public static UILogin UILOGIN;
    public static UIBank UIBANK;
    public static UISignUpPK UISIGNUPPK;
    /// <summary>
    /// Alert 界面
    /// </summary>
    public static AlertBox ALERT;
    /// <summary>
    /// TimeControl
    /// </summary>
    public static TimerControl TIMER;
    /// <summary>
    /// WebRequest
    /// </summary>
    public static WebRequestControl WEBREQUEST;
    /// <summary>
    /// 调试用Log系统
    /// </summary>
    public static LogControl LOG;
    /// <summary>
    /// 机器人控制
    /// </summary>
    public static RobotControl ROBOT;
    /// <summary>
    /// 鱼塘运行通知
    /// </summary>
    public static EventBoxInterface InterfaceForEventBox;
    /// <summary>
    /// 运行时调试信息
    /// </summary>
    public static RuntimeDebugInfo RUNDEBUG;
    #endregion

    #region Command Line Args : 命令行参数
    /// <summary>
    /// Command-line arguments for the process, with a flag for whether any were supplied; neither
    /// is set in Awake.
    /// </summary>
    public static string[] CommandLineArgsList;
    public static bool isHasCommandLineArgs;
    #endregion
    #region OTHER Status:其他设置
    /// <summary>
    /// 当前用户数据
    /// </summary>
    public static UserData NowUser;
    /// <summary>
    /// 用户服务器返回的数据
    /// </summary>
    public static StorageUserInfo LocalUserInfo;
    /// <summary>
    /// 当前连接状态
    /// </summary>
    public static ConnectionStatus SystemConnectionStatus;
    /// <summary>
    /// 当前发射状态
    /// </summary>
    public static FireStatus NowFireStatus;
    /// <summary>
    /// 本地倍率列表
    /// </summary>
    public static float screenScaleX, screenScaleY;
    /// <summary>
    /// 需要Order查询状态的列表
    /// </summary>
    public static OrderCheckStatus[] NowOrderCheckList;
    #endregion
    #region Message Register : 消息注册
    /// <summary>
    /// 消息记录
    /// </summary>
    public static Dictionary<NetMessageType, StorageMessageData> SystemMessageStorage;
    #endregion
    #region Rooms Count List : 房间人数列表
    /// <summary>
    /// Awake allocates eight zeroed slots, so any index from 0 to 7 can be written before server
    /// data arrives.
    /// </summary>
    public static int[] RoomCountList;
    /// <summary>
    /// Starts as an empty array in Awake, so iterating it before the server reply is a no-op rather
    /// than a null dereference.
    /// </summary>
    public static SceneDetailTypeWithCount[] RoomCountListNew;
    #endregion
    #region RobotEnabled List : 机器人启用列表
    /// <summary>
    /// Per-scene-type robot switch read by IsNeedSwitchOnRobot; a scene type with no entry counts
    /// as off.
    /// </summary>
    public static Dictionary<SceneDetailType, bool> RobotSwithList;
    #endregion
    #region Pvp Scene Infos : Pvp场景信息
    /// <summary>
    /// 操控玩家炮台序号
    /// </summary>
    public static int ShipNowUserIndex;
    /// <summary>
    /// 所有Pvp参与玩家
    /// </summary>
    public static UserData[] ShipUserList;
    /// <summary>
    /// 当前游戏场景识别类型
    /// </summary>
    public static SceneDetailType NowDetailSceneType;
    /// <summary>
    /// 当前游戏场景
    /// </summary>
    public static SceneInfo NowSceneInfo;
    /// <summary>
    /// 当前报名信息，用于客户端发起半屏信息
    /// </summary>
    public static PvpSignUpInfo NowPvpInfo;
    /// <summary>
    /// 当前场景状态，进入中，入场阵型，正常游戏
    /// </summary>
    public static bool SceneOnFormaiton;
    /// <summary>
    /// 进入游戏时有阵型
    /// </summary>
    public static bool SceneStartWithFormaiton;
    /// <summary>
    /// 当前阵型持续时间
    /// </summary>
    public static DateTime FormationETA;
    /// <summary>
    /// PVP游戏截至时间
    /// </summary>
    public static DateTime PvpSceneETA;
    /// <summary>
    /// 本地记录游戏洗牌鱼
    /// </summary>
    public static List<Hashtable> SceneFishStore;
    /// <summary>
    /// 本地记录场景技能炮台范围
    /// </summary>
    public static Dictionary<SkillType, int> NowSceneSkillLayout;
    /// <summary>
    /// 当前炮台特效设置信息
    /// </summary>
    public static BatteryForceEffectInfo NowSceneBatteryEffectInfo;
    #endregion
    #region Pk Scene Infos : 竞技场
    /// <summary>
    /// 当前竞技场信息
    /// </summary>
    public static SceneInfo NowPKSceneInfo;
    /// <summary>
    /// 竞技场用户状态显示
    /// </summary>
    public static PKStatusControl[] ShipPKStatusList;
    /// <summary>
    /// 当前竞技场奖池数量
    /// </summary>
    public static int NowPKPrizePool;
    /// <summary>
    /// 当前竞技场游戏结束时间
    /// </summary>
    public static DateTime PKGameEndETA;
    /// <summary>
    /// 当前竞技场能量
    /// </summary>
    public static float[] PKSceneEnergyLevel;
    /// <summary>
    /// 竞技场鱼位置
    /// </summary>
    public static string[] PKPositionWithFishIdList;
    #endregion
    #region Give List Infos : 赠送记录相关数据
    /// <summary>
    /// 用户收到的赠送清单
    /// </summary>
    static DateTime WhenUserGotGiveList;
    /// <summary>
    /// Cached list of gifts the user has received, stored next to the time it was fetched.
    /// </summary>
    public static GiveRecorderInfo[] UserGiveListStorage;
    #endregion
    #region Day Top Board : 单日排行榜本地数据
    /// <summary>
    /// Set up by initTopDayLocalStorage during Awake.
    /// </summary>
    public static Dictionary<string, TopBoardLocalStorage> TopDayStorage;
    #endregion

    #region Friends List Infos : 好友列表及请求相关数据
    static DateTime WhenUserGotFriendsList;
    /// <summary>
    /// 用户好友列表
    /// </summary>
    public static FriendInfo[] UserFriendsListStorage;
    static DateTime WhenUserGotRequestList;
    /// <summary>
    /// 用户添加好友列表
    /// </summary>
    public static RequestInfo[] UserRequestListStorage;
    #endregion
    #region Bribery Prize Info : 本台贿赂相关内容
    /// <summary>
    /// 当前贿赂结算时间
    /// </summary>
    public static DateTime NowBriberyPrizeETA;
    /// <summary>
    /// 当前贿赂奖励状态
    /// </summary>
    public static OnlinePrizeStatus NowBriberyPrizeState;
    /// <summary>
    /// 当前贿赂进度
    /// </summary>
    public static int NowBriberyNowProgress;
    /// <summary>
    /// 当前贿赂目标
    /// </summary>
    public static int NowBriberyTarget;
    #endregion
    #region Online Prize Info : 在线时长相关内容
    /// <summary>
    /// 当前在线结算时间
    /// </summary>
    public static DateTime NowOnlinePrizeETA;
    /// <summary>
    /// 当前在线奖励数量
    /// </summary>
    public static int NowOnlinePrizeCoin;
    /// <summary>
    /// 当前在线奖励状态
    /// </summary>
    public static OnlinePrizeStatus NowOnlinePrizeState;
    /// <summary>
    /// Identifier of the current online-time prize, kept with its ETA, coin amount and state.
    /// </summary>
    public static string NowOnlinePrizeId;
    #endregion

    #region Battery Control List : 炮台列表
    /// <summary>
    /// One BatteryControl per seat in the scene, together with an index list for the seats.
    /// </summary>
    public static BatteryControl[] BatteryAll;
    static int[] BatteryIndexList;
    #endregion

    #region Message Protect List : 发送消息保护
    public static Dictionary<string, int> MessageProtectDurationList;
    public static Dictionary<string, DateTime> MessageProtectTimeList;
    #endregion

    #region Cash Flow Interface : 银行交易
    /// <summary>
    /// Working values for a bank or friend operation that is in progress, held between the request
    /// and its response.
    /// </summary>
    static string removeFriendId;
    static IdWithCount NowDealItemWithCount;
    static string NowDealPuid;
    static int NowPCBuyDiamondRMB;
    /// <summary>
    /// Awake sets this five minutes in the past, so IsBankFinishCoolDown returns true immediately
    /// after start-up.
    /// </summary>
    public static DateTime BankCoolDownETA;
    #endregion

    #region Bullet Manager
    /// <summary>
    /// Awake seeds this with a random value in [0, GS.BulletIdMaxNumber); Unity's integer
    /// Random.Range excludes the upper bound.
    /// </summary>
    static int nowBulletId;
    #endregion
    #region Robot Local Storage 机器人本地运行数据
    /// <summary>
    /// Per-robot runtime data, keyed by a string identifier: bullet counts, room indexes and target
    /// fish.
    /// </summary>
    static Dictionary<string, IdWithCount> robotBulletStorage;
    static Dictionary<string, int> robotRoomIndexStorage;
    static Dictionary<string, string> robotTargetFishStorage;
    #endregion
    #region DOS攻击IP过滤池
    /// <summary>
    /// Address ranges checked by IsIPInFilterPool; that method iterates this array directly, so it
    /// must be assigned first.
    /// </summary>
    static IPAddressRange[] IPAddressFilterPool;
    #endregion
    #region 随机生成名字
    public static TRRandomName RANDOMNAME;
    #endregion

    #region 充值项目
    /// <summary>
    /// Product identifiers used for in-app purchases.
    /// </summary>
    public static string[] IosGoodsIdList;
    #endregion
    #region 首冲礼包
    public static DateTime LastShowFirstCharge;
    #endregion
    #region 每日抽奖相关
    public static DailyDialInfo DailyDialStatus;
    #endregion
    #region 充值优惠
    /// <summary>
    /// 当前活动
    /// </summary>
    public static Dictionary<string, PromoEventStatus> NowPromoEvents;
    /// <summary>
    /// Becomes true once the promotion list has been received.
    /// </summary>
    public static bool IsGotPromoEvents = false;
    #endregion
    #region 等级突破设置
    /// <summary>
    /// Read by GetLevelMaxExp for the top-level cap and the bonus experience at that level.
    /// </summary>
    public static LevelMaxDefineInfo MaxLevelDefine;
    #endregion
    #region 修改昵称需要费用
    /// <summary>
    /// 修改昵称花费
    /// </summary>
    public static IdWithCount ModifyNicknameCost;
    #endregion
    #region 渠道统计相关
    public static StorageUserAuth LocalUserAuth;
    #endregion
    #region 用户事件记录
    public static Dictionary<string, List<string>> EventsReadedList;
    #endregion

    #region 登陆方式
    /// <summary>
    /// 用户自动登录方式
    /// </summary>
    public static LoginPlatType UserAutoLoginType;
    #endregion
    #region 竞技场重置请求
    public static PKTicketInfo RestartPKTicketInfo;
    #endregion
    #region Battle New Fish : 新鱼登场Boss设置
    /// <summary>
    /// 过场Boss设置
    /// </summary>
    public static Dictionary<string, int> NewBossFishList;
    #endregion
    #region NewbieGift:新手礼包内容
    /// <summary>
    /// 新手礼包
    /// </summary>
    public static IdWithCount[] NewbeeGiftList;
    #endregion
    #region PVPGameOpeningStatus:PVP游戏列表是否开启
    /// <summary>
    /// PVP游戏列表是否开启
    /// </summary>
    public static Dictionary<PVPGameType, bool> PVPGameOpeningStatus;
    #endregion
    #region 武器馆设置
    public static WeaponViewShopItem[] WeaponViewShopItemList;
    public static WeaponViewOwnItem[] NowUserOwnWeaponViewList;
    #endregion

    /// <summary>
    /// Awake resets the jackpot item to TORPEDO_3 with count 0 and its progress to 0.
    /// </summary>
    public static IdWithCount jackPotItem;//奖池数量
    public static float jackPotprogress;//奖池进度
    #region FishPool对接接口 : 鱼塘调试接口
    /// <summary>
    /// Interface for fish-pool debugging.
    /// </summary>
    public static FishPoolInterface InterfaceForFishPool;
    #endregion
    #region 日志1调试
    public static UserPKRecorderList userPkrecorderlist;
    #endregion
    #region 用户信息每天的签到记录
    /// <summary>
    /// Per-game-id sign-in flags; SetUserSignRecorder writes it to PlayerPrefs as JSON after each
    /// change.
    /// </summary>
    public static UserSignRecorderList AllUserSignRecorder;
    #endregion
    #region 击中统计
    /// <summary>
    /// Hit counts kept per torpedo type.
    /// </summary>
    public static Dictionary<TorpedoType, int> TorpedoHitCount;
    #endregion
    #region 各种场次的入场上限
    /// <summary>
    /// Entry coin limit for each scene type, stored as text.
    /// </summary>
    public static Dictionary<SceneDetailType, string> SecneCoinLimit;
    #endregion
    #region 充值平台推广描述
    public static Dictionary<ChargePlatType, string> EvroTixMarketPromotionDesc;
    #endregion

    #region 当前小窗口游戏类型
    /// <summary>
    /// Integer code for the small-window game now open.
    /// </summary>
    public static int NowSmallGameType;
    #endregion
    #region
    /// <summary>
    /// Identifier and description pair submitted for the current user.
    /// </summary>
    public static IdWithDesc nowUserIdSubmitInfo;
    #endregion
    /// <summary>
    /// 用户游戏设置
    /// </summary>
    public static SystemSetting NowSystemSetting;
    #region 魅力商城
    /// <summary>
    /// 魅力商品列表
    /// </summary>
    public static CharmGiftInfo[] NowCharmGiftList;
    #endregion
    #region 礼包信息
    /// <summary>
    /// 当前礼包id
    /// </summary>
    public static Dictionary<int, GiftPackageInfo> NowGiftPackageList;
    /// <summary>
    /// 当前首冲礼包id
    /// </summary>
    public static GiftPackageInfo FirstChargePackageInfo;
    #endregion
    #region Awake游戏中心
    /// <summary>
    /// Persists this object across scene loads, then loads GameDatabase, GameSetting, DescDatabase,
    /// PackageSetting and DebugSetting from Resources/Database. PS must load before the branch,
    /// puppet, fork and filiation info are read, and the branch setting must be read before
    /// IsNowBranch. It then sets default values for the shared lookup tables and ends by calling
    /// GD.Init after SkillSettings has been built from the database. If a resource is missing or
    /// has another type, the `as` cast leaves the field null and the first dereference throws.
    /// </summary>
    void Awake(){
        DontDestroyOnLoad(transform.gameObject);
        GD = Resources.Load("Database/GameDatabase") as GameDatabase;
        GS = Resources.Load("Database/GameSetting") as GameSetting;
        DD = Resources.Load("Database/DescDatabase") as DescDatabase;
        PS = Resources.Load("Database/PackageSetting") as PackageSetting;
        DEBUG = Resources.Load("Database/DebugSetting") as DebugSetting;
        // Everything from here on depends on PS, so the loads above must stay in this order.
        NowBranchSetting = PS.GetBranchSetting();
        NowPuppetInfo = PS.GetPuppetInfo();
        NowForkInfo = PS.GetForkInfo();
        NowFiliationInfo = PS.GetFiliationInfo();
        //读取登陆界面信息
        NowLoginInterfaceSetting = new LoginInterfaceSetting();
        // All five login options start enabled; the login screen reads these flags.
        NowLoginInterfaceSetting.isActiveFastRegister = true;
        NowLoginInterfaceSetting.isActiveNormalRegister = true;
        NowLoginInterfaceSetting.isActiveGuestLogin = true;
        NowLoginInterfaceSetting.isActiveWeixinLogin = true;
        NowLoginInterfaceSetting.isActiveQQLogin = true;
        // Upper-cases the bag box text in place on the loaded branch setting, so later readers see
        // only the upper-case form.
        NowBranchSetting.lobbySetting.bagBoxBottomText = NowBranchSetting.lobbySetting.bagBoxBottomText.ToUpper();
        // The game version is taken from the branch setting's iosNowVersion; CreatUser also parses
        // that string as an integer.
        NowGameVersion = NowBranchSetting.iosNowVersion; //自动读取版本号
        NowUserNotifySign = new UserNotifySign();
        NowSystemSetting = new SystemSetting();
        // The last assignment wins, so the game keeps running while the application is in the
        // background.
        Application.runInBackground = false;
        Application.runInBackground = true;
        #region 分支用户认证信息
        // LocalUserAuth is created only for the Sollaren branch; on other branches it stays null.
        if (IsNowBranch(BranchIdentifier.Sollaren)){
            LocalUserAuth = new StorageUserAuth();
        }
        #endregion

        #region 房间数量初始化


        RoomCountList = new int[8];

        RoomCountListNew = new SceneDetailTypeWithCount[0];

        RobotSwithList = new Dictionary<SceneDetailType, bool>();

        // Puts the cooldown ETA in the past, so the first bank action is not blocked.
        BankCoolDownETA = DateTime.Now.AddMinutes(-5);

        nowBulletId = UnityEngine.Random.Range(0, GS.BulletIdMaxNumber);
        // Renaming starts with a cost of zero DIAMOND.
        ModifyNicknameCost = new IdWithCount("DIAMOND", 0);
        initTopDayLocalStorage();
        #endregion
        #region 随机生成名字
        RANDOMNAME = new TRRandomName();
        #endregion
        #region 是否显示启动显示过首冲
        IsShowedPromoEventsAfterStart = false;
        #endregion

        #region 是否PVP游戏开放内容列表
        PVPGameOpeningStatus = new Dictionary<PVPGameType, bool>();
        #endregion
        #region NewbieGift:测试ios新手礼包以及操作
        // Default newbie gift: 2000 COIN and 10 DIAMOND.
        NewbeeGiftList = new IdWithCount[2]{new IdWithCount("COIN", 2000), new IdWithCount("DIAMOND", 10)};
        #endregion
        #region 竞技场鱼类别
        // Fish ids for the arena positions, one per slot, four in total.
        PKPositionWithFishIdList = new string[] { "F020", "F021", "F022","F024"};
        #endregion

        jackPotItem = new IdWithCount("TORPEDO_3", 0);
        jackPotprogress = 0f;

        SkillSettings = new Dictionary<SkillType, SkillSettingInfo>();
        // Dictionary.Add throws ArgumentException if two entries in pveSkillInfoes share a type,
        // so each SkillType may appear only once.
        foreach (SkillSettingInfo info in GD.pveSkillInfoes)
        {
            SkillSettings.Add(info.type, info);
        }
        // Called last, after SkillSettings and the other tables exist.
        GD.Init();
    }
    #endregion

    #region 各游戏状态管理

    /// <summary>
    /// 设置目前系统状态
    /// </summary>
    /// <param name="state"></param>
    public static void SetState(SystemStatus state) {
        SystemMainState = state;
    }
    /// <summary>
    /// 设置Loading状态
    /// </summary>
    /// <param name="state"></param>
    public static void SetState(SystemLoadingStatus state) {
        SystemLoadingState = state;
    }
    /// <summary>
    /// 设置Login状态
    /// </summary>
    /// <param name="state"></param>
    public static void SetState(SystemLoginStatus state) {
        SystemLoginState = state;
    }
    /// <summary>
    /// 设置Lobby状态
    /// </summary>
    /// <param name="state"></param>
    public static void SetState(SystemLobbyStatus state) {
        SystemLobbyState = state;
    }
    /// <summary>
    /// 设置Game状态
    /// </summary>
    /// <param name="state"></param>
    public static void SetState(SystemGameStatus state) {
        SystemGameState = state;
    }
    /// <summary>
    /// 设置Transfer状态
    /// </summary>
    /// <param name="state"></param>
    public static void SetState(SystemTransferStatus state) {
        SystemTransferState = state;
    }
    /// <summary>
    /// 设置Bank状态
    /// </summary>
    /// <param name="state"></param>
    public static void SetState(SystemBankStatus state) {
        SystemBankState = state;
    }
    /// <summary>
    /// 设置Pk状态
    /// </summary>
    /// <param name="state"></param>
    public static void SetState(SystemSignupPKStatus state) {
        // Writes the signup-PK state; no IsState overload for this enum exists here.
        SystemSignupPKStatus = state;
    }


    /// <summary>
    /// 是否进入指定状态
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public static bool IsState(SystemStatus state) {
        // Plain equality against the stored main state; IsPvpGameScene and IsPKGameScene build on
        // it with SystemStatus.Game.
        return state == SystemMainState;
    }
    /// <summary>
    /// 是否进入指定状态
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public static bool IsState(SystemLoadingStatus state) {
        return state == SystemLoadingState;
    }
    /// <summary>
    /// 是否进入指定状态
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public static bool IsState(SystemLoginStatus state) {
        return state == SystemLoginState;
    }
    /// <summary>
    /// 是否进入指定状态
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public static bool IsState(SystemLobbyStatus state) {
        return state == SystemLobbyState;
    }
    /// <summary>
    /// 是否进入指定状态
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public static bool IsState(SystemGameStatus state) {
        return state == SystemGameState;
    }
    /// <summary>
    /// 是否进入指定状态
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public static bool IsState(SystemTransferStatus state) {
        return state == SystemTransferState;
    }
    /// <summary>
    /// 是否进入指定状态
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    public static bool IsState(SystemBankStatus state) {
        return state == SystemBankState;
    }

    #endregion

    #region 系统检测

    /// <summary>
    /// 是否当前分支 (分支是指，不同的客户端管理群)
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool IsNowBranch(BranchIdentifier type) {
        // Compares against NowBranchSetting, so it throws if Awake has not loaded the branch
        // setting yet.
        return NowBranchSetting.type == type;
    }

    /// <summary>
    /// 是否当前干扰版本 (干扰版本是指，客户端提审文件)
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool IsNowPuppet(PuppetIdentifier type) {
        return NowPuppetInfo.type == type;
    }

    /// <summary>
    /// 是否当前替身 (替身是指,不同游戏版本类型)
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool IsNowFork(ForkIdentifier type) {
        return NowForkInfo.type == type;
    }

    /// <summary>
    /// 是否位于屏幕范围内
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static bool IsInScreen(Vector3 pos) {
        // A point on a boundary counts as on screen: only values strictly beyond maxLeft/maxRight
        // on x or maxBack/maxForward on y fail. The y axis is checked against the back and forward
        // limits.
        if (pos.x > GS.screenEdge.maxRight || pos.x < GS.screenEdge.maxLeft || pos.y < GS.screenEdge.maxBack || pos.y > GS.screenEdge.maxForward) {
            return false;
        }
        return true;
    }
    #endregion
    #region 是否是需要自动跳转背包的物品
    /// <summary>
    /// 是否是需要自动跳转背包的物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public static bool IsItemNeedGoBag(string itemId) {
        //需要弹出跳转背包的物品
        bool isNeedGoBag = false;
        // Exact, case-sensitive ids; the array is rebuilt on each call and GetArrayIndex returns a
        // negative index when the id is absent.
        string[] EnforceItemId = { "TORPEDO_1", "TORPEDO_2", "TORPEDO_3", "TORPEDO_4", "TORPEDO_5", "TORPEDO_6", 
                                     "TOOLSLOCK", "TOOLSAUTO", "TOOLSRAGE","TICKET_PK_ENTRY", "TICKET_PK_FRAG","TICKET_JACK_PORT"};
        if (Base.GetArrayIndex(EnforceItemId, itemId) >= 0) { isNeedGoBag = true; }
        return isNeedGoBag;
    }
    #endregion

    #region 依据条件判断用户权限

    #region 判断用户是否可以修改登陆密码
    /// <summary>
    /// 判断用户是否可以修改登陆密码
    /// </summary>
    /// <returns></returns>
    public static bool IsUserCanModifyLoginPassword() {
        //判断是否为游客
        if (SystemConnectionStatus.isVisitorLogin) {
            // The error is reported through UserOnErrorRespones before returning false, so callers
            // only need to check the result.
            UserOnErrorRespones(ConnectionHTTPType.EvroTixModifyLoginPassword, DD.GetErrorText(ErrorDefine.VISITOR_CAN_NOT_MODIFY_PASSWORD));
            return false;
        }
        //判断是否为微信登陆
        if (SystemConnectionStatus.isWechatLogin) {
            UserOnErrorRespones(ConnectionHTTPType.EvroTixModifyLoginPassword, DD.GetErrorText(ErrorDefine.WECHAT_CAN_NOT_MODIFY_PASSWORD));
            return false;
        }
        return true;
    }

    #endregion

    #region 判断是否可以升级设备至下一级
    /// <summary>
    /// 判断是否可以升级设备至下一级
    /// </summary>
    /// <returns></returns>
    public static bool IsUserEnoughForBatteryUpgrade() {
        // A cost of zero or less is treated as no upgrade available, so the method returns false
        // whatever the diamond balance.
        int cost = GD.GetNextWeaponUpgradeCost(NowUser.maxGunValue);
        if (cost > 0) {
            return NowUser.diamond >= cost;
        } else {
            return false;
        }
    }
    #endregion

    #region 判断是否足够购买三联装
    /// <summary>
    /// 判断是否足够购买三联装
    /// </summary>
    /// <returns></returns>
    public static bool IsUserEnoughForBuyTripleGun() {
        // Reads the buy price of battery index 1; a non-positive price makes the method return
        // false.
        int cost = GD.GetBatteryInfo(1).buyValue;
        if (cost > 0) {
            return NowUser.diamond >= cost;
        } else {
            return false;
        }
    }
    #endregion

    #region 判断是否足够捕鱼比赛
    /// <summary>
    /// 判断是否足够报名比赛
    /// </summary>
    /// <returns></returns>
    public static bool IsUserEnoughForLottery() {
        // True once the hit count reaches the limit, equality included.
        return NowUser.LotteryFishHitCount >= NowUser.LotteryFishHitLimit;
    }
    #endregion

    #region 判断是否足够开火
    /// <summary>
    /// 判断是否足够开火
    /// </summary>
    /// <returns></returns>
    public static bool IsUserBulletEnough() {
        //判断是否足够纪念赛
        if (IsPvpGameScene()) {
            // In PVP and PK scenes these checks return false without opening the shop, unlike the
            // coin shortage further down.
            if (PvpBullet <= 0 || IsPvpEnd) {
                return false;
            }
        }
        if (IsPKGameScene()) {
            // Indexes ShipPKStatusList by ShipNowUserIndex, so both must be set for the PK scene
            // before firing.
            if (!ShipPKStatusList[ShipNowUserIndex].canShoot) {
                return false;
            }
        }
        bool result = false;
        // Cost per shot is gun value times four multipliers. Example: nowGunValue 10, rage fire
        // (2), scene ratio 1, battery ratio 3, no diamond fire (1) gives 60 coins; a player with
        // 50 coins fails the check.
        int rage = NowFireStatus.isRageFire ? 2 : 1;
        int scene = NowSceneInfo.gunRatio;
        int battery = NowUser.batteryInfo.gunRatio;
        int diamondFire = NowFireStatus.isDiamondFire ? 2 : 1;
        if (NowUser.coin >= NowUser.nowGunValue * rage * scene * battery * diamondFire) {
            result = true;
        } else {
            // A coin shortage opens the coin shop and stops auto fire, so auto fire does not keep
            // retrying with too few coins.
            WINDOW.OpenShopCoin();
            FC.StopAutoFire();
        }
        return result;
    }
    #endregion

    #region 判断是否在限制下能继续开炮
    /// <summary>
    /// 判断是否在限制下能继续开炮
    /// </summary>
    public static bool IsUserUnderFireMaxCount() {
        // Strictly less than the cap, so a count equal to GS.UserMaxBulletCount blocks further
        // shots.
        return NowUserBulletFireCount < GS.UserMaxBulletCount;
    }
    #endregion

    #region 玩家是否是用户本人
    /// <summary>
    /// 玩家是否是用户本人
    /// </summary>
    /// <returns></returns>
    public static bool IsUserMainUser(string userId) {
        return NowUser.userId == userId;
    }
    #endregion
    #region 是否为PVP游戏场景
    /// <summary>
    /// 是否为PVP游戏场景
    /// </summary>
    /// <returns></returns>
    public static bool IsPvpGameScene() {
        // Requires both the Game main state and a PVP scene, so a leftover NowSceneInfo outside
        // the game state does not count.
        return IsState(SystemStatus.Game) && NowSceneInfo.isPvpScene;
    }
    #endregion
    #region 是否为PVP大奖赛游戏场景
    /// <summary>
    /// 是否为PVP大奖赛游戏场景
    /// </summary>
    /// <returns></returns>
    public static bool IsPvpGrandGameScene() {
        return IsPvpGameScene() && NowSceneInfo.type == SceneDetailType.PVPGrandPrize;
    }
    #endregion
    #region 是否为PK场景
    /// <summary>
    /// 是否为PK场景
    /// </summary>
    /// <returns></returns>
    public static bool IsPKGameScene() {
        return IsState(SystemStatus.Game) && NowSceneInfo.isPKScene;
    }
    #endregion

    #region 用户是否有未读消息
    /// <summary>
    /// 用户是否有未读消息
    /// </summary>
    /// <returns></returns>
    public static bool IsUserHasUnreadMail() {
        bool isResult = false;
        // Only unread system mail counts; unread mail of any other type leaves the result false.
        // The loop stops at the first match.
        foreach (KeyValuePair<string, MailInfo> keyInfo in NowUserMailList) {
            MailInfo info = keyInfo.Value;
            if (info.mailType == MailType.SystemMail && !info.isRead) {
                isResult = true;
                break;
            }
        }
        return isResult;
    }
    #endregion

    #region 判断错误信息类型是否为购买钱币
    /// <summary>
    /// 判断错误信息类型是否为购买钱币
    /// </summary>
    /// <param name="error"></param>
    /// <returns></returns>
    public static bool IsErrorNeedBuyMoney(ErrorDefine error, out int shopType) {
        // shopType is -1 when the result is false. Coin shortages on PVP, grand signup or giving
        // map to 1; diamond shortages on skills or the world speaker map to 2; diamond shortages
        // on battery upgrade or purchase map to 3.
        shopType = -1;
        bool result = false;
        if (error == ErrorDefine.SIGNUP_PVP_LESS_COIN || error == ErrorDefine.SIGNUP_GRAND_LESS_COIN || error == ErrorDefine.ITEM_GIVE_LESS_COIN) {
            result = true;
            shopType = 1;
        } else if (error == ErrorDefine.SKILL_USE_LESS_DIAMOND || error == ErrorDefine.WORLD_SPEAKER_LESS_DIAMOND) {
            result = true;
            shopType = 2;
        } else if (error == ErrorDefine.BATTERY_UPGRADE_LESS_DIAMOND || error == ErrorDefine.BATTERY_BUY_LESS_DIAMOND) {
            result = true;
            shopType = 3;
        }
        return result;
    }
    #endregion

    #region 是否银行操作冷却已经完成
    /// <summary>
    /// 是否银行操作冷却已经完成
    /// </summary>
    /// <returns></returns>
    public static bool IsBankFinishCoolDown() {
        // True only when the current time is strictly after BankCoolDownETA.
        return DateTime.Now.Subtract(BankCoolDownETA).TotalMinutes > 0;
    }
    #endregion

    #region 检查IP是否位于过滤队列表中
    /// <summary>
    /// 检查Ip是否属于过滤池
    /// </summary>
    /// <param name="ipaddress"></param>
    /// <returns></returns>
    public static bool IsIPInFilterPool(string ipaddress) {
        bool result = false;
        foreach (IPAddressRange r in IPAddressFilterPool) {
            // IPAddress.Parse throws FormatException for a string that is not an IP address, and
            // it is parsed again for each range until one matches.
            if (r.Contains(System.Net.IPAddress.Parse(ipaddress))) {
                result = true;
                break;
            }
        }
        return result;
    }
    #endregion
    #region 是否需要限制首冲礼包
    public static bool IsToShowFirstCharge() {
        //默认不要弹
        bool result = false;
        //检查用户是否已经首冲
        if (!NowUser.finishFirstCharge) {
            DateTime now = DateTime.Now;
            //1 没有纪录，直接弹出
            //2 有纪录，后续天数
            if (LastShowFirstCharge.Year == 2000 || LastShowFirstCharge.Date != now.Date) {
                result = true;
            }
        }
        return result;
    }
    #endregion
    #region Boss鱼出场需要通知
    /// <summary>
    /// type receives the alert kind from NewBossFishList for the fish type, or 0 when none applies.
    /// The fishType+fishId tag, e.g. "F030"+"7" gives "F0307", is remembered so the same fish
    /// alerts only once.
    /// </summary>
    public static bool IsNeedBossCommingAlerm(string fishType, string fishId, out int type) {
        type = 0;
        bool result = false;
        // NewBossFishList must be assigned before this runs; an empty list means no alerts.
        if (NewBossFishList.Count > 0) {
            if (NewBossFishList.ContainsKey(fishType)) {
                type = NewBossFishList[fishType];
                result = true;
            } else {
                result = false;
            }
        } else {
            result = false;
        }
        if (result) {
            string fishTag = fishType + fishId;
            if (BossFishTagList == null) {
                BossFishTagList = new string[] { };
            }
            // A tag already in the recent list turns the alert off, so a repeated report of the
            // same boss does not alert twice.
            if (Base.GetArrayIndex(BossFishTagList, fishTag) < 0) {
                BossFishTagList = Base.AddItemToArray(BossFishTagList, fishTag);
            } else {
                result = false;
            }
            // Keeps at most eight recent tags: when the ninth is added, the oldest, at index 0, is
            // dropped.
            if (BossFishTagList.Length > 8) {
                BossFishTagList = Base.RemoveAtFromArray(BossFishTagList, 0);
            }
        }
        return result;
    }
    #endregion
    #region 竞技场是否开启开奖
    /// <summary>
    /// 竞技场是否开奖
    /// </summary>
    /// <returns></returns>
    public static bool IsPKGameOpening() {
        return IsPVPGameOpening(PVPGameType.PK);
    }
    #endregion
    #region 团队赛是否开启开奖
    /// <summary>
    /// 团队赛是否开奖
    /// </summary>
    /// <returns></returns>
    public static bool IsPVPGrandGameOpening() {
        return IsPVPGameOpening(PVPGameType.PVPGrand);
    }
    #endregion
    #region 指定赛事是否开奖
    /// <summary>
    /// 指定赛事是否开奖
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool IsPVPGameOpening(PVPGameType type) {
        // Types never set through SetPVPGameOpeningStatus count as closed.
        if (PVPGameOpeningStatus.ContainsKey(type)) {
            return PVPGameOpeningStatus[type];
        } else {
            return false;
        }
    }
    #endregion
    #region 是否需要启用机器人撞炸(多人非PK场)
    /// <summary>
    /// 是否需要启用机器人撞炸(多人非PK场)
    /// </summary>
    /// <returns></returns>
    public static bool IsNeedSwitchOnRobot() {
        // Uses NowSceneType rather than IsState. A scene type missing from RobotSwithList counts
        // as off.
        if (NowSceneType == SystemSceneType.Game && RobotSwithList.ContainsKey(NowSceneInfo.type)) {
            return RobotSwithList[NowSceneInfo.type];
        } else {
            return false;
        }
    }
    #endregion
    #endregion

    #region 获取一些配置
    #region 获得当前登陆服务器地址
    /// <summary>
    /// 输出当前登陆服务器地址
    /// </summary>
    public static string GetLoginServer() {
        // Lazily initializes the login worker on first use, so callers need no separate setup
        // call.
        if (!GameCenterLoginWorker.isInit) {
            GameCenterLoginWorker.OnInit();
        }
        return GameCenterLoginWorker.GetLoginServer();
    }
    #endregion
    #endregion 

    #region 用户签到记录
    #region 设置用户签到记录
    /// <summary>
    /// 设置用户签到记录
    /// </summary>
    public static void SetUserSignRecorder(UserSignRecorderType type, bool sign = true) {
        // Records the flag under the current user's gameid, then saves the whole recorder as JSON
        // so it survives restarts.
        AllUserSignRecorder.setSignRecorder(NowUser.gameid, type, sign);
        SavePrefsSettings(PrefsSettingKey.UserSignRecorder, JsonUtility.ToJson(AllUserSignRecorder));
    }
    #endregion 

    #region 检查用户签到记录
    /// <summary>
    /// 获取用户签到记录
    /// </summary>
    public static bool GetUserSignRecorder(UserSignRecorderType type) {
        // Reads the flag for the current user's gameid; NowUser must be set first.
        return AllUserSignRecorder.getSign(NowUser.gameid,type);
    }
    #endregion
    #region  设置PVP游戏开放内容列表
    /// <summary>
    /// 设置PVP游戏开放内容列表
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isOpening"></param>
    public static void SetPVPGameOpeningStatus(PVPGameType type, bool isOpening) {
        // Insert or update, so repeated calls for one type keep a single entry.
        if (PVPGameOpeningStatus.ContainsKey(type)) {
            PVPGameOpeningStatus[type] = isOpening;
        } else {
            PVPGameOpeningStatus.Add(type, isOpening);
        }
    }
    #endregion
    #endregion

    #region 创建用户

    #region 创建用户
    /// <summary>
    /// 创建用户
    /// </summary>
    /// <returns></returns>
    public static UserData CreatUser(Hashtable msg, bool isMainUser = true) {
        //初始化用户数据
        if (isMainUser) {
            // The main user gets checkNowUserTaskSign as a callback; other players get null in
            // that slot. Both parse iosNowVersion with int.Parse, which throws FormatException if
            // the version string is not a plain integer.
            return new UserData(msg, new System.Object[] { new Action<int[]>(checkNowUserTaskSign), PreTicketCostFrag, GD, int.Parse(NowBranchSetting.iosNowVersion)});
        } else {
            return new UserData(msg, new System.Object[] { null, PreTicketCostFrag, GD, int.Parse(NowBranchSetting.iosNowVersion) });
        }
    }
    #endregion
    #endregion

    #region 用户账户画押（登录系统记录区分值）
    /// <summary>
    /// 获得指定登录平台签章
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int GetLoginPlatSign(LoginPlatType type) {
        //默认短信登陆
        int curSign = 2;
        // Unlisted platform types keep the default sign 2, the same value as SMS.
        switch (type) {
            case LoginPlatType.EvroTix:
                curSign = 1; break;
            case LoginPlatType.SMS:
                curSign = 2; break;
            case LoginPlatType.Visitor:
                curSign = 3; break;
            case LoginPlatType.WeChat:
                curSign = 4; break;
            case LoginPlatType.QQ:
                curSign = 5; break;
            case LoginPlatType.SelteLorVisitor:
                curSign = 10; break;
            case LoginPlatType.Five126Visitor:
                curSign = 11; break;
            case LoginPlatType.WechatCode:
                curSign = 6; break;
            case LoginPlatType.Baidu:
                curSign = 21; break;
            case LoginPlatType.TencentWeChat:
                curSign = 22; break;
            case LoginPlatType.TencentQQ:
                curSign = 23; break;
            case LoginPlatType.Lenovo:
                curSign = 24; break;
            case LoginPlatType.U360:
                curSign = 25; break;
            case LoginPlatType.XiaoMi:
                curSign = 26; break;
            case LoginPlatType.Oppo:
                curSign = 27; break;
            case LoginPlatType.Vivo:
                curSign = 28; break;
            case LoginPlatType.Huawei:
                curSign = 29; break;
            case LoginPlatType.Coolpad:
                curSign = 30; break;
            case LoginPlatType.Meizu:
                curSign = 31; break;
            case LoginPlatType.Qianbao:
                curSign = 32; break;
            case LoginPlatType.AliPlatform:
                curSign = 33; break;
            case LoginPlatType.SollaRenVisitor:
                curSign = 105; break;
            case LoginPlatType.SollaRenQQ:
                curSign = 101; break;
            case LoginPlatType.SollaRenWeibo:
                curSign = 104; break;
            case LoginPlatType.SollaRenWeChat:
                curSign = 107; break;
            case LoginPlatType.AppScan:
                curSign = 200; break;
            default:
                break;
        }
        return curSign;
    }
    #endregion

    #region 配置文件相关操作
    #region 获取配置表中节点名称Key
    /// <summary>
    /// 获取配置表参数
    /// </summary>
    /// <param name="key"></param>
    /// <param name="puppet"></param>
    /// <returns></returns>
    public static string GetXmlDocKey(XMLSettingKey key, PuppetIdentifier puppet = PuppetIdentifier.OriginalVersion) {
        // The default puppet is OriginalVersion; the attribute readers below pass
        // NowPuppetInfo.type instead.
        return getXmlDocKey(key, puppet);
    }
    #endregion

    #region 读取XML配置表中参数
    /// <summary>
    /// 读取XML配置表中参数
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetXmlDocAttribute(XmlDocument xmlDoc, XMLSettingKey settingKey, string defaultResult = null) {
        // Resolves the node path for the active puppet, then reads it through the string-key
        // overload.
        string key = getXmlDocKey(settingKey, NowPuppetInfo.type);
        return GetXmlDocAttribute(xmlDoc, key, defaultResult);
    }
    /// <summary>
    /// 读取XML配置表中参数
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool GetXmlDocAttribute(XmlDocument xmlDoc, XMLSettingKey settingKey, bool defaulteRsult) {
        string key = getXmlDocKey(settingKey, NowPuppetInfo.type);
        // The default goes in as "true" or "false" and the comparison is exact and case-sensitive,
        // so a node containing "True" or "1" reads as false.
        string result = GetXmlDocAttribute(xmlDoc, key, defaulteRsult.ToString().ToLower());
        return (result == "true");
    }
    /// <summary>
    /// 读取XML配置表中参数
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetXmlDocAttribute(XmlDocument xmlDoc, string key, string defaultResult = null) {
        // The key is used as an XPath query. A missing node logs the key and returns
        // defaultResult, which is null unless a default is given.
        bool isUseDefaultValue = xmlDoc.SelectSingleNode(key) == null;
        if (isUseDefaultValue) { Debug.Log("[GAMECONTROL] Ask XML For " + key + ", XML Don't Has This Key, Use Default Value : " + defaultResult); }
        return isUseDefaultValue ? defaultResult : xmlDoc.SelectSingleNode(key).InnerText;
    }
    #endregion

    #region 读取XML配置表中参数(数组)
    /// <summary>
    /// 读取XML配置表中参数(数组)
    /// </summary>
    public static string[] GetXmlDocAttributeList(XmlDocument xmlDoc, XMLSettingKey key) {
        // Uses GetXmlDocKey with its default puppet, OriginalVersion, not the active one. No
        // matches gives an empty array rather than null.
        XmlNodeList nodeList = xmlDoc.SelectNodes(GetXmlDocKey(key));
        if (nodeList.Count > 0) {
            string[] result = new string[nodeList.Count];
            for (int i = 0; i < nodeList.Count; i++) {
                result[i] = nodeList.Item(i).InnerText;
            }
            return result;
        } else {
            return new string[] { };
        }
    }
    #endregion
    #endregion

    #region 数据上报[TD部分]
    #region 上报登录数据
    /// <summary>
    /// 上报登录数据
    /// </summary>
    /// <param name="account"></param>
    public static void ReportUserActionLogin(string account, bool isNewUser) {
        // 客户端，不再对接TD协议
        if (!GameCenter.NowBranchSetting.systemSetting.needSendUserActionTD) { return; }
    }
    #endregion
    #region 上报付款行为
    /// <summary>
    /// 上报付款行为
    /// </summary>
    /// <param name="account"></param>
    /// <param name="orderId"></param>
    /// <param name="amount"></param>
    /// <param name="payType"></param>
    public static void ReportUserActionPay(string account, string orderId, int amount, string payType) {
        // 客户端，不再对接TD协议
        if (!GameCenter.NowBranchSetting.systemSetting.needSendUserActionTD) { return; }
    }
    /// <summary>
    /// 上报付款行为
    /// </summary>
    /// <param name="status"></param>
    public static void ReportUserActionPay(OrderCheckStatus status) {
        // 客户端，不再对接TD协议
        if (!GameCenter.NowBranchSetting.systemSetting.needSendUserActionTD) { return; }
        // Maps the numeric payType to a readable label only for the log line; unknown codes keep
        // "未知类型".
        string payTypeName = "未知类型";
        switch (status.payType) {
        	case 1	: payTypeName = "微信原生"; break;
			case 2	: payTypeName = "支付宝"; break;
			case 3	: payTypeName = "Apple IAP"; break;
			case 4	: payTypeName = "IOS 微信"; break;
			case 5	: payTypeName = "汇付宝"; break;
			case 6	: payTypeName = "购买钻石"; break;
			case 7	: payTypeName = "百度支付"; break;
		    case 8	: payTypeName = "PC端充值"; break;
		    case 9	: payTypeName = "应用宝支付"; break;
		    case 10 : payTypeName = "联想支付"; break;
		    case 11 : payTypeName = "360支付"; break;
		    case 12 : payTypeName = "小米支付"; break;
		    case 13 : payTypeName = "OPPO支付"; break;
		    case 14 : payTypeName = "Vivo支付"; break;
		    case 15 : payTypeName = "Huawei支付"; break;
		    case 16 : payTypeName = "Coolpad支付"; break;
		    case 17 : payTypeName = "Meizu支付"; break;
		    case 18 : payTypeName = "Qianbao支付"; break;
		    case 19 : payTypeName = "AliPlatfrom支付"; break;
            case 501: payTypeName = "YHWeb支付宝"; break;
		    default : break;
        }
        Debug.Log("[GAMECENTER] ReportUserActionPay " + status.amount + " @ " + payTypeName);
   }
    #endregion
    #endregion

    #region 获得经验数据信息
    /// <summary>
    /// 获得经验数据信息
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static long GetLevelMaxExp(int level) {
        long result = 0L;
        // At the top level the cap is bounsMaxExp when the bonus is open and 0 otherwise; below
        // it, the database value for the level is used.
        if (level == MaxLevelDefine.maxLevel) {
            if (MaxLevelDefine.isOpenBones) {
                result = MaxLevelDefine.bounsMaxExp;
            }
        } else {
            result = GD.GetLevelMaxExp(level);
        }
        return result;
    }
    #endregion

    #region 检查是否需要弹出首冲
    #region 利用本地数据获取上次弹出时间
    /// <summary>
    /// 利用本地数据获取上次弹出时间
    /// </summary>
    public static void SetLastShowFirstChargeTime() {
        // Looks up this user's entry in the per-user JSON list under the LastOpenFirstCharge key.
        // Without one, the year-2000 placeholder stays, and IsToShowFirstCharge treats that year
        // as never shown.
        string key = PrefsSettingKey.LastOpenFirstCharge.ToString();
        string defaultDate = "10/28/2000 14:25:49";
        if (PlayerPrefs.HasKey(key)) {
            string recorderListString = PlayerPrefs.GetString(key);
            FirstChargeLocalInfoes list = JsonUtility.FromJson<FirstChargeLocalInfoes>(recorderListString);
            // If several entries share the gameid, the last one in the list wins.
            foreach (FirstChargeLocalInfo info in list.list) {
                if (info.id == GameCenter.NowUser.gameid) {
                    defaultDate = info.lastDate;
                }
            }
        }
        // TryParse uses the current culture; if parsing fails LastShowFirstCharge becomes
        // DateTime.MinValue, which still makes IsToShowFirstCharge return true.
        DateTime.TryParse(defaultDate, out LastShowFirstCharge);
    }
    #endregion

    #region 保存当前时间至本地数据
    /// <summary>
    /// 保存当前时间至本地数据
    /// </summary>
    public static void SaveLastShowFirstChargeTime() {
        string key = PrefsSettingKey.LastOpenFirstCharge.ToString();
        // The in-memory time is updated before saving, so IsToShowFirstCharge returns false for
        // the rest of today even if the save fails.
        LastShowFirstCharge = DateTime.Now;
        string value = LastShowFirstCharge.ToString();
        //利用 FirstChargeLocalInfo 体存储数据，变更自动变更
        FirstChargeLocalInfoes list;
        list = new FirstChargeLocalInfoes();
        // Loads the existing list so other users' entries are kept, and starts from an empty list
        // when there is no stored data.
        if (PlayerPrefs.HasKey(key)) {
            string recorderListString = PlayerPrefs.GetString(key);
            list = JsonUtility.FromJson<FirstChargeLocalInfoes>(recorderListString);
        }
        list.ChangeLastDate(GameCenter.NowUser.gameid, value);
        SavePrefsSettings(PrefsSettingKey.LastOpenFirstCharge, JsonUtility.ToJson(list));
    }
    #endregion
    #endregion

    #region 短时间掉线时间显示
    /// <summary>
    /// 修改当前系统超时问题剩余时间
    /// </summary>
    /// <param name="secondes"></param>
    public static void SetNowSystemTimeoutIssueTimeLeft(int secondes) {
        // Updates the loading tip only while a timeout issue is active; otherwise the seconds are
        // ignored.
        if (SystemConnectionStatus.isOnTimeOutIssue) { WINDOW.SetLoadingTip(secondes.ToString()); }
    }
    #endregion
}


/// <summary>
/// Keys for PVPGameOpeningStatus; PK starts at 1, so PVPGrand is 2.
/// </summary>
public enum PVPGameType {
    PK = 1,//PK
    PVPGrand,//团队赛
}

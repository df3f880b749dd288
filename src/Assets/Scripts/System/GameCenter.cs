/*
 * Runs game-wide reactions as static methods on the shared GameCenter state: friend-list and
 * request callbacks, weapon and level changes for seated users, the local robot players, scene
 * transfers, and network error alerts. Robot play works through three dictionaries created by
 * InitRobotControl, keyed by robot id and bullet id, alongside the seat array ShipUserList and the
 * matching BatteryAll views, which share seat indices. A robot is seated by onActiveRobot, fires
 * through onRobotShoot, and is paid through onRobotBulletHit, which decides between UserOnLevelUp
 * and UserOnLevelProgress. Scene changes all end in gotoScene, which only records the target and
 * switches the system state to Transfer/Init.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using Zalretec;
using Zalretec.NetTools;

public partial class GameCenter : MonoBehaviour {
	
	/// <summary>
	/// 用户主动请求好友列表后
	/// </summary>
	/// <param name="list">返回好友列表</param>
	/// <param name="renewTime">是否更新时间</param>
	public static void UserOnGetFriendsList( FriendInfo[] list, bool renewTime = true ) {
		
		// Only a fresh server list replaces the cache and timestamp; local re-renders after a
		// removal pass false so the already-edited cache is left as is.
		if( renewTime ) {
			WhenUserGotFriendsList = DateTime.Now;
			UserGotFriendsListOnce = true;
			UserFriendsListStorage = list;
		}
		
		List<FriendInfo> listFilter = new List<FriendInfo>();
		FriendInfo[] listFilterFinal;
		// With no filter text the unfiltered list goes straight to the window; otherwise a friend
		// is kept when the text occurs anywhere in its userName or puid, e.g. filter "12" keeps a
		// puid "A1234".
		if( string.IsNullOrEmpty( NowFriendFilterText ) ) {
			listFilterFinal = list;
		}
		else {
			if( list.Length > 0 ) {
				foreach( FriendInfo friend in list ) {
					if( friend.userName.IndexOf( NowFriendFilterText ) >= 0 || friend.puid.IndexOf( NowFriendFilterText ) >= 0 ) {
						listFilter.Add( friend );
					}
				}
			}
			listFilterFinal = listFilter.ToArray();
		}
		
		// The window receives the view type and the filtered array, not the cached full list.
		WINDOW.OnRefreshSpecial( WindowType.FriendWindow, new object[] { FriendViewType.Friend, listFilterFinal } );
	}
	
	/// <summary>
	/// 添加好友成功回调
	/// </summary>
	public static void UserOnAddFriend() {
		ALERT.CreatWarningBox( DD.GetText( "S_AddFrindFinish" ), null, DD.GetText( "T_NormalAlert" ), "确定" );
	}
	
	/// <summary>
	/// 删除好友成功回调
	/// </summary>
	/// <param name="friendId">删除项</param>
	public static void UserOnRemoveFriend( string friendId ) {
		// The cache is edited first, then redrawn from the cache with renewTime false, so the
		// current filter text is applied again to the shorter list.
		removeOneFriend( friendId );
		UserOnGetFriendsList( UserFriendsListStorage, false );
	}
	
	/// <summary>
	/// 处理好友请求成功回调
	/// </summary>
	/// <param name="requsetId">删除项</param>
	/// <param name="isConfirm">是否加好友</param>
	public static void UserOnDealRequest( string requsetId, bool isConfirm ) {
		// Same pattern as friend removal: drop the handled request from the cache, then redraw the
		// request list from that cache.
		removeOneRequest( requsetId );
		UserOnGetRequestList( UserRequestListStorage, false );
	}
	
	/// <summary>
	/// 发送世界邮箱处理
	/// </summary>
	public static void UserOnWorldSpeaker() {
		ALERT.CreatWarningBox( DD.GetText( "S_WorldSpeakerFinish" ), null, DD.GetText( "T_NormalAlert" ), "确定" );
	}
	
	/// <summary>
	/// 领取礼包成功回调
	/// </summary>
	public static void UserOnOpenPackage() {
		ALERT.CreatWarningBox( DD.GetText( "S_OpenPackageFinish" ), null, DD.GetText( "T_NormalAlert" ), "确定" );
	}
	
	/// <summary>
	/// 购买武器成功回调
	/// </summary>
	/// <param name="batteryIndex">购买武器编号</param>
	public static void UserOnBuyBattery( int batteryIndex ) {
		// The armory gains the weapon before the manager window refreshes, so the window shows it.
		NowUser.AddBatteryToArmory( batteryIndex );
		WINDOW.OnRefresh( WindowType.BatteryManager );
		
		// In a PK scene, buying weapon 1 also switches to it at once.
		if( IsPKGameScene() && batteryIndex == 1 ) {
			onUserChangeBattery( 1 );
		}
	}
	
	/// <summary>
	/// 切换武器
	/// </summary>
	/// <param name="batteryIndex">武器编号</param>
	public static void UserOnChangeBattery( int batteryIndex ) {
		//更换武器
		NowUser.SetBattery( batteryIndex );
		
		
		//更新炮筒显示
		if( IsState( SystemStatus.Game ) && IsState( SystemGameStatus.InGame ) ) {
			// Fire rate is rebuilt from the new weapon, plus DiamondPlusRate while diamond fire is
			// on, e.g. weapon rate 5 with a bonus of 2 gives 7.
			NowFireStatus.fireRate = NowUser.nowWeapon.fireRate + ( NowFireStatus.isDiamondFire ? DiamondPlusRate : 0 );
			
			WINDOW.OnRefresh( WindowType.BatteryManager );
			// The main user's seat index selects which battery view shows the new weapon.
			int targetIndex = getUserIndexFromUserId( NowUser.userId );
			BatteryAll[targetIndex].OnSetBattery( NowUser.batteryInfo );
			// Weapon 1 passes 0 to SetTriple and every other weapon passes 1.
			SKILL.SetTriple( batteryIndex == 1 ? 0 : 1 );
		}
	}
	
	/// <summary>
	/// 切换武器
	/// </summary>
	/// <param name="batteryIndex">武器编号</param>
	public static void UserOnChangeBattery( string userId, int batteryIndex ) {
		// Other players' weapon changes are only applied while in game; an unknown userId gives -1
		// and is ignored.
		if( IsState( SystemStatus.Game ) && IsState( SystemGameStatus.InGame ) ) {
				int targetIndex = getUserIndexFromUserId( userId );
				if( targetIndex >= 0 ) {
					// The weapon is added to that user's armory before it is set, so SetBattery
					// always finds it there.
					ShipUserList[targetIndex].AddBatteryToArmory( batteryIndex );
					//更换武器
					ShipUserList[targetIndex].SetBattery( batteryIndex );
					//更新炮筒显示
					BatteryAll[targetIndex].OnSetBattery( ShipUserList[targetIndex].batteryInfo );
					
				}
		}
	}
	
	/// <summary>
	/// 用户升级
	/// </summary>
	/// <param name="level">等级</param>
	/// <param name="exp">剩余经验</param>
	/// <param name="userId">升级者</param>
	public static void UserOnLevelUp( int level, long exp, string userId, IdWithCount[] prize ) {
		// The seat index here is used without a -1 check, so userId must belong to a seated user.
		int targetIndex = getUserIndexFromUserId( userId );

		ShipUserList[targetIndex].levelUp( level, exp );
		BatteryAll[targetIndex].OnUserLevelUp( level, exp, prize );
		
		//当有道具奖励时候的处理
		bool isNeedCheckThrid = false;
		// Prize items that IsItemNeedGoBag accepts go into the main user's bag, whoever levelled
		// up; the skill bar is refreshed once after the loop, and only if any item went in.
		if( prize.Length > 0 ) {
			foreach( IdWithCount item in prize ) {
				if( IsItemNeedGoBag( item.id ) ) {
					NowUser.GetItem( item );
					isNeedCheckThrid= true;
				}
			}
		}
		if(isNeedCheckThrid) {
			SKILL.OnSkillUpdate();
		}
	}

	/// <summary>
	/// 用户经验增量
	/// </summary>
	/// <param name="exp">经验</param>
	/// <param name="userId">经验获得者</param>
	public static void UserOnLevelProgress( int exp, string userId ) {
		// Only adds experience and caps it at the level's maximum; it never levels up, which is
		// left to the caller (see onRobotBulletHit).
		int targetIndex = getUserIndexFromUserId( userId );
		
		int sourceLevel = ShipUserList[targetIndex].level;
		int nowLevel = ShipUserList[targetIndex].level;
		long sourceExp = ShipUserList[targetIndex].exp;
		long levelMax = GD.GetLevelMaxExp( nowLevel );
		long nowExp = sourceExp + exp;
		// At the top level the cap becomes the bonus pool when it is open, or 0, so extra
		// experience is then clamped away.
		if( sourceLevel == MaxLevelDefine.maxLevel ) {
			if( MaxLevelDefine.isOpenBones ) {
				levelMax = MaxLevelDefine.bounsMaxExp;
			}
			else {
				levelMax = 0;
			}
		}
		// Example: cap 1000, stored 900, gain 200 gives 1100, clamped to 1000.
		if( nowExp > levelMax ) {
			nowExp = levelMax;
		}
		
		ShipUserList[targetIndex].exp = nowExp;
		BatteryAll[targetIndex].OnUserLevelProgress( nowExp );
	}
	
	/// <summary>
	/// 获得机器人名字
	/// </summary>
	public static string getRobotName() {
		return RANDOMNAME.GetOneName();
	}
	
	/// <summary>
	/// 机器人开火
	/// </summary>
	/// <param name="userId">机器人</param>
	/// <param name="gunValue">炮弹价值</param>
	public static bool onRobotShoot( string userId, int gunValue ) {
		// Returns true only when a target fish was found and a shot was fired; with no target
		// nothing is stored or fired.
		bool isHaveShoot = false;
		
		string bulletId = getRobotBulletId();			//get bullet Id
		FishControl target = getRobotTargetFish( userId );			//get target fish
		if( target != null ) {			//search and set fish
			UserData userInfo = getRobotUserInfo( userId );
			if( userInfo != null ) {
				// Each bullet id is stored with the robot id and gun value so onRobotBulletHit can
				// pay the right robot; weapon 1 fires three bullets, so the two suffixed ids are
				// stored too.
				robotBulletStorage.Add( bulletId, new IdWithCount( userId, gunValue ) );	//join down bullet
				if( userInfo.batteryIndex == 1 ) {					//三联装炮台
					robotBulletStorage.Add( bulletId + GS.TripleBulletIdSuffix[0], new IdWithCount( userId, gunValue ) );	//join down bullet [0]
					robotBulletStorage.Add( bulletId + GS.TripleBulletIdSuffix[1], new IdWithCount( userId, gunValue ) );	//join down bullet [1]
				}
			}
			
			// The robot aims at the centre of the fish's BoxCollider, projected into screen space
			// because UserOnFire takes a screen position.
			Vector3 pos = target.GetComponent<BoxCollider>().bounds.center;			//get targetPos
			Vector2 posScreen = Camera.main.WorldToScreenPoint( pos );				//convert to screenPos
			UserOnFire( userId, posScreen, gunValue, bulletId );		//Fire
			
			// Each shot grants ceil(gunValue / 1000) experience, e.g. 2500 gives 3 and 100 gives
			// 1.
			UserOnLevelProgress( (int)Mathf.Ceil( (float)gunValue / 1000f ), userId );	//give Exp

			isHaveShoot = true;
		}
		
		return isHaveShoot;
	}
	
	/// <summary>
	/// 检查机器人需求
	/// </summary>
	public static bool onCheckRobotNeed( out int targetRoomIndex ) {
		targetRoomIndex = -1;
		bool isHaveRobotNeed = false;
		// Seats are only offered while fewer robots are seated than maxRobotCount.
		if( robotRoomIndexStorage.Count < NowBranchSetting.systemSetting.maxRobotCount ) {
			// Scans the four seats without stopping, so the last empty seat wins, e.g. seats 1 and
			// 3 empty gives 3; -1 and false mean no seat.
			for( int i = 0; i < 4; ++i ) {
				if( ShipUserList[i] == null || ShipUserList[i].userId == null ) {
					targetRoomIndex = i;
					isHaveRobotNeed = true;
				}
			}
		}

		return isHaveRobotNeed;
	}

	/// <summary>
	/// 机器人子弹打中鱼回调
	/// </summary>
	/// <param name="bulletId">子弹id</param>
	/// <param name="fishId">鱼id</param>
	public static void onRobotBulletHit( string bulletId, string fishId ) {
		// Unknown bullets come back with a null id and are skipped entirely.
		IdWithCount robotBullet = getRobotBulletInfo( bulletId );
		if( robotBullet.id != null ) {
			UserData userInfo = getRobotUserInfo( robotBullet.id );
			if( userInfo != null ) {
				int fishPower = 1;
				int isCrit = 0;
				IdWithCount[] isPrize = new IdWithCount[]{};
				
				// FM reports whether the fish died and fills in its power, crit value and prize
				// items; nothing is paid for a hit that does not kill.
				if( FM.IsFishDead( fishId, out fishPower, out isCrit, out isPrize ) ) {
					int rageSkill = (userInfo.rage ? 2 : 1);
					// Reward = gunRatio × (2 when raging, else 1) × bullet value × fish power,
					// e.g. 1 × 2 × 100 × 5 = 1000.
					int prizeGunValue = NowSceneInfo.gunRatio * rageSkill * robotBullet.count * fishPower;
					// The crit value from FM is passed on as the props id.
					int propsId = isCrit;
					
					UserOnFishDead( robotBullet.id, fishId, prizeGunValue, propsId, isPrize );
					ROBOT.OnRobotFishDead( userInfo.userId, prizeGunValue, propsId );
					
					
					// Bullets worth more than 45 give sqrt(value) as the experience ratio, others
					// ceil(value / 10): 100 gives 10 and 30 gives 3.
					float expRathio = robotBullet.count > 45 ? Mathf.Sqrt( robotBullet.count ) : Mathf.Ceil( (float)robotBullet.count / 10f );
					// Scene factor × fish power × ratio, truncated, e.g. PVEMiddle 1.2 × 5 × 10 =
					// 60.
					int prizeExp = (int)( countExpRathioBySceneType() * fishPower * expRathio );
					long levelMax = GD.GetLevelMaxExp( userInfo.level );
					// Reaching the level cap levels the robot up with the overflow carried over,
					// e.g. exp 950 + 60 against a cap of 1000 gives 10 left.
					if( userInfo.exp + prizeExp >= levelMax ) {
						int nextLevel = userInfo.level + 1;
						// A next level equal to maxLevel is set back to maxLevel - 1, and anything
						// above maxLevel is set to maxLevel.
						if( nextLevel == MaxLevelDefine.maxLevel ) {
							nextLevel = MaxLevelDefine.maxLevel - 1;
						}
						if( nextLevel >= MaxLevelDefine.maxLevel ) {
							nextLevel = MaxLevelDefine.maxLevel;
						}
						// A robot level-up always carries a single COIN prize of count 1.
						UserOnLevelUp( nextLevel, userInfo.exp + prizeExp - levelMax, userInfo.userId, new IdWithCount[]{ new IdWithCount( "COIN", 1 ) } );
					}
					else {
						UserOnLevelProgress( prizeExp, userInfo.userId );
					}
				}
				
			}
			// The bullet entry is dropped after any known-id hit, dead fish or not, so each bullet
			// pays at most once.
			robotBulletStorage.Remove( bulletId );
			
		}

	}
	
	/// <summary>
	/// Experience factor by scene: 1.0 for PVENewbie, 1.2 for PVEMiddle, 1.5 for every other scene
	/// type.
	/// </summary>
	private static float countExpRathioBySceneType() {
		float res = 1f;
		switch( NowDetailSceneType ) {
		case SceneDetailType.PVENewbie:
			res = 1.0f;
			break;
		case SceneDetailType.PVEMiddle:
			res = 1.2f;
			break;
		default:
			res = 1.5f;
			break;
		}
		return res;
	}
	
	/// <summary>
	/// 初始化机器人控制器
	/// </summary>
	public static void InitRobotControl() {
		// All robot methods read these dictionaries, so this must run before any robot is
		// activated; calling it again drops all robot bookkeeping.
		robotRoomIndexStorage = new Dictionary<string, int>();
		robotBulletStorage = new Dictionary<string, IdWithCount>();
		robotTargetFishStorage = new Dictionary<string, string>();
	}
	
	/// <summary>
	/// 开始一个机器人,接受一个房间号,自动生成对象
	/// </summary>
	public static void onActiveRobot( int roomIndex ) {
		// A seat that already holds a user with an id is left alone.
		if( ShipUserList[roomIndex] != null && ShipUserList[roomIndex].userId != null ) {
			return;
		}
		
		
		// A new GUID gives each robot a unique id, which keys all three robot dictionaries.
		string robotId = Guid.NewGuid().ToString();
		Debug.Log( "Add Robot : " + robotId );
		
		UserData robotInfo = ROBOT.OnRobotActive( robotId, roomIndex );
		// The seat is recorded before ShipUserJoin, so the robot counts against maxRobotCount at
		// once.
		robotRoomIndexStorage.Add( robotId, roomIndex );
		
		ShipUserJoin( roomIndex, robotInfo, true );
	}
	
	/// <summary>
	/// 结束一个机器人,直接指定房间号
	/// </summary>
	public static void onDeactiveRobot( int roomIndex ) {
		// Only seats recorded in robotRoomIndexStorage are cleared; human players in that seat are
		// not touched.
		if( isRoomIndexTakenByRobot( roomIndex ) ) {
			string robotId = getRobotUserIdByRoomIndex( roomIndex );
			if( robotId != null ) {
				// Both lookups are removed before the robot leaves, so later shots and seat checks
				// no longer see it.
				removeRobotRoomIndexStorage( robotId );
				removeRobotTargetFishStorage( robotId );
			}
			
			ROBOT.OnRobotDeactive( robotId );
			ShipUserLeft( robotId );
		}
	}

	/// <summary>
	/// 移除指定机器人
	/// </summary>
	public static void onDeactiveRobot( string robotId ) {
		// Looks up the robot's seat and defers to the seat-based overload; unknown ids do nothing.
		if( robotRoomIndexStorage.ContainsKey( robotId ) ) {
			onDeactiveRobot( robotRoomIndexStorage[robotId] );
		}
	}
	
	/// <summary>
	/// 检查某房间机器人是否存在
	/// </summary>
	private static bool isRoomIndexTakenByRobot( int roomIndex ) {
		// ContainsValue scans every entry, which stays small because robot count is capped.
		return robotRoomIndexStorage.ContainsValue( roomIndex );
	}
	
	/// <summary>
	/// 移除机器人座位房间监控
	/// </summary>
	private static void removeRobotRoomIndexStorage( string robotId ) {
		robotRoomIndexStorage.Remove( robotId );
	}
	
	/// <summary>
	/// 移除机器人目标鱼监控
	/// </summary>
	private static void removeRobotTargetFishStorage( string robotId ) {
		robotTargetFishStorage.Remove( robotId );
	}
	
	/// <summary>
	/// 查找某房间机器人
	/// </summary>
	private static string getRobotUserIdByRoomIndex( int roomIndex ) {
		// Returns the first robot found on that seat, or null.
		string robotId = null;
		foreach( KeyValuePair<string, int> tuple in robotRoomIndexStorage ) {
			if( tuple.Value == roomIndex ) {
				robotId = tuple.Key;
				break;
			}
		}
		return robotId;
	}
	
	
	//检查子弹是否为机器人子弹
	private static bool isBulletFromRobot( string bulletId ) {
		// Robot bullet ids are built by getRobotBulletId with this prefix, which keeps them apart
		// from player bullets.
		return bulletId.StartsWith( GS.RobotBulletIdPrefix );
	}
	
	//获得机器人子弹信息
	private static IdWithCount getRobotBulletInfo( string bulletId ) {
		// The fallback has a null id, so callers can tell a miss; its count is the scene's minimum
		// gun value while in game, otherwise 1.
		IdWithCount res = new IdWithCount( null, 1 );
		if( IsState( SystemStatus.Game ) ) {
			res.count = NowSceneInfo.minGunValue;
		}
		if( isBulletFromRobot( bulletId ) && robotBulletStorage.ContainsKey( bulletId ) ) {
			res = robotBulletStorage[bulletId];
		}
		return res;
	}
	
	//获得机器人用户信息
	private static UserData getRobotUserInfo( string userId ) {
		UserData res = null;
		// Any seated user is returned, not just robots; null when the id holds no seat.
		int index = getUserIndexFromUserId( userId );
		if( index >= 0 ) {
			res = ShipUserList[index];
		}
		return  res;
	}
	
	//获得机器人专属目标鱼
	private static FishControl getRobotTargetFish( string userId ) {
		// Each robot keeps one target fish until it is gone, so successive shots focus the same
		// fish.
		FishControl target;
		string firstTarget = null;
		// A first call records a null target, so the indexer below always finds the key.
		if( !robotTargetFishStorage.ContainsKey( userId ) ) {
			robotTargetFishStorage.Add( userId, firstTarget );
		}
		firstTarget = robotTargetFishStorage[userId];
		if( firstTarget != null ) {
			target = FM.GetFish( firstTarget );
		}
		else {
			target = null;
		}
		
		// With no live stored target, a large fish is tried first, then a middle one; the "NULL"
		// argument is passed as it stands.
		if( target == null ) {		//searching one target
			target = FM.GetTargetFish( FishSizeType.Large, "NULL" );
			if( target == null ) {
				target = FM.GetTargetFish( FishSizeType.Middle, "NULL" );
			}
		}
		
		// The new target's id, or null when none was found, is stored for the next shot.
		robotTargetFishStorage[userId] = target == null ? null : target.id;
		
		return target;
	}
	
	//自动生成一个机器人专属子弹ID
	private static string getRobotBulletId() {
		// Prefix plus GUID makes each id unique and lets isBulletFromRobot recognise it.
		return GS.RobotBulletIdPrefix + Guid.NewGuid().ToString();
	}
	
	/// <summary>
	/// 回到大厅处理
	/// </summary>
	public static void GotoLobbyScene() {
		// PK and PVP scenes ask for confirmation first, and the chosen callback does the leaving;
		// other scenes go straight to the lobby.
		if( IsPKGameScene() ) {
			ALERT.CreatAlertBox( DD.GetText( "S_QuitPvp" ), EndPKRoute, DD.GetText( "T_NormalAlert" ), "确定", "取消", null );
		}
		else if( IsPvpGameScene() ) {
			ALERT.CreatAlertBox( DD.GetText( "S_QuitPvp" ), UserOnQuitPvpSceneComfirm, DD.GetText( "T_NormalAlert" ), "确定", "取消", null );
		}
		else {
			gotoScene( SystemSceneType.Lobby );
		}
	}
	
	/// <summary>
	/// 回到大厅
	/// </summary>
	public static void GotoLobbySceneSimple() {
		gotoScene( SystemSceneType.Lobby );
	}
	
	/// <summary>
	/// 回到登录界面
	/// </summary>
	public static void GotoLoginScene( bool isClearConnectionStatus = true ) {
		// The offline flag is cleared before the switch; the net stops and login state resets
		// after the transfer is requested.
		IsOnStateOffline = false;
		
		gotoScene( SystemSceneType.Login );
		POST.StopNet();
		ResetLoginStatus();
		// Callers pass false to keep the current connection status.
		if( isClearConnectionStatus ) {
			SystemConnectionStatus.initNew();
		}
	}
	
	/// <summary>
	/// 转跳常规对战场景
	/// </summary>
	public static void GotoGameScene( SceneDetailType type ) {
		SceneInfo info = GD.GetSceneInfo( type );
		// When the branch requires a server check, only a request is sent, throttled by the
		// "INTOSHIPCHECK" protection key, and no scene change happens here; GotoGameSceneCheckDone
		// does the switch without any check.
		if( NowBranchSetting.systemSetting.intoShipNeedCheck ) {
			if( isOutMessageProtectTime( "INTOSHIPCHECK" ) ) {
				POST.MsgOut( NetMessageType.IntoShipCheck, (int)type );
			}
		}
		else {
			// Otherwise the local check: the user's highest gun value must reach the scene's
			// minimum, or a warning is shown.
			if( NowUser.maxGunValue >= info.minGunValue ) {
				NowSceneInfo = info;
				gotoScene( SystemSceneType.Game, type );
			}
			else {
				ALERT.CreatWarningBox( DD.GetText( "S_LessGunValue" ), null, DD.GetText( "T_NormalAlert" ), "确定" );
			}
		}
	}
	
	/// <summary>
	/// 转跳常规对战场景
	/// </summary>
	public static void GotoGameSceneCheckDone( SceneDetailType type ) {
		SceneInfo info = GD.GetSceneInfo( type );
		NowSceneInfo = info;
		gotoScene( SystemSceneType.Game, type );
	}
	
	/// <summary>
	/// 转跳PVP对战场景(false:炮值不足)
	/// </summary>
	public static bool GotoPvpScene( int index ) {
		PvpSignUpInfo info = GD.GetPvpSignUpInfo( index );
		// NowPvpInfo is set before the sign-up message goes out; false means the gun value was too
		// low and nothing was sent.
		if( NowUser.maxGunValue >= info.requireGunValue ) {
			NowPvpInfo = info;
			POST.MsgOut( NetMessageType.SignUpPvp, index );
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 转跳大师赛场景
	/// </summary>
	public static void GotoPvpGrand() {
		POST.MsgOut( NetMessageType.SignUpGrand );
	}
	
	/// <summary>
	/// 转跳到银行场景
	/// </summary>
	public static void GotoBank() {
		// The join message is sent and the scene switch starts at once, without waiting for a
		// reply.
		POST.MsgOut( NetMessageType.BankJoin );
		
		gotoScene( SystemSceneType.Bank );
	}
	
	/// <summary>
	/// 新手教学场景
	/// </summary>
	public static void GotoTutorialScene() {
		// Tutorial, fish pool, old fish pool and the small game all load the PVENewbie scene info
		// before switching.
		NowSceneInfo = GD.GetSceneInfo( SceneDetailType.PVENewbie );
		gotoScene( SystemSceneType.Tutorial, SceneDetailType.PVENewbie );
	}

	/// <summary>
	/// 鱼池场景
	/// </summary>
	public static void GotoFishPool() {
		NowSceneInfo = GD.GetSceneInfo( SceneDetailType.PVENewbie );
		gotoScene( SystemSceneType.FishPool, SceneDetailType.PVENewbie );
	}

	/// <summary>
	/// 旧版鱼池场景
	/// </summary>
	public static void GotoOldFishPool() {
		NowSceneInfo = GD.GetSceneInfo( SceneDetailType.PVENewbie );
		gotoScene( SystemSceneType.OldFishPool, SceneDetailType.PVENewbie );
	}
	
	/// <summary>
	/// 小游戏全局转跳
	/// </summary>
	/// <param name="gameType">游戏id</param>
	public static void GotoSmallGameScene( int gameType ) {
		// Only sends the entry request; the parameterless overload below is what switches the
		// scene.
		POST.MsgOut( NetMessageType.SmallGameInto, gameType );
	}
	
	/// <summary>
	/// 转跳小游戏场景
	/// </summary>
	public static void GotoSmallGameScene() {
		NowSceneInfo = GD.GetSceneInfo( SceneDetailType.PVENewbie );
		gotoScene( SystemSceneType.SmallGame, SceneDetailType.PVENewbie );
	}
	
	/// <summary>
	/// taskSign needs at least five entries; a user already marked newbie is always set to
	/// unfinished tutorial, and otherwise entry 3 == 1 with entry 4 == 0 marks a newbie.
	/// </summary>
	private static void checkNowUserTaskSign( int[] taskSign ) {
		if( IsNowUserNewbee ) {			//特判前台新手标记
			IsNowUserFinishTutorial = false;
		}
		else if( taskSign[3] == 1 && taskSign[4] == 0 ) {
			IsNowUserNewbee = true;
			IsNowUserFinishTutorial = false;
		}
		else {
			IsNowUserFinishTutorial = true;
		}
	}
	
	//排序当前邮件Dictionary
	private static void sortUserMail() {
		// Orders mails newest first by sendDate and replaces the field with a new Dictionary built
		// in that order.
		var sortedtempDic = from pair in NowUserMailList
			orderby pair.Value.sendDate descending
				select pair;
		NowUserMailList = sortedtempDic.ToDictionary( _pair => _pair.Key, _pair => _pair.Value );
	}
	
	/// <summary>
	/// Unlisted pool types give null.
	/// </summary>
	private static string getPoolName( SystemPoolType type ) {
		string res = null;
		switch( type ) {
		case SystemPoolType.FishPool:
			res = "FishPool";
			break;
		case SystemPoolType.BulletPool:
			res = "BulletPool";
			break;
		case SystemPoolType.ParticlePool:
			res = "ParticlePool";
			break;
		case SystemPoolType.AnimationPool:
			res = "AnimationPool";
			break;
		case SystemPoolType.UIPool:
			res = "UIPool";
			break;
		default:
			break;
		}
		return res;
	}
	
	/// <summary>
	/// 进入指定场景
	/// </summary>
	private static void gotoScene( SystemSceneType mainType, SceneDetailType type = SceneDetailType.PVENewbie ) {
		// Scene types are stored before the state changes to Transfer and then Init.
		WINDOW.ResetScanCodeCam();
		NowSceneType = mainType;
		NowDetailSceneType = type;
		SetState( SystemStatus.Transfer );
		SetState( SystemTransferStatus.Init );
	}
	
	private static void QuitGame() {
		Application.Quit();
	}
	
	/// <summary>
	/// 检查炮台当前锁定的鱼
	/// </summary>
	/// <returns>是否锁定到鱼</returns>
	/// <param name="registedIndex">炮台注册索引.</param>
	/// <param name="fish">当前锁定的鱼.</param>
	private static bool onBatteryCheckLockFish( int registedIndex, out FishControl fish ) {
		// Returns early only when neither the fish manager nor the battery list is registered.
		if( !FishManagerRegisted && !BatteryAllRegisted ) {
			fish = null;
			return false;
		}
		int targetIndex = getUserIndexFromBattery( registedIndex );
		string tUserId = ShipUserList[targetIndex].userId;
		bool isMainPlayer = IsUserMainUser( ShipUserList[targetIndex].userId );
		// For the main player a lock needs the lock-fish mode on; other players' locks come from
		// FM.
		if( isMainPlayer && !NowFireStatus.isLockFish ) {
			fish = null;
			return false;
		}
		else {
			fish = FM.GetUserLockFish( tUserId, isMainPlayer );
			return fish == null ? false : true;
		}
	}
	
	/// <summary>
	/// 根据炮台注册次序查找用户索引
	/// </summary>
	/// <param name="index">炮台脚本注册次序</param>
	/// <returns>用户索引</returns>
	private static int getUserIndexFromBattery( int index ) {
		// Maps a battery's registration order to its seat index.
		return BatteryIndexList[index];
	}
	
	/// <summary>
	/// 根据编码查找用户index
	/// </summary>
	/// <param name="userId">用户编号</param>
	/// <returns>用户索引,未找到为-1</returns>
	private static int getUserIndexFromUserId( string userId ) {
		// Scans every seat without stopping, so with duplicates the last match wins; -1 when none.
		int res = -1;
		for( int i = 0; i < ShipUserList.Length; ++i ) {
			if( ShipUserList[i] != null && ShipUserList[i].userId == userId ) {
				res = i;
			}
		}
		return  res;
	}
	
	/// <summary>
	/// 删除当前好友列表某好友
	/// </summary>
	/// <param name="friendId">查找好友Id</param>
	private static void removeOneFriend( string friendId ) {
		// Rebuilds the cache without every entry whose id matches; an unknown id leaves it
		// unchanged.
		List<FriendInfo> res = new List<FriendInfo>();
		if( UserFriendsListStorage.Length > 0 ) {
			foreach( FriendInfo tuple in UserFriendsListStorage ) {
				if( tuple.id != friendId ) {
					res.Add( tuple );
				}
			}
		}
		UserFriendsListStorage = res.ToArray();
	}
	
	/// <summary>
	/// 删除当前请求列表某请求
	/// </summary>
	/// <param name="requsetId">查找请求Id</param>
	private static void removeOneRequest( string requsetId ) {
		// Same rebuild as removeOneFriend, applied to the request cache.
		List<RequestInfo> res = new List<RequestInfo>();
		if( UserRequestListStorage.Length > 0 ) {
			foreach( RequestInfo tuple in UserRequestListStorage ) {
				if( tuple.id != requsetId ) {
					res.Add( tuple );
				}
			}
		}
		UserRequestListStorage = res.ToArray();
	}
	
	/// <summary>
	/// 初始化当前排行榜缓存
	/// </summary>
	private static void initTopDayLocalStorage() {
		TopDayStorage = new Dictionary<string, TopBoardLocalStorage>();
		
		// Adds one cache per TopBoardDayType value, keyed by its name, which getTopBoardByType
		// reads back.
		foreach( int item in Enum.GetValues( typeof( TopBoardDayType ) )) {
			TopBoardDayType key = (TopBoardDayType)item;
			TopDayStorage.Add( key.ToString(), new TopBoardLocalStorage( key, item ) );
		}
	}

	/// <summary>
	/// 通过指定值获得对应排行榜结构
	/// </summary>
	/// <param name="type">排行榜缓存枚举</param>
	private static TopBoardLocalStorage getTopBoardByType( TopBoardDayType type ) {
		// The dictionary indexer throws if the cache was not initialised by
		// initTopDayLocalStorage.
		return TopDayStorage[type.ToString()];
	}
	
	/// <summary>
	/// 初始IP过滤池
	/// </summary>
	private static void initIPFilterPool() {
		List< IPAddressRange> addresPool = new List<IPAddressRange>();
		
		//build pool range
		string[] ipRangePool = IPAddressFilterPoolString.Split( ',' );
		// Entries are comma-separated ranges, each given to IPAddressRange.Parse in order.
		foreach( string range in ipRangePool ) {
			addresPool.Add( IPAddressRange.Parse( range ) );
		}
		
		IPAddressFilterPool = addresPool.ToArray();
	}
	
	private static string trimIpRangePoolString( string input ) {
		
		string[] ipRangePool = input.Split( ',' );
		string res = string.Empty;
		foreach( string range in ipRangePool ) {
			string[] oneRange = range.Split( '-' );
			string[] oneRangeFormatArray = new string[2];
			int index = 0;
			foreach( string ip in  oneRange ) {
				string[] list = ip.Split( '.' );
				string oneRangeFormat = string.Empty;
				int k = 0;
				foreach( string item in list ) {
					oneRangeFormat += int.Parse( item );
					// A dot follows each of the first three parts, so four-part addresses come out
					// with no trailing dot.
					if( k != 3 ) {
						oneRangeFormat += ".";
					}
					k++;
				}
				oneRangeFormatArray[index] = oneRangeFormat;
				index++;
			}
			res += oneRangeFormatArray[0] + "-" + oneRangeFormatArray[1] + ",";
		}
		
		return res;
	}
	
	/// <summary>
	/// 生成XML配置项目
	/// </summary>
	/// <returns>The xml document key.</returns>
	/// <param name="key">配置项枚举.</param>
	/// <param name="puppet">服务器类型.</param>
	private static string getXmlDocKey( XMLSettingKey key, PuppetIdentifier puppet = PuppetIdentifier.OriginalVersion ) {
		// Keys are "update/" plus a leaf name, e.g. Domain gives "update/domain"; "settings/..."
		// cases replace the base outright, and unlisted keys return "update/".
		string baseKey = "update/";
		string puppetKey = string.Empty;

		switch( puppet ) {
		case PuppetIdentifier.ArcadeVersion:
			puppetKey = "puppet/acade/";
			break;
		case PuppetIdentifier.ClassVersion:
			puppetKey = "puppet/class/";
			break;
		case PuppetIdentifier.ThousandVersion:
			puppetKey = "puppet/thousand/";
			break;
		// Other puppets without a case use their lowercased enum name as the folder.
		case PuppetIdentifier.OriginalVersion:		//origin version key need ignore add puppet string
			break;
		default:
			puppetKey = "puppet/" + puppet.ToString().ToLower() + "/";
			break;
		}

		switch( key ) {
		case XMLSettingKey.Domain:
			baseKey += "domain";
			break;
		case XMLSettingKey.WechatPublicService:
			baseKey += "wechatpublicservice";
			break;
		case XMLSettingKey.AllowSystemBroadcastInLobby:
			baseKey += "allowsystembroadcastinlobby";
			break;
		case XMLSettingKey.OpenMasterI:
			baseKey += "openmasterinew";
			break;
		case XMLSettingKey.OpenMasterII:
			baseKey += "openmasteriinew";
			break;
		case XMLSettingKey.MiniGame:
			baseKey += "minigame";
			break;
		case XMLSettingKey.MiniGameOnVerify:
			baseKey += "minigameonverify";
			break;
		case XMLSettingKey.GuestLogin:
			baseKey += "guestlogin";
			break;
		case XMLSettingKey.WeixinLogin:
			baseKey += "weixinlogin";
			break;
		case XMLSettingKey.QQLogin:
			baseKey += "qqlogin";
			break;
		case XMLSettingKey.FastRegister:
			baseKey += "fastregister";
			break;
		case XMLSettingKey.NormalRegister:
			baseKey += "normalregister";
			break;
		case XMLSettingKey.ShowTopboard:
			baseKey += "topboard";
			break;
		case XMLSettingKey.ShowSystemBroadcast:
			baseKey += "systembroadcast";
			break;
		case XMLSettingKey.ShowWorldSpeaker:
			baseKey += "worldspeaker";
			break;
		case XMLSettingKey.ShowOpenPackage:
			baseKey += "openpackage";
			break;
		case XMLSettingKey.ItemExchange:
			baseKey += "itemexchange";
			break;
		case XMLSettingKey.ShowBank:
			baseKey += "pcbank";
			break;
		case XMLSettingKey.DailyDial:
			baseKey += "dailydialA";
			break;
		case XMLSettingKey.ScanCode:
			baseKey += "scancode";
			break;
		case XMLSettingKey.IosWeixinPay:
			baseKey += "iosweixinpay";
			break;
		case XMLSettingKey.IosAliPay:
			baseKey += "iosalipay";
			break;
		case XMLSettingKey.IosShowAppleStore:		//iosshowapplestore in Puppet
			// Only these three keys use the puppet folder, e.g. IosVersion with ArcadeVersion
			// gives "update/puppet/acade/iosversion".
			baseKey += puppetKey;
			baseKey += "iosshowapplestore";
			break;
		case XMLSettingKey.AppleCodeVersion:	//applecodeversion in Puppet
			baseKey += puppetKey;
			baseKey += "applecodeversion";
			break;
		case XMLSettingKey.IosVersion:		//iosversion in Puppet
			baseKey += puppetKey;
			baseKey += "iosversion";
			break;
		case XMLSettingKey.BankCoolDownDuration:
			baseKey += "bankcooldownduration";
			break;
		case XMLSettingKey.PublicLoginServerAddress:
			baseKey += "publicloginserver";
			break;
		case XMLSettingKey.GuestCharge:
			baseKey += "iosguestcharge";
			break;
		case XMLSettingKey.PVETripleBattery:
			baseKey += "pvetriplebattery";
			break;
		case XMLSettingKey.PVPTripleBattery:
			baseKey += "pvptriplebattery";
			break;
		case XMLSettingKey.PKTripleBattery:
			baseKey += "pktriplebattery";
			break;
		case XMLSettingKey.PVPGrandTripleBattery:
			baseKey += "pvpgrandtriplebattery";
			break;
		case XMLSettingKey.ApplyRobotSystem:
			baseKey += "applyrobotsystem";
			break;
		case XMLSettingKey.RobotSystemSetting:
			baseKey += "robotsystemsetting";
			// On the Sollaren branch this key moves under "settings/" instead of "update/".
			if( IsNowBranch( BranchIdentifier.Sollaren ) ) {
				baseKey = "settings/robotsystemsetting";
			}
			break;
		case XMLSettingKey.MaxRobotCount:
			baseKey += "maxrobotcount";
			break;
		case XMLSettingKey.AndroidVersion:
			baseKey += "version";
			break;
		case XMLSettingKey.AndroidSDKVersion:
			baseKey += "sdkversion";
			break;
		case XMLSettingKey.MarketExchange:
			baseKey += "marketexchange";
			break;
		case XMLSettingKey.IosMarketExchange:
			baseKey += "iosmarketexchange";
			break;
		case XMLSettingKey.AndroidMarketExchange:
			baseKey += "androidmarketexchange";
			break;
		case XMLSettingKey.IosBindPhone:
			baseKey += "iosbindphone";
			break;
		case XMLSettingKey.IosBindWechat:
			baseKey += "iosbindwechat";
			break;
		case XMLSettingKey.PublicLoginServerBackupAddress:
			baseKey += "publicloginserverbackup/loginserver";
			break;
		case XMLSettingKey.WechatUseHeepay:
			baseKey += "weixinuseheepay";
			break;
		case XMLSettingKey.PromoEvents:
			baseKey += "pcpromoevents";
			break;
		case XMLSettingKey.EventBox:
			baseKey += "eventbox";
			break;
		case XMLSettingKey.PublicGameServerAddress:
			baseKey += "publicgameserver/gameserver";
			break;
		case XMLSettingKey.FrozenGunValue:
			baseKey += "frozengunvalue";
			break;
		case XMLSettingKey.DailyDialInterface:
			baseKey += "dailydialinterface";
			break;
		case XMLSettingKey.ActiveLoginNotice:
			baseKey += "activeloginnotice";
			break;
		case XMLSettingKey.SettingPvpGrandPrizeMinGunValue:
			baseKey = "settings/pvpgrandprizemingunvalue";
			break;
		case XMLSettingKey.SettingPreDiamondCostCoin:
			baseKey = "settings/prediamondcostcoin";
			break;
		case XMLSettingKey.SettingPvpInfoes:
			baseKey = "settings/pvpinfoes";
			break;
		case XMLSettingKey.SettingIosGoodsIdList:
			baseKey = "settings/iosgoodsidlist";
			break;
		case XMLSettingKey.SettingLotteryInfoes:
			baseKey = "settings/lotteryinfoes";
			break;
		case XMLSettingKey.SettingBatteryUpgradeInfoes:
			baseKey = "settings/batteryupgradeinfo";
			break;
		case XMLSettingKey.SettingBatteryUpgradeInfoesPC:
			baseKey = "settings/batteryupgradeinfopc";
			break;
		case XMLSettingKey.UserLevelInfoes:
			baseKey = "settings/userlevelinfo";
			break;
		case XMLSettingKey.VipInfoes:
			baseKey = "settings/vipinfo";
			break;
		case XMLSettingKey.BossComingList:
			baseKey = "settings/bosscominglist";
			break;
		case XMLSettingKey.NewBossComingList:
			baseKey = "settings/newbosscominglist";
			break;
		case XMLSettingKey.NewbeeGift:
			baseKey = "settings/newbeegift";
			break;
		case XMLSettingKey.ItemInfoList:
			baseKey = "settings/iteminfoes";
			break;
		case XMLSettingKey.WeaponViewInfoList:
			baseKey = "settings/weaponview";
			break;
		case XMLSettingKey.PKSkillInfoList:
			baseKey = "settings/pkskillinfoes";
			break;
		}

		return baseKey;
	}
	
	/// <summary>
	/// 用户网络层错误响应(超时逆转态调用)
	/// </summary>
	/// <param name="type">超时工况类型</param>
	public static void UserOnErrorRespones( SystemTimeOutIssue type ) {
		// The loading overlay ends first; unlisted timeout types fall back to the pay timeout
		// text.
		ErrorDefine define = ErrorDefine.SYSTEM;
		WINDOW.LoadingEnd();
		switch( type ) {
		case SystemTimeOutIssue.WechatAuth:
			define = ErrorDefine.WECHAT_AUTH_TIMEOUT;
			break;
		case SystemTimeOutIssue.PayMoneyWechat:
			define = ErrorDefine.PAY_MONEY_TIMEOUT;
			break;
		case SystemTimeOutIssue.PayMoneyAli:
			define = ErrorDefine.PAY_MONEY_TIMEOUT;
			break;
		case SystemTimeOutIssue.QQAuth:
			define = ErrorDefine.QQ_AUTH_TIMEOUT;
			break;
		case SystemTimeOutIssue.PayMoneyIos:
			define = ErrorDefine.PAY_MONEY_TIMEOUT;
			break;
		case SystemTimeOutIssue.PayMoneyWechatHeePay:
			define = ErrorDefine.PAY_MONEY_TIMEOUT;
			break;
		case SystemTimeOutIssue.UnionGoodsGetGoods:
			define = ErrorDefine.UNION_GOODS_GET_GOODS_TIMEOUT;
			// The union-goods timeout also closes the shop.
			WINDOW.CloseShop();
			break;
		default:
			define = ErrorDefine.PAY_MONEY_TIMEOUT;
			break;
		}
		ALERT.CreatWarningBox( DD.GetErrorText( define ), null, DD.GetText( "T_NormalAlert" ), "确定" );
	}
	
	/// <summary>
	/// 用户网络层错误响应(外部错误脚本响应)
	/// </summary>
	/// <param name="type">http枚举类型</param>
	/// <param name="desc">外部描述</param>
	public static void UserOnErrorRespones( ConnectionHTTPType type, string desc ) {
		ALERT.CreatWarningBox( desc, null, DD.GetText( "T_NormalAlert" ), "确定" );
		// After showing the text, a SUCCESS code for LoginServerRegister with false is passed to
		// the three-argument overload, then the login screen or shop matching the request is
		// reset.
		UserOnErrorRespones( NetMessageType.LoginServerRegister, ErrorDefine.SUCCESS, false );
		switch( type ) {
		case ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode:
			UILOGIN.SendPhoneCodeForFastResult();
			break;
		case ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode:
			UILOGIN.SendPhoneCodeForNormalResult();
			break;
		case ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode:
			UILOGIN.SendPhoneCodeForSMSResult();
			break;
		case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
			// A failed union-goods order clears the pending timeout and closes the shop.
			SystemConnectionStatus.triggerClearTimeOut();
			WINDOW.CloseShop();
			break;
		}
	}
	
	/// <summary>
	/// 用户网络层错误响应(外部错误脚本响应)
	/// </summary>
	/// <param name="type">NetMessageType枚举类型</param>
	/// <param name="desc">外部描述</param>
	public static void UserOnErrorRespones( NetMessageType type, string desc ) {
		ALERT.CreatWarningBox( desc, null, DD.GetText( "T_NormalAlert" ), "确定" );
		// Shows the external text, then passes the same message type with SUCCESS and false to the
		// three-argument overload.
		UserOnErrorRespones( type, ErrorDefine.SUCCESS, false );
	}
	
}

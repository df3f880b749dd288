using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Zalretec;

/// <summary>
/// 消息传递者 : 游戏服务器的 TCP 连接, 收发消息并把每个回应分发到处理者
/// 一条消息 = 4字节大端长度 + 内容; 内容是 Zalretec.Base.BuildHashTable 读的 Hashtable (键值交替, 每项4字节大端长度 + UTF-8)
/// 读取在后台线程, 处理在 Update (主线程)
/// </summary>
public class PostOffice : MonoBehaviour {

	// 这么久收不到任何消息就算超时断线 (服务器需回应 ping)
	const int ReadTimeOut = 30000;

	TcpClient client;
	NetworkStream stream;
	volatile bool isConnected;
	volatile bool isClosedOnTimeOut;
	readonly object locker = new object ();
	readonly Queue<byte[]> inbox = new Queue<byte[]> ();

	Dictionary<string, List<PostOfficeClient>> clients = new Dictionary<string, List<PostOfficeClient>> ();
	// 发出过的消息 id -> 类型, 用于回应的错误处理
	Dictionary<string, NetMessageType> sentTypes = new Dictionary<string, NetMessageType> ();
	// 正在分发的消息
	Hashtable inMsg;

	static readonly SkillType[] skillTypes = new SkillType[] { SkillType.Lock, SkillType.Auto, SkillType.Rage, SkillType.Diamond };

	#region 连接
	public void StartNet (ServerInfo server)
	{
		StopNet ();
		TcpClient tcp = new TcpClient ();
		tcp.ReceiveTimeout = ReadTimeOut;
		client = tcp;
		isClosedOnTimeOut = false;
		Thread reader = new Thread (() => readLoop (tcp, server.serverHost, server.port));
		reader.IsBackground = true;
		reader.Start ();
	}

	public void StopNet ()
	{
		lock (locker) {
			if (client != null) {
				client.Close ();
			}
			client = null;
			stream = null;
			isConnected = false;
			inbox.Clear ();
		}
	}

	public bool GetNetStatus ()
	{
		return isConnected;
	}

	public bool IsSocketClosedOnTimeOut ()
	{
		return isClosedOnTimeOut;
	}

	void OnDestroy ()
	{
		StopNet ();
	}

	// 后台线程 : 连接, 然后一条一条读消息放进 inbox
	void readLoop (TcpClient tcp, string host, int port)
	{
		try {
			tcp.Connect (host, port);
			NetworkStream ns = tcp.GetStream ();
			lock (locker) {
				if (tcp != client) return;
				stream = ns;
				isConnected = true;
			}
			byte[] head = new byte[4];
			while (true) {
				readFull (ns, head);
				byte[] body = new byte[Base.GetInt (head)];
				readFull (ns, body);
				lock (locker) {
					if (tcp != client) return;
					inbox.Enqueue (body);
				}
			}
		} catch (Exception e) {
			lock (locker) {
				if (tcp != client) return;
				SocketException se = (e.InnerException as SocketException) ?? (e as SocketException);
				isClosedOnTimeOut = se != null && se.SocketErrorCode == SocketError.TimedOut;
				isConnected = false;
				stream = null;
				tcp.Close ();
			}
			Debug.Log ("[PostOffice] Socket Closed : " + e.Message);
		}
	}

	static void readFull (NetworkStream ns, byte[] buffer)
	{
		int offset = 0;
		while (offset < buffer.Length) {
			int count = ns.Read (buffer, offset, buffer.Length - offset);
			if (count <= 0) throw new EndOfStreamException ();
			offset += count;
		}
	}
	#endregion

	#region 发送
	public void MsgOut (NetMessageType type, params object[] list)
	{
		Hashtable msg = PostOfficeWorker.getMessageHashtable (type, list);
		string typeId = msg ["type"] as string;
		NetworkStream ns = stream;
		if (typeId == null || ns == null) {
			Debug.Log ("[PostOffice] Msgout Drop : " + type);
			return;
		}
		sentTypes [typeId] = type;

		MemoryStream body = new MemoryStream ();
		foreach (DictionaryEntry item in msg) {
			writeItem (body, item.Key.ToString ());
			writeItem (body, item.Value as string);
		}
		byte[] frame = new byte[4 + body.Length];
		Base.ToByte ((int)body.Length).CopyTo (frame, 0);
		body.ToArray ().CopyTo (frame, 4);
		try {
			ns.Write (frame, 0, frame.Length);
		} catch (Exception e) {
			Debug.Log ("[PostOffice] Msgout Fail : " + e.Message);
			isConnected = false;
		}
	}

	static void writeItem (MemoryStream ms, string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes (text ?? string.Empty);
		ms.Write (Base.ToByte (bytes.Length), 0, 4);
		ms.Write (bytes, 0, bytes.Length);
	}
	#endregion

	#region 接收
	public void RegistPostOfficeClient (string typeId, PostOfficeClient postClient)
	{
		if (!clients.ContainsKey (typeId)) {
			clients.Add (typeId, new List<PostOfficeClient> ());
		}
		if (!clients [typeId].Contains (postClient)) {
			clients [typeId].Add (postClient);
		}
	}

	void Update ()
	{
		while (true) {
			byte[] body;
			lock (locker) {
				if (inbox.Count == 0) break;
				body = inbox.Dequeue ();
			}
			Hashtable msg;
			if (!Base.BuildHashTable (body, out msg)) continue;
			if (GameCenter.RUNDEBUG != null) {
				GameCenter.RUNDEBUG.messageIntoPostOffice ();
			}
			string typeId = msg ["type"] as string;
			if (typeId == null) continue;

			// 有注册的客户端就交给客户端, 否则交给 GameCenter
			List<PostOfficeClient> list;
			if (clients.TryGetValue (typeId, out list)) {
				list.RemoveAll (c => c == null);
				foreach (PostOfficeClient c in list.ToArray ()) {
					c.onMessage (typeId, msg);
				}
			}
			if (list == null || list.Count == 0) {
				inMsg = msg;
				dispatch (typeId);
			}
		}
	}

	/// <summary>
	/// 分发回应 (以及服务器推送), 按消息 id.
	/// 所有值都是字符串; 数组和对象是 JSON 文本. status : 0 成功 (没有也算 0), 其他为错误码 (ErrorDefine), desc : 要显示的文字.
	/// 回应出错时交给 GameCenter.UserOnErrorRespones (有 desc 显示 desc, 否则显示错误码), 成功后也调用它 (有 desc 时提示 desc).
	/// </summary>
	void dispatch (string typeId)
	{
		NetMessageType type;
		bool isReply = sentTypes.TryGetValue (typeId, out type);
		int status = number ("status");
		string desc = text ("desc");
		string userId = text ("user_id");

		if (status != 0) {
			switch (typeId) {
			case "check_token":		// 令牌登录失败 : status, desc
				GameCenter.SystemConnectionStatus.triggerTokenTimeout ((ErrorDefine)status, desc ?? GameCenter.DD.GetErrorText ((ErrorDefine)status));
				GameCenterLoginWorker.OnUserInfoFail ();
				break;
			case "into_ship":		// 进房失败 : status, desc
				GameCenter.IntoShipErrorDesc = desc ?? GameCenter.DD.GetErrorText ((ErrorDefine)status);
				break;
			case "evrotix_buy":		// 订单未到账 : order, ios_order
			case "sollaren_buy":	// order_id
				GameCenter.onCheckOrderFail (text ("order") ?? text ("order_id"), text ("ios_order"));
				break;
			default:
				if (!isReply) break;
				if (desc != null) {
					GameCenter.UserOnErrorRespones (type, desc);
				} else {
					GameCenter.UserOnErrorRespones (type, (ErrorDefine)status, true);
				}
				break;
			}
			return;
		}

		switch (typeId) {
		#region 登录与用户资料
		case "check_token":		// 用户资料, UserData(Hashtable) 的字段 : user_id, puid, gameid, name, bullet, diamond, maxGunValue, vip, sum_recharge, level, exp, avatar_index, battery_index, armory, new_task, skin_list ...
			GameCenter.NowUser = GameCenter.CreatUser (inMsg);
			GameCenter.userLogined = true;
			MsgOut (NetMessageType.ItemList);
			break;
		case "user_item_list":	// items, items_119, items_120 : [{propId, count}]; 物品变化后 (鱼雷, 抽奖, 礼包) 也作推送
			GameCenter.NowUser.SetItemList (json<ServerUserItemList> ("item_user", "items"), json<ServerUserItemList> ("item_user", "items_119"), json<ServerUserItemList> ("item_user", "items_120"));
			GameCenter.userItemInited = true;
			if (GameCenter.WINDOW != null) {
				GameCenter.WINDOW.OnRefresh (WindowType.BagWindow);
			}
			if (GameCenter.SKILL != null) {
				GameCenter.SKILL.OnSkillUpdate ();
			}
			break;
		case "name_ico_update":	// name, avatar_index
			GameCenter.UserOnUpdateUserInfo (text ("name"), number ("avatar_index"));
			break;
		case "user_update":		// 推送 : user_id, 以及 bullet / diamond / coupons / voucher 中变化的
			if (inMsg.ContainsKey ("bullet")) GameCenter.UserOnCoinChange (userId, number ("bullet"));
			if (inMsg.ContainsKey ("diamond")) GameCenter.UserOnDiamondChange (userId, number ("diamond"));
			if (inMsg.ContainsKey ("coupons")) GameCenter.UserOnCouponsChange (userId, number ("coupons"));
			if (inMsg.ContainsKey ("voucher")) GameCenter.UserOnVoucherChange (userId, number ("voucher"));
			break;
		case "vip_change":		// 推送 : sum_recharge, vip, vip_day_prize, vip_up_prize, friend_number
			GameCenter.UserOnVipChange (number ("sum_recharge"), number ("vip"), number ("vip_day_prize"), number ("vip_up_prize"), number ("friend_number", 10));
			break;
		case "level_up":		// 推送 : user_id, level, exp, items : [{id, count}]
			GameCenter.UserOnLevelUp (number ("level"), long.Parse (text ("exp", "0")), userId, array<IdWithCount> ("items"));
			break;
		case "level_progress":	// 推送 : user_id, exp (增量)
			GameCenter.UserOnLevelProgress (number ("exp"), userId);
			break;
		case "skill_info":		// 推送 : infos : [{itemId, ts, diamond, server, asSwitch, renew}]
			GameCenter.SetSkillInfoFromServer (json<ServerSkillInfoList> ("infos", "infos"));
			break;
		case "system_config":	// pk_open, grand_open : 1 / 0
			GameCenter.SetPVPGameOpeningStatus (PVPGameType.PK, text ("pk_open") == "1");
			GameCenter.SetPVPGameOpeningStatus (PVPGameType.PVPGrand, text ("grand_open") == "1");
			break;
		#endregion

		#region 房间
		case "check_into_ship":	// room_type
			GameCenter.GotoGameSceneCheckDone ((SceneDetailType)number ("room_type"));
			break;
		case "into_ship":		// seat (本人座位 0-3), users : [其他玩家资料 (check_token 的字段, 字符串值) + seat], skill_layout : "Lock|0,Auto|0,Rage|0,Torpedo|0,Triple|0,Mutiple|-1,Diamond|0" (-1 隐藏, 0 可用, >0 冷却秒), rage_on, diamond_on : 1 / 0, torpedo_hit_count : "a,b,..." (各级鱼雷最多打中几条鱼, TorpedoType 顺序)
			GameCenter.NowSceneInfo = GameCenter.GD.GetSceneInfo (GameCenter.NowDetailSceneType);
			GameCenter.SceneOnFormaiton = GameCenter.SceneStartWithFormaiton = number ("tide_time") > 0;	// tide_time : 进房时鱼潮还剩的毫秒, 0 为没有鱼潮
			GameCenter.FormationETA = DateTime.Now.AddMilliseconds (number ("tide_time"));
			GameCenter.ShipNowUserIndex = number ("seat");
			GameCenter.ShipUserJoin (GameCenter.ShipNowUserIndex, GameCenter.NowUser);
			foreach (Hashtable user in (ArrayList)MiniJSON.jsonDecode (text ("users", "[]"))) {
				GameCenter.ShipUserJoin (int.Parse ((string)user ["seat"]), GameCenter.CreatUser (user, false));
			}
			GameCenter.NowSceneSkillLayout = new Dictionary<SkillType, int> ();
			foreach (KeyValuePair<string, int> skill in Base.GetListFromString (text ("skill_layout"), ',', '|')) {
				GameCenter.NowSceneSkillLayout.Add ((SkillType)Enum.Parse (typeof (SkillType), skill.Key), skill.Value);
			}
			GameCenter.NowSceneBatteryEffectInfo = new BatteryForceEffectInfo ();
			GameCenter.NowSceneBatteryEffectInfo.isRageOn = text ("rage_on") == "1";
			GameCenter.NowSceneBatteryEffectInfo.isDiamondOn = text ("diamond_on") == "1";
			GameCenter.TorpedoHitCount = new Dictionary<TorpedoType, int> ();
			string[] torpedoHits = list ("torpedo_hit_count");
			for (int i = 0; i < torpedoHits.Length; i++) {
				GameCenter.TorpedoHitCount [(TorpedoType)i] = int.Parse (torpedoHits [i]);
			}
			GameCenter.intoShipReady = true;
			break;
		case "user_join":		// 推送 : seat + 玩家资料 (check_token 的字段)
			GameCenter.ShipUserJoin (number ("seat"), GameCenter.CreatUser (inMsg, false));
			break;
		case "user_left":		// 推送 : user_id
			GameCenter.OnUserPKLeft (userId);
			GameCenter.ShipUserLeft (userId);
			break;
		case "fish_create":		// 推送 : fish_type, path_id, fish_ids : "a,b", fish_signs : "x,y"
			if (GameCenter.gameSceneReady) {
				GameCenter.FM.CreatFish (text ("fish_type"), text ("path_id"), list ("fish_ids"), list ("fish_signs"));
			} else {
				Hashtable fish = new Hashtable ();
				fish ["fishId"] = text ("fish_type");
				fish ["pathId"] = text ("path_id");
				fish ["idList"] = list ("fish_ids");
				fish ["signList"] = list ("fish_signs");
				if (GameCenter.SceneFishStore == null) GameCenter.SceneFishStore = new List<Hashtable> ();
				GameCenter.SceneFishStore.Add (fish);
			}
			break;
		case "shoot":			// 其他玩家开炮 : user_id, bullet_type (炮值), direction : "x,y", bullet_id
			GameCenter.UserOnFire (userId, screenPos (text ("direction")), number ("bullet_type"), text ("bullet_id"));
			break;
		case "shoot_torpedo":	// 其他玩家鱼雷 : user_id, torpedo_type (TORPEDO_1..6), direction, torpedo_sign
			GameCenter.UserOnFireTorpedo (userId, screenPos (text ("direction")), GameCenter.GD.GetItemTorpedoType (text ("torpedo_type")), text ("torpedo_sign"));
			break;
		case "lock_fish":		// 其他玩家锁定 : user_id, fish_id ("NULL" 取消)
			GameCenter.UserOnLockFish (userId, text ("fish_id"));
			break;
		case "hit":				// 鱼死 : user_id, fish_id, coin, diamond, items : [{id, count}], 奖金鱼时另有抽奖计数
			GameCenter.UserOnFishDead (userId, text ("fish_id"), number ("coin"), number ("diamond"), array<IdWithCount> ("items"));
			lotteryData (userId);
			break;
		case "hit_torpedo":		// user_id, fish_ids : "a,b", coin, ext_coin, 打死奖金鱼时另有抽奖计数
			GameCenter.UserOnTorpedoFishDead (userId, list ("fish_ids"), number ("coin"), number ("ext_coin"));
			lotteryData (userId);
			break;
		case "battery_upgrade":	// gun_value
			GameCenter.UserOnBatteryUpgrade (number ("gun_value"));
			break;
		case "battery_buy":		// battery_type
			GameCenter.UserOnBuyBattery (number ("battery_type"));
			break;
		case "battery_exchange":	// user_id, battery_type
			if (GameCenter.IsUserMainUser (userId)) {
				GameCenter.UserOnChangeBattery (number ("battery_type"));
			} else {
				GameCenter.UserOnChangeBattery (userId, number ("battery_type"));
			}
			break;
		case "skill_use":
		case "skill_cancel":	// user_id, skill_type (1 Lock, 2 Auto, 3 Rage, 4 Diamond)
			SkillType skillType = skillTypes [number ("skill_type") - 1];
			bool isStart = typeId == "skill_use";
			if (GameCenter.IsUserMainUser (userId)) {
				GameCenter.UserOnUseSkill (skillType, isStart);
			} else if (skillType == SkillType.Rage) {
				GameCenter.UserOnRage (userId, isStart);
			} else if (skillType == SkillType.Diamond) {
				GameCenter.UserOnDiamond (userId, isStart);
			}
			break;
		case "lottery":			// coin, diamond, item ("NULL" 为无), 抽奖计数 (清零)
			GameCenter.UserOnOpenedLottery (number ("coin"), number ("diamond"), text ("item", "NULL"));
			lotteryData (GameCenter.NowUser.userId);
			break;
		case "chat":			// 推送 : user_id, content
			GameCenter.UserOnChat (userId, text ("content"));
			break;
		case "online_prize":	// 推送 : prize_status (OnlinePrizeStatus 0-3), id, coin, time (毫秒)
			if ((OnlinePrizeStatus)number ("prize_status") == OnlinePrizeStatus.Ready) {
				GameCenter.UserOnOnlinePrizeReady (text ("id"));
			} else {
				GameCenter.UserOnOnlinePrizeStart ((OnlinePrizeStatus)number ("prize_status"), number ("coin"), number ("time"));
			}
			break;
		case "online_prize_get":
			GameCenter.UserOnOnlinePrizeGet ();
			break;
		case "bribery_status":	// 推送 : prize_status, now_bullet, max_bullet, time (毫秒)
			GameCenter.UserOnBriberyPrizeStatus ((OnlinePrizeStatus)number ("prize_status"), number ("now_bullet"), number ("max_bullet"), number ("time"));
			break;
		case "bribery_receive":
			GameCenter.UserOnBriberyPrizeGet ();
			break;
		case "help_coin":		// 推送, 可领救济金 : value, count, token
			GameCenter.NowUserHelpCoinValue = number ("value");
			GameCenter.NowUserHelpCoinCount = number ("count");
			GameCenter.NowUserHelpCoinToken = text ("token");
			GameCenter.IsUserCanGetHelpCoin = true;
			break;
		case "receive_help_coin":	// coin
			GameCenter.UIGAME.GetHelpCoinResult (number ("coin"));
			break;
		#endregion

		#region 鱼潮
		case "fish_tide_come":	// 推送, 鱼潮要来了
			if (GameCenter.gameSceneReady) GameCenter.UIGAME.FishTideCome ();
			break;
		case "fish_tide_start":	// 推送 : formation_id (场景里的鱼阵), fish_ids : "a,b" (按鱼阵生成鱼的顺序), time (持续毫秒)
			GameCenter.SceneOnFormaiton = true;
			GameCenter.FormationETA = DateTime.Now.AddMilliseconds (number ("time"));
			if (GameCenter.gameSceneReady) {
				GameCenter.UIGAME.InFishTide ();
				GameCenter.FFM.StartFormation (text ("formation_id"), list ("fish_ids"));
				GameCenter.UserOnSetSkillStatus (false);
			} else {
				GameCenter.SceneStartWithFormaiton = true;	// 进房途中鱼潮开始, 同 into_ship 的 tide_time
			}
			break;
		case "fish_tide_end":	// 推送
			GameCenter.SceneOnFormaiton = GameCenter.SceneStartWithFormaiton = false;
			if (GameCenter.gameSceneReady) {
				GameCenter.UIGAME.OutFishTide ();
				GameCenter.FFM.EndFormation ();
				GameCenter.UserOnSetSkillStatus (false);
			}
			break;
		#endregion

		#region 广播
		case "laba":
			GameCenter.UserOnWorldSpeaker ();
			break;
		case "world_speaker":	// 推送 : name, content
			GameCenter.SystemOnWorldSpeaker (text ("name"), text ("content"));
			break;
		case "broadcast":		// 推送 : name, content
			GameCenter.SystemOnBroadcast (text ("name"), text ("content"));
			break;
		case "barrage":			// 推送 : name, barrage_type, item_id, item_num, content
			GameCenter.SystemOnScreenBarrage (text ("name"), number ("barrage_type"), text ("item_id"), number ("item_num"), text ("content"));
			break;
		#endregion

		#region 好友 排行 邮件 物品
		case "top_day":			// top_type (TopBoardDayType), list : [{sort, nickName, vip, value, avatar_index}], self : {同上}
			GameCenter.UserOnGetTopDayList ((TopBoardDayType)number ("top_type"),
				Array.ConvertAll (array<ServerTopBoardInfo> ("list"), info => new TopBoardInfo (info)),
				new TopBoardInfo (JsonUtility.FromJson<ServerTopBoardInfo> (text ("self", "{}"))));
			break;
		case "friend_list":		// list : [{id, friendPuid, friendUserName, friendVip, friendAvatar, friendCoin, friendCharm}], gift_list : 可赠送的魅力礼物 [{id, desc, worth, limitNum}]
			if (inMsg.ContainsKey ("gift_list")) {
				GameCenter.NowCharmGiftList = array<CharmGiftInfo> ("gift_list");
			}
			GameCenter.UserOnGetFriendsList (Array.ConvertAll (array<ServerFriendInfo> ("list"), info => new FriendInfo (info)));
			break;
		case "friend_req_list":	// list : [{id, fromPuid, fromUserName, fromVip, fromAvatar}]
			GameCenter.UserOnGetRequestList (Array.ConvertAll (array<ServerRequestInfo> ("list"), info => new RequestInfo (info)));
			break;
		case "friend_add":
			GameCenter.UserOnAddFriend ();
			break;
		case "friend_remove":	// friend_id
			GameCenter.UserOnRemoveFriend (text ("friend_id"));
			break;
		case "friend_req_deal":	// req_id, flag : 1 / 0
			GameCenter.UserOnDealRequest (text ("req_id"), text ("flag") == "1");
			break;
		case "user_give_list":	// list : [{itemId, itemCount, userName, puid, isGiveOut, dateString}]
			GameCenter.UserOnGetGiveRecorder (Array.ConvertAll (array<GiveRecorderInfo> ("list"), g => new GiveRecorderInfo (g.itemId, g.userName, g.puid, g.isGiveOut, g.dateString, g.itemCount)));
			break;
		case "mail_list":		// list : [{id, emailTitle, emailContent, betweenTime, sendName, sendUserId, sendPuid, recName, recUserId, isRead, isGet, items, coin, diamond, mailType}], page_num, page_count
			foreach (ServerMailInfo mail in array<ServerMailInfo> ("list")) {
				GameCenter.StoreUserMail (new MailInfo (mail));
			}
			GameCenter.NowMailPage = number ("page_num", 1);
			GameCenter.AllMailPage = number ("page_count", 1);
			GameCenter.IsOnQueryAllMail = GameCenter.IsOnQueryAllMail && GameCenter.NowMailPage < GameCenter.AllMailPage;
			if (GameCenter.IsOnQueryAllMail) {
				MsgOut (NetMessageType.MailList, GameCenter.NowMailPage + 1, 4);
			}
			break;
		case "mail_read":		// mail_id
			GameCenter.UserOnReadMail (text ("mail_id"));
			break;
		case "mail_get":		// mail_id
			GameCenter.UserOnGetMailItem (text ("mail_id"));
			break;
		case "mail_remove":		// mail_id
			GameCenter.UserOnDeleteMail (text ("mail_id"));
			break;
		case "mail_send":
			GameCenter.UserOnSendMail ();
			break;
		case "item_sale":		// item_id, item_num
			GameCenter.UserOnSaleItem (text ("item_id"), number ("item_num", 1));
			break;
		case "item_give":		// item_id, item_num
			GameCenter.UserOnGiveItem (text ("item_id"), number ("item_num", 1));
			break;
		case "item_device":		// item_id, device_flag : 1 装备 / 0 卸下
			GameCenter.NowUser.equipTorpedo = text ("device_flag") == "1" ? text ("item_id") : null;
			GameCenter.WINDOW.OnRefresh (WindowType.BagWindow);
			break;
		case "open_gift":
			GameCenter.UserOnOpenPackage ();
			break;
		case "sec_pwd_modify":
			GameCenter.NowUser.secondPwdState = true;
			break;
		case "cl_rec_day_vip":
		case "cl_rec_vip_up":	// items : [{id, count}]
			GameCenter.WINDOW.GetVipItemResult (array<IdWithCount> ("items"));
			break;
		#endregion

		#region 大厅活动
		case "get_login_dial_status":	// dial_status (0 可转, -1 今日已转, -2 不开放), error_text, prize_list : [{id, itemId, count}]
			GameCenter.DailyDialStatus.status = number ("dial_status");
			GameCenter.DailyDialStatus.errorText = text ("error_text");
			GameCenter.DailyDialStatus.prizeList = array<DailyDialItemInfo> ("prize_list");
			GameCenter.IsDailyDialResponsed = true;
			break;
		case "login_dial_roll":	// dial_id
			GameCenter.UserOnDailyDialResult (text ("dial_id"));
			break;
		case "promo_events_init":	// events : [{eventId, startDate, endDate, mainTitle, subTitle, eventDesc, imgAddress, webUrl, actionButtonText, isHotEvent, imageSize, actionType, eventType, isReady, nowTarget, nowProgress, targetList, prizeList}] (字符串值)
			GameCenter.InitPromoEvents (text ("events", "[]"));
			break;
		case "promo_event_update":
		case "promo_event_draw":
		case "promo_event_action":	// events : [{eventId, isReady, nowTarget, nowProgress}]
			foreach (PromoEventStatusBrief brief in array<PromoEventStatusBrief> ("events")) {
				GameCenter.UpdatePromoEvent (brief);
			}
			break;
		case "chests_activity":	// is_open : 1 / 0, info : {id, title, custom_title, title_address, desc, boxList}
			GameCenter.InterfaceForEventBox.onMsgEventBoxStatus (text ("is_open") == "1", JsonUtility.FromJson<EventBoxStatus> (text ("info", "{}")));
			break;
		case "chests_open":		// items : [{id, count}], weapons : [{id, desc}]
			GameCenter.InterfaceForEventBox.onMsgEventBoxResult (array<IdWithCount> ("items"), array<IdWithDesc> ("weapons"));
			break;
		case "room_count":		// counts : "a,b,..."
			GameCenter.RoomCountList = Base.GetIntListFromString (text ("counts"), ',');
			break;
		case "room_count_new":	// list : [{type (SceneDetailType), count}]
			GameCenter.RoomCountListNew = array<SceneDetailTypeWithCount> ("list");
			break;
		case "jackpot_pool":	// item_id, count, progress (0-1), prize_pool
			GameCenter.jackPotItem = new IdWithCount (text ("item_id"), number ("count"));
			GameCenter.jackPotprogress = real ("progress");
			GameCenter.NowPKPrizePool = number ("prize_pool");
			break;
		case "samllGame_into":	// game_type
			GameCenter.NowSmallGameType = number ("game_type");
			GameCenter.GotoSmallGameScene ();
			break;
		case "safe_left":		// 离开保险柜后冷却 GS.BankCoolDownDuration 秒 (版本 XML 的 bankcooldownduration) 才能再进
			if (GameCenter.IsState (SystemStatus.Bank)) {
				GameCenter.BankCoolDownETA = DateTime.Now.AddSeconds (GameCenter.GS.BankCoolDownDuration);
				GameCenter.GotoLobbySceneSimple ();
			}
			break;
		case "is_bind_wx3D":	// bind_code : "0" 已绑定, 否则为发给公众号的绑定码
			UIWeChatAuthorControl wechat = FindObjectOfType<UIWeChatAuthorControl> ();
			if (wechat != null) {
				wechat.ResultForUserBindWeChat (text ("bind_code"));
			}
			break;
		#endregion

		#region 炮台皮肤
		case "shop_skin_list":	// list : [{skin_id, skin_info, skin_price : [{price_id, price_title, price_value}], version}]
			GameCenter.WeaponViewShopItemList = array<WeaponViewShopItem> ("list");
			GameCenter.IsGotWeaponViewShopItemList = true;
			GameCenter.UpdateWeaponViewMarket ();
			break;
		case "user_skin_list":	// list : [{skin_pojo_id, skin_id, price_id, is_active, is_equiped, is_permanent, expire_date}]
			GameCenter.NowUserOwnWeaponViewList = array<WeaponViewOwnItem> ("list");
			GameCenter.IsGotUserOwnWeaponViewList = true;
			GameCenter.UpdateWeaponViewMarket ();
			GameCenter.CheckNowUserWeaponView ();
			break;
		case "skin_buy":
		case "skin_change":		// list : [{status (OwnWeaponViewStatus), skin_info : {同 user_skin_list}}]; 房间里其他玩家换皮肤时 : user_id, skin_id
			if (userId != null && !GameCenter.IsUserMainUser (userId)) {
				GameCenter.UserOnChangeWeaponView (userId, text ("skin_id"));
			} else {
				GameCenter.UpdateUserOwnWeaponViewList (array<WeaponViewOwnItemWithStatus> ("list"));
			}
			break;
		#endregion

		#region 充值
		case "evrotix_buy":		// order : 订单已到账
		case "sollaren_buy":
		case "sollaren_ios_pay_money":	// order_id
			GameCenter.onCheckOrderSuccess (text ("order") ?? text ("order_id"));
			break;
		case "evrotix_order":
			GameCenter.WINDOW.LoadingEnd ();
			break;
		case "sollaren_goods_list":	// result : 同 HTTP get_goods_list 的 JSON
			GameCenterHttpWorker.DealHttpResponse (ConnectionHTTPType.SollaRenGetGoodsList, text ("result"));
			break;
		case "sollaren_get_order":	// result : 同 HTTP get_pay_order 的 JSON
			GameCenter.IsPostWaitingForGetOrderResult = false;
			GameCenterHttpWorker.DealHttpResponse (ConnectionHTTPType.SollaRenGetPayOrder, text ("result"));
			break;
		case "tencent_recharge":	// 推送
			GameCenter.UserOnTencentPayMoneyRecharge ();
			break;
		case "password_update":
			GameCenter.WINDOW.ResultForModifyLoginPass ();
			break;
		#endregion

		#region PVP 与 PK
		case "signup_pvp":
		case "signup_grand":	// count : 报名人数 (也作推送)
			GameCenter.WINDOW.UpdatePvpSignUpUserCount (number ("count"));
			break;
		case "pvp_ready":		// 推送, 开赛 : pvp_type (报名序号)
			GameCenter.NowPvpInfo = GameCenter.GD.GetPvpSignUpInfo (number ("pvp_type"));
			GameCenter.UserOnSignedUpPvpReady ();
			break;
		case "pvp_end":			// 推送
			GameCenter.UserOnFinishPvpScene ();
			break;
		case "pvp_grand_query":	// self_score, self_index, sign_up_fee, is_open, week_champ_name, week_champ_score, month, day, day_name_list : "a,b,c" ("NULL" 为空), day_score_list : "1,2,3"
			GameCenter.WINDOW.ResultForPVPGrandInfo (new PvpGrandQueryInfo (number ("self_score"), number ("self_index"), number ("sign_up_fee"), number ("is_open"),
				text ("week_champ_name", "NULL"), number ("week_champ_score"), number ("month"), number ("day"),
				list ("day_name_list"), Base.GetIntListFromString (text ("day_score_list"), ',')));
			break;
		case "pk_match_check_ticket":	// list : [{roomType, type, tickets : [{id, count}], status, pvpSignupInfoIndex, count, desc, roomMinDesc}], index
			PKTicketInfo[] tickets = array<PKTicketInfo> ("list");
			if (GameCenter.IsPKGameScene ()) {
				GameCenter.RestartPKTicketInfo = Array.Find (tickets, t => t.type == GameCenter.NowPKSceneInfo.type);
			} else {
				GameCenter.WINDOW.ResultForPKTicketInfo (tickets, number ("index", 11));
			}
			break;
		case "pk_match_apply":
			GameCenter.IsUserPKSignupDone = true;
			break;
		case "pk_match_done":	// 推送, 配对完成 (每一场都重新进入 Done)
			FindObjectOfType<GameControl> ().setState (SystemSignupPKStatus.Done);
			break;
		case "pk_match_ready":	// prepare_time, energy_level : "a,b,c"
			GameCenter.PKSceneEnergyLevel = Array.ConvertAll<string, float> (list ("energy_level"), float.Parse);
			GameCenter.OnPKSceneStart (number ("prepare_time"));
			break;
		case "pk_time":			// 推送 : end_time (剩余秒)
			GameCenter.PKEndTime = number ("end_time");
			break;
		case "pk_scene_state":	// 推送 : state
			GameCenter.OnPKSceneStateChange (number ("state"));
			break;
		case "pk_scene_end":	// 推送
			GameCenter.OnPKSceneEnd ();
			break;
		case "pk_hp":			// 推送 : user_id, hp
			GameCenter.OnUserPKHpUpdate (userId, number ("hp"));
			break;
		case "pk_energy":		// 推送 : user_id, energy
			GameCenter.OnUserPKEnergyUpdate (userId, real ("energy"));
			break;
		case "pk_dead":			// 推送 : user_id
			GameCenter.OnUserPKDead (userId);
			break;
		case "pk_hp_effect":	// 推送 : user_id, fish_id, hp, hp_type (0 Heal, 1 Hit, 2 HitAll)
			GameCenter.OnUserPKHpEffect (userId, text ("fish_id"), number ("hp"), (PKFishDeadHpType)number ("hp_type"));
			break;
		case "pk_skill_drop":	// 推送 : user_id, fish_id, skill_name
			GameCenter.UserOnGetPKSkillOnFishDead (userId, text ("fish_id"), text ("skill_name"));
			break;
		case "pk_skill_use":	// user_id, skill_name, victims : "a,b", cd
			GameCenter.UserOnPKCastSkill (userId, text ("skill_name"), list ("victims"), real ("cd"));
			break;
		case "pk_hp_issue":		// 推送 : user_id, skill_name, caster_id, hp
			GameCenter.UsersOnPKHpIssue (userId, text ("skill_name"), text ("caster_id"), number ("hp"));
			break;
		case "pk_buffer_add":	// 推送 : user_id, skill_name, caster_id, duration
			GameCenter.UserOnPKActiveBuffer (userId, text ("skill_name"), text ("caster_id"), real ("duration"));
			break;
		case "pk_buffer_remove":	// 推送 : user_id, skill_name
			GameCenter.UserOnPKRemoveBuffer (userId, text ("skill_name"));
			break;
		case "pk_skill_list":	// 推送 : user_id, skill_list : "a,b"
			GameCenter.UserOnPKUpdatePKSkill (userId, list ("skill_list"));
			break;
		case "pk_result":		// 推送, 比赛结果 : result : PKPrizeInfoList (按名次), show_dial : 1 / 0, dial_list : [DailyDialItemInfo], dial_id, show_jp : 1 / 0, jp_status : "0" 彩金中奖 / 其他 未中, jp_item_id, jp_count
			PKPrizeInfo[] ranks = JsonUtility.FromJson<PKPrizeInfoList> (text ("result")).list;
			GameCenter.NowFireStatus.nowUserPKIndex = Array.Find (ranks, r => r.userId == GameCenter.NowUser.userId).seq;
			GameCenter.UIGAME.OnPKEndResult (ranks);
			if (text ("show_jp") == "1") {
				GameCenter.UIGAME.jackPotControl.InitStatus (text ("jp_status"));
				if (text ("jp_status") == "0") GameCenter.UIGAME.jackPotControl.InitItemIwc (new IdWithCount (text ("jp_item_id"), number ("jp_count")));
			}
			GameCenter.UIGAME.OnPKEndResultFlag (text ("show_dial") == "1", array<DailyDialItemInfo> ("dial_list"), text ("dial_id"), text ("show_jp") == "1");
			break;
		#endregion

		#region 鱼池 (旧版)
		case "fry_init":		// fry_list : [PoolFish], catalyst_list : [FishPoolCatalystInfo], fry_pool_count, fishpond_price_list : [{capacity, cost}]
			GameCenter.InterfaceForFishPool.onMsgFishPoolInit (array<PoolFish> ("fry_list"), array<FishPoolCatalystInfo> ("catalyst_list"), number ("fry_pool_count"), array<FishPoolCapacityCost> ("fishpond_price_list"));
			break;
		case "fry_oper":		// action_type, value, list : [PoolFishWithStatus], items
			GameCenter.InterfaceForFishPool.onMsgFishPoolAction (number ("action_type"), text ("value"), array<PoolFishWithStatus> ("list"), text ("items", string.Empty));
			break;
		case "fry_update":		// 推送 : list : [PoolFishWithStatus]
			GameCenter.InterfaceForFishPool.onMsgFishPoolUpdate (array<PoolFishWithStatus> ("list"));
			break;
		case "fishpond_upgrade":	// fry_pool_count
			GameCenter.InterfaceForFishPool.onMsgFishPoolUpgrade (number ("fry_pool_count"));
			break;
		#endregion
		}

		if (isReply) {
			if (desc != null) {
				GameCenter.UserOnErrorRespones (type, desc);
			} else {
				GameCenter.UserOnErrorRespones (type, ErrorDefine.SUCCESS, false);
			}
		}
	}

	// 抽奖计数 (用户资料的字段名) : coin_fish_hit, coin_fish_prize, coin_fish_hit_limit; 只在有变化时随消息发来, 只算本人的
	void lotteryData (string userId)
	{
		if (!inMsg.ContainsKey ("coin_fish_hit") || !GameCenter.IsUserMainUser (userId)) return;
		GameCenter.NowUser.UpdateUserLotteryData (number ("coin_fish_hit"), number ("coin_fish_prize"), number ("coin_fish_hit_limit"));
		GameCenter.UserOnUpdateLotteryButton ();
	}
	#endregion

	#region 读取字段
	string text (string key, string defaultValue = null)
	{
		return PostOfficeWorker.getHashtableValue (inMsg, key, defaultValue);
	}

	int number (string key, int defaultValue = 0)
	{
		string value = text (key);
		return string.IsNullOrEmpty (value) ? defaultValue : int.Parse (value);
	}

	float real (string key)
	{
		return float.Parse (text (key, "0"));
	}

	// 逗号分隔的列表
	string[] list (string key)
	{
		return text (key, string.Empty).Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
	}

	// JSON 数组字段包成 {"field": [...]} 再读
	T json<T> (string field, string key)
	{
		return JsonUtility.FromJson<T> ("{\"" + field + "\":" + text (key, "[]") + "}");
	}

	T[] array<T> (string key)
	{
		return json<JsonList<T>> ("list", key).list;
	}

	[Serializable]
	class JsonList<T> {
		public T[] list;
	}

	// 服务器坐标 "x,y" (座位 0,1 方向) 转为本机屏幕坐标
	static Vector3 screenPos (string direction)
	{
		string[] xy = direction.Split (',');
		float x = float.Parse (xy [0]);
		float y = float.Parse (xy [1]);
		if (GameCenter.ShipNowUserIndex > 1) {
			x = GameCenter.GS.ScreenWidth - x;
			y = GameCenter.GS.ScreenHeight - y;
		}
		return new Vector3 (x * GameCenter.screenScaleX, y * GameCenter.screenScaleY, 0f);
	}
	#endregion
}

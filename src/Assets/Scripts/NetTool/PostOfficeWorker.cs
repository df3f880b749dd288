/*
 * Builds the Hashtable requests sent to the network backend and reads string values back out of
 * received tables. getMessageHashtable first calls getMessageId, which maps a NetMessageType to
 * its wire type id and an action group. It stores both as the "type" and "ACTION_NAME" entries,
 * then a second switch copies that type's fields from the positional params array.
 * getHashtableValue is the reading side. The class keeps no state, so its static methods can be
 * called from anywhere and in any order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;




public class PostOfficeWorker   {

	// 获取数据
	public static string getHashtableValue (Hashtable msg, string key, string defalutReturn = null)
	{
		// Returns defalutReturn only when the key is absent. A key that is present but holds null
		// or a non-string yields null, because `as` gives null instead of throwing; for example, a
		// stored int 5 gives null, not "5" and not the default. A null msg throws
		// NullReferenceException at ContainsKey.
		return (msg.ContainsKey (key) ? (msg [key] as string) : defalutReturn);
	}

	/// <summary>
	/// 构建发往网络后台的数据
	/// </summary>
	/// <returns>The message.</returns>
	/// <param name="type">Type.</param>
	/// <param name="list">List.</param>
	public static Hashtable getMessageHashtable (NetMessageType type, params object[] list)
	{
		// Each call returns a new table holding two header entries plus the fields for that type.
		// The caller must pass list items in the exact order the matching case reads them, since
		// nothing in the table ties a value to its argument other than its position.
		Hashtable ht = new Hashtable ();
		// This starting value never reaches the table: getMessageId assigns action on every path,
		// including its default, before returning.
		string action="USER_ACTION";
		string typeId = PostOfficeWorker.getMessageId(type,out action);
		// For a type that getMessageId does not know, typeId is null; Hashtable accepts null
		// values, so "type" is stored as null rather than failing. Hashtable.Add throws
		// ArgumentException on a repeated key, so no case below may add "type" or "ACTION_NAME"
		// again.
		ht.Add ("type", typeId);
		ht.Add ("ACTION_NAME", action);
		// Every case reads list by index: too few arguments throws IndexOutOfRangeException, a
		// null element throws NullReferenceException at ToString, and extra arguments are ignored.
		// Cases with an empty body send only the two header entries.
		switch (type) {
		case NetMessageType.TokenLogin:
			// Both values go through ToString, so an int device type of 2 is stored as the string
			// "2"; all fields in this method are stored as strings except torpedo_type.
			ht.Add ("token", list [0].ToString ());
			ht.Add ("devicetype", list [1].ToString ());
			break;
		case NetMessageType.Login:
			ht.Add ("user_name", list [0].ToString ());
			ht.Add ("password", list [1].ToString ());
			// Unlike EvroTixOrder, which takes plat_type from the caller, Login always sends this
			// fixed value, so Login needs exactly two arguments.
			ht.Add ("plat_type", "1"); //平台类型 1-》移动 2-》pc
			break;
		case NetMessageType.IntoShip:
			ht.Add ("room_type", list [0].ToString ());
			break;
		case NetMessageType.GetUserInfo:
			break;
		case NetMessageType.LockFish:
			ht.Add ("fish_id", list [0].ToString ());
			break;
		case NetMessageType.RageFire:
			break;
		case NetMessageType.Shoot:
			// Three arguments are read in this order: bullet type, direction, bullet id. A float
			// direction is formatted by ToString with the current culture's number format.
			ht.Add ("bullet_type", list [0].ToString ());
			ht.Add ("direction", list [1].ToString ());
			ht.Add ("bullet_id", list [2].ToString ());
			break;
		case NetMessageType.ShootTorpedo:
			ht.Add ("torpedo_sign", list [0].ToString ());
			// The cast unboxes list[1], so the argument must be a boxed TorpedoType (or its
			// underlying integral type); a string throws InvalidCastException. The returned value
			// is stored as is, without ToString.
			ht.Add ("torpedo_type", GameCenter.GD.GetTorpedoItemId((TorpedoType) list [1]));
			ht.Add ("direction", list [2].ToString ());
			break;
		case NetMessageType.BulletHit:
			// The argument order is fish first, then bullet, which is the reverse of the order the
			// keys are added: getMessageHashtable(BulletHit, 7, 42) gives fish_id "7" and
			// bullet_id "42".
			ht.Add ("bullet_id", list [1].ToString ());
			ht.Add ("fish_id",  list [0].ToString ());
			break;
		case NetMessageType.TorpedoHit:
			ht.Add ("torpedo_sign", list [0].ToString ());
			// All ids travel in one string. Callers must pass them already joined, because
			// ToString on an array or a List returns the type name, not the items.
			ht.Add ("fish_ids", list [1].ToString ());
			break;
		case NetMessageType.ItemList:
			break;
		case NetMessageType.BatteryUpgrade:
			ht.Add ("gun_value", list [0].ToString ());
			break;
		case NetMessageType.LeftShip:
			break;
		case NetMessageType.Lottery:
			ht.Add ("lottery_type", list [0].ToString ());
			break;
		case NetMessageType.Buy:
			// The first argument is the amount and the second is the purchase type; EvroTixOrder
			// repeats these two keys and adds two more after them.
			ht.Add ("buy_rmb", list [0].ToString ());
			ht.Add ("buy_type", list [1].ToString ());
			break;
		case NetMessageType.SignUpPvp:
			ht.Add ("pvp_type", list [0].ToString ());
			break;
		case NetMessageType.SignUpGrand:
			break;
		case NetMessageType.SignUpCancel:
			ht.Add ("pvp_type", list [0].ToString ());
			break;
		case NetMessageType.MailList:
			// The paging pair is page number, then row count. UserRequestList and UserFriendsList
			// send the same two keys in the same order.
			ht.Add ("page_num", list [0].ToString ());
			ht.Add ("row_count", list [1].ToString ());
			break;
		case NetMessageType.MailRead:
			ht.Add ("mail_id", list [0].ToString ());
			break;
		case NetMessageType.MailGet:
			ht.Add ("mail_id", list [0].ToString ());
			break;
		case NetMessageType.MailDelete:
			ht.Add ("mail_id", list [0].ToString ());
			break;
		case NetMessageType.MailSend:
			// Recipient id, title and content are read in that order; each one must be non-null.
			ht.Add ("rec_puid", list [0].ToString ());
			ht.Add ("title", list [1].ToString ());
			ht.Add ("content", list [2].ToString ());
			break;
		case NetMessageType.PvpGrandQuery:
			break;
		case NetMessageType.ItemSale:
			ht.Add ("item_id", list [0].ToString ());
			ht.Add ("item_num", list [1].ToString ());
			break;
		case NetMessageType.ItemGive:
			ht.Add ("item_id", list [0].ToString ());
			// The argument order is item id, recipient puid, count, so the count comes last even
			// though ItemSale takes it second.
			ht.Add ("puid", list [1].ToString ());
			ht.Add ("item_num", list [2].ToString ());
			break;
		case NetMessageType.UserGiveList:
			break;
		case NetMessageType.SkillUse:
			ht.Add ("skill_type", list [0].ToString ());
			break;
		case NetMessageType.GetOnlinePrize:
			ht.Add ("id", list [0].ToString ());
			break;
		case NetMessageType.Chat:
			ht.Add ("content", list [0].ToString ());
			break;
		case NetMessageType.TopBoardDay:
			ht.Add ("top_type", list [0].ToString ());
			break;
		case NetMessageType.UserInfoUpdate:
			ht.Add ("name", list [0].ToString ());
			ht.Add ("avatar_index", list [1].ToString ());
			break;
		case NetMessageType.UserRequestList:
			ht.Add ("page_num", list [0].ToString ());
			ht.Add ("row_count", list [1].ToString ());
			break;
		case NetMessageType.UserFriendsList:
			ht.Add ("page_num", list [0].ToString ());
			ht.Add ("row_count", list [1].ToString ());
			break;
		case NetMessageType.UserAddFriend:
			ht.Add ("puid", list [0].ToString ());
			break;
		case NetMessageType.UserRemoveFriend:
			ht.Add ("friend_id", list [0].ToString ());
			break;
		case NetMessageType.UserRequestDeal:
			ht.Add ("req_id", list [0].ToString ());
			// The request id comes first and the flag second; the flag is sent exactly as ToString
			// renders it, so a bool becomes "True" or "False".
			ht.Add ("flag", list [1].ToString ());
			break;
		case NetMessageType.EvroTixOrder:
			// Four arguments: amount, purchase type, order, and a caller-supplied plat_type.
			ht.Add ("buy_rmb", list [0].ToString ());
			ht.Add ("buy_type", list [1].ToString ());
			ht.Add ("order", list [2].ToString ());
			ht.Add ("plat_type", list [3].ToString ());
			break;
		case NetMessageType.EvroTixBuy:
			ht.Add ("order", list [0].ToString ());
			// ios_order is optional: it is added only when a second argument exists and is
			// non-null, so EvroTixBuy is the only case here that accepts either one or two
			// arguments.
			if (list.Length > 1 && list [1] != null) {
				ht.Add ("ios_order", list [1].ToString ());
			}
			break;
		case NetMessageType.RoomCount:
			break;
		case NetMessageType.EvroTixUpdatePassword:
			ht.Add ("password", list [0].ToString ());
			break;
		case NetMessageType.TaskSign:
			ht.Add ("seq", list [0].ToString ());
			break;
		case NetMessageType.WorldSpeaker:
			ht.Add ("content", list [0].ToString ());
			break;
		case NetMessageType.OpenPackage:
			ht.Add ("code", list [0].ToString ());
			break;
		case NetMessageType.BankJoin:
			break;
		case NetMessageType.BankLeave:
			break;
		case NetMessageType.BankDeposit:
			ht.Add ("score", list [0].ToString ());
			break;
		case NetMessageType.BankDraw:
			ht.Add ("score", list [0].ToString ());
			// The amount comes first and the password second; BankCharmDial uses the same order
			// with a charm value instead of score.
			ht.Add ("pwd", list [1].ToString ());
			break;
		case NetMessageType.BankCheckPassStatus:
			break;
		case NetMessageType.BankQuery:
			break;
		// These two types share one body and send the same "pwd" field, but getMessageId gives
		// them different type ids, so only the header tells them apart.
		case NetMessageType.BankQuickModifyPass:
		case NetMessageType.LobbyQuickModifyPass:
			ht.Add ("pwd", list [0].ToString ());
			break;
		case NetMessageType.SystemConfig:
			break;
		case NetMessageType.BatteryBuy:
			ht.Add ("battery_type", list [0].ToString ());
			break;
		case NetMessageType.BatteryExchange:
			ht.Add ("battery_type", list [0].ToString ());
			break;
		case NetMessageType.MarketExchange:
			// Five arguments, in order: name, phone, the "qq" value, id card, item type.
			ht.Add ("name", list [0].ToString ());
			ht.Add ("phone", list [1].ToString ());
			ht.Add ("qq", list [2].ToString ());
			ht.Add ("id_card", list [3].ToString ());
			ht.Add ("item_type", list [4].ToString ());
			break;
		case NetMessageType.GetBriberyPrize:
			break;
		case NetMessageType.PromoEventsInit:
			break;
		case NetMessageType.PromoEventDraw:
			ht.Add ("event_id", list [0].ToString ());
			break;
		case NetMessageType.PromoEventAction:
			ht.Add ("event_id", list [0].ToString ());
			break;
		case NetMessageType.PromoEventUpdate:
			break;
		case NetMessageType.SollaRenBuy:
			ht.Add ("order_id", list [0].ToString ());
			break;
		case NetMessageType.GetHelpCoin:
			ht.Add ("token", list [0].ToString ());
			break;
		case NetMessageType.GetVipDayPrize:
			break;
		case NetMessageType.GetVipUpPrize:
			break;
		case NetMessageType.RoomCountNew:
			break;
		case NetMessageType.PKMatchCheckTickets:
			break;
		case NetMessageType.PKMatchSignup:
			ht.Add ("room_type", list [0].ToString ());
			break;
		case NetMessageType.PKUserJoinReady:
			break;
		case NetMessageType.PKSignupCancel:
			ht.Add ("room_type", list [0].ToString ());
			// The room type comes first, then the wait_long_enough value as ToString renders it.
			ht.Add ("wait_long_enough", list [1].ToString ());
			break;
		case NetMessageType.GetWeaponViewMarket:
			break;
		case NetMessageType.GetUserOwnWeaponViewList:
			break;
		case NetMessageType.BuyWeaponView:
			ht.Add ("price_id", list [0].ToString ());
			break;
		case NetMessageType.ChangeWeaponView:
			ht.Add ("skin_pojo_id", list [0].ToString ());
			break;
		case NetMessageType.PKSkillUse:
			ht.Add ("skill_name", list [0].ToString ());
			ht.Add ("user_id", list [1].ToString ());
			break;
		case NetMessageType.JackPool:
			ht.Add ("jackpot_pool", list [0].ToString ());
			break;
		case NetMessageType.FishPoolInit:
			break;
		case NetMessageType.FishPoolAction:
			// Three arguments: fry id, value, action type.
			ht.Add ("fry_id", list [0].ToString ());
			ht.Add ("value", list [1].ToString ());
			ht.Add ("action_type", list [2].ToString ());
			break;
		case NetMessageType.CheckEventBoxStatus:
			break;
		case NetMessageType.OpenEventBox:
			ht.Add ("chests_id", list [0].ToString ());
			break;
		case NetMessageType.EquipTorpedo:
			ht.Add ("item_id", list [0].ToString ());
			ht.Add ("device_flag", list [1].ToString ());
			break;
		case NetMessageType.FishPoolUpgrade:
			break;
		case NetMessageType.Ping:
			break;

		case NetMessageType.ItemExchangeQuery: // 兑奖查询
			ht.Add ("item_id", list [0].ToString());
			break;  
		case NetMessageType.ItemExchange:// 兑奖
			ht.Add ("item_id", list [0].ToString());
			// Item id, name and telephone are read in that order.
			ht.Add ("name", list [1].ToString());
			ht.Add ("telephone", list [2].ToString());
			break;
		case NetMessageType.ItemExchangeList:
			break;
		case NetMessageType.ItemExchangeShopList:
			break;
		case NetMessageType.FishPoundInit:
			break;
		case NetMessageType.FishPoundNew:
			ht.Add("fry_id", list[0].ToString ());
			break;
		case NetMessageType.FishPoundFeedOne:
			ht.Add("user_fry_id", list[0].ToString ());
			break;
		case NetMessageType.FishPoundFeedAll:
			break;
		case NetMessageType.FishPoundSale:
			ht.Add("user_fry_id", list[0].ToString ());
			break;
		case NetMessageType.FishPoundUpgrade:
			break;
		case NetMessageType.SkillCancel:
			ht.Add ("skill_type", list [0].ToString ());
			break;
		case NetMessageType.NewbeePromotionInit:
			break;
		case NetMessageType.NewbeePromotionOpera:
			ht.Add ("seven_event_id", list [0].ToString ());
			break;
		case NetMessageType.IntoShipCheck:
            ht.Add("room_type", list [0].ToString ());
            break;
        case NetMessageType.SwitchSceneNotify:
            break;
        case NetMessageType.SollaRenIosPayMoney:
			ht.Add ("order_id", list [0].ToString ());
			// Order id, transaction id and transaction data are read in that order.
			ht.Add ("transction_id", list [1].ToString ());
            ht.Add("transction_data", list [2].ToString());
            break;
        case NetMessageType.SollaRenGoodsList:
			// game_id, mid and version take the first three arguments; SollaRenGetOrder reads the
			// same three and then goods_id and paytype from list[3] and list[4].
			ht.Add ("game_id", list [0].ToString ());
			ht.Add ("mid", list [1].ToString ());
			ht.Add ("version", list [2].ToString ());
            break;
		case NetMessageType.SollaRenGetOrder:
			ht.Add ("game_id", list [0].ToString ());
			ht.Add ("mid", list [1].ToString ());
			ht.Add ("version", list [2].ToString ());
            ht.Add("goods_id", list[3].ToString());
            ht.Add("paytype", list[4].ToString());
            break;
		case NetMessageType.SmallGameInto:
			ht.Add ("game_type", list [0].ToString ());
			break;
		case NetMessageType.SmallGameLeft:
			break;
		case NetMessageType.SmallGameSlotMachinesBet:
			// The bet type comes first and the worth type second.
			ht.Add ("bet_type", list [0].ToString ());
			ht.Add ("worth_type", list [1].ToString ());
			break;
		case NetMessageType.SmallGameSlotMachinesBetCancel:
			break;
		case NetMessageType.SmallGameSlotMachinesInit:
			break;
		case NetMessageType.BankCharmDial:
			ht.Add ("charm", list [0].ToString ());
			ht.Add ("pwd", list [1].ToString ());
			break;
		case NetMessageType.CharmGift:
			// Four arguments: receiving puid, gift id, count, password.
			ht.Add ("receive_puid", list [0].ToString ());
			ht.Add ("gift_id", list [1].ToString ());
			ht.Add ("num", list [2].ToString ());
			ht.Add ("pwd", list [3].ToString ());
			break;
		case NetMessageType.BindWechatState:
			break;
		// Types with no case here get only the header entries. This includes SkillInfo,
		// DailyDialStatus and DailyDialRoll, which do have type ids in getMessageId, so any
		// arguments passed for them are dropped.
		default:
			break;
		}

		return ht;
	}

	// 构建msg id
	public static string getMessageId (NetMessageType type, out string action)
	{
		// typeId stays null unless a case sets it, and action starts as the default group that
		// most cases leave unchanged.
		string typeId = null;
		action = "USER_ACTION";
		// Each case sets the wire id, and a few also change the action group. Example:
		// getMessageId(Shoot, out a) returns "shoot" with a = "USER_ACTION".
		switch (type) {
		case NetMessageType.TokenLogin:
			typeId = "check_token";
			break;
		case NetMessageType.Login:
			typeId = "login";
			break;
		case NetMessageType.IntoShip:
			typeId = "into_ship";
			// IntoShip and LeftShip are the only types moved to "SHIP_ACTION"; IntoShipCheck keeps
			// the default group.
			action = "SHIP_ACTION";
			break;
		case NetMessageType.GetUserInfo:
			typeId = "get_user_info";
			break;
		case NetMessageType.LockFish:
			typeId = "lock_fish";
			break;
		case NetMessageType.RageFire:
			typeId = "rage_fire";
			break;
		case NetMessageType.Shoot:
			typeId = "shoot";
			break;
		case NetMessageType.ShootTorpedo:
			typeId = "shoot_torpedo";
			break;
		case NetMessageType.BulletHit:
			typeId = "hit";
			break;
		case NetMessageType.TorpedoHit:
			typeId = "hit_torpedo";
			break;
		case NetMessageType.BatteryUpgrade:
			typeId = "battery_upgrade";
			break;
		case NetMessageType.ItemList:
			typeId = "user_item_list";
			break;
		case NetMessageType.LeftShip:
			typeId = "left_ship";
			// getMessageId(LeftShip, out a) returns "left_ship" with a = "SHIP_ACTION".
			action = "SHIP_ACTION";
			break;
		case NetMessageType.Lottery:
			typeId = "lottery";
			break;
		case NetMessageType.Buy:
			typeId = "buy";
			break;
		case NetMessageType.SignUpPvp:
			typeId = "signup_pvp";
			break;
		case NetMessageType.SignUpGrand:
			typeId = "signup_grand";
			break;
		case NetMessageType.SignUpCancel:
			typeId = "signup_pvp_cancel";
			break;
		case NetMessageType.MailList:
			typeId = "mail_list";
			break;
		case NetMessageType.PvpGrandQuery:
			typeId = "pvp_grand_query";
			break;
		case NetMessageType.MailRead:
			typeId = "mail_read";
			break;
		case NetMessageType.MailGet:
			typeId = "mail_get";
			break;
		case NetMessageType.MailDelete:
			typeId = "mail_remove";
			break;
		case NetMessageType.MailSend:
			typeId = "mail_send";
			break;
		case NetMessageType.ItemSale:
			typeId = "item_sale";
			break;
		case NetMessageType.ItemGive:
			typeId = "item_give";
			break;
		case NetMessageType.UserGiveList:
			typeId = "user_give_list";
			break;
		case NetMessageType.SkillUse:
			typeId = "skill_use";
			break;
		case NetMessageType.GetOnlinePrize:
			typeId = "online_prize_get";
			break;
		case NetMessageType.Chat:
			typeId = "chat";
			break;
		case NetMessageType.TopBoardDay:
			typeId = "top_day";
			break;
		case NetMessageType.UserInfoUpdate:
			typeId = "name_ico_update";
			break;
		case NetMessageType.UserRequestList:
			typeId = "friend_req_list";
			break;
		case NetMessageType.UserFriendsList:
			typeId = "friend_list";
			break;
		case NetMessageType.UserAddFriend:
			typeId = "friend_add";
			break;
		case NetMessageType.UserRemoveFriend:
			typeId = "friend_remove";
			break;
		case NetMessageType.UserRequestDeal:
			typeId = "friend_req_deal";
			break;
		case NetMessageType.EvroTixOrder:
			typeId = "evrotix_order";
			break;
		case NetMessageType.EvroTixBuy:
			typeId = "evrotix_buy";
			break;
		case NetMessageType.RoomCount:
			typeId = "room_count";
			break;
		case NetMessageType.EvroTixUpdatePassword:
			typeId = "password_update";
			break;
		case NetMessageType.TaskSign:
			typeId = "newtask";
			break;
		// SkillInfo has an id here but no case in getMessageHashtable, so it is sent with header
		// entries only.
		case NetMessageType.SkillInfo:
			typeId = "skill_info";
			break;
		case NetMessageType.WorldSpeaker:
			typeId = "laba";
			break;
		case NetMessageType.OpenPackage:
			typeId = "open_gift";
			break;
		case NetMessageType.BankJoin:
			typeId = "safe_join";
			break;
		case NetMessageType.BankLeave:
			typeId = "safe_left";
			break;
		case NetMessageType.BankDeposit:
			typeId = "safe_coin_in";
			break;
		case NetMessageType.BankDraw:
			typeId = "safe_coin_out";
			break;
		case NetMessageType.BankCheckPassStatus:
			typeId = "safe_pwd_state";
			break;
		case NetMessageType.BankQuery:
			typeId = "safe_coin_query";
			break;
		case NetMessageType.BankQuickModifyPass:
			// The lobby variant shares the builder body but maps to its own id further down.
			typeId = "safe_pwd_modify";
			break;
		case NetMessageType.SystemConfig:
			typeId = "system_config";
			break;
		case NetMessageType.BatteryBuy:
			typeId = "battery_buy";
			break;
		case NetMessageType.BatteryExchange:
			typeId = "battery_exchange";
			break;
		case NetMessageType.MarketExchange:
			typeId = "market_exchange";
			break;
		case NetMessageType.GetBriberyPrize:
			typeId = "bribery_receive";
			break;
		// Both daily dial types are also handled by the builder's default, sending no extra
		// fields.
		case NetMessageType.DailyDialStatus:
			typeId = "get_login_dial_status";
			break;
		case NetMessageType.DailyDialRoll:
			typeId = "login_dial_roll";
			break;
		case NetMessageType.PromoEventsInit:
			typeId = "promo_events_init";
			break;
		case NetMessageType.PromoEventDraw:
			typeId = "promo_event_draw";
			break;
		case NetMessageType.PromoEventAction:
			typeId = "promo_event_action";
			break;
		case NetMessageType.PromoEventUpdate:
			typeId = "promo_event_update";
			break;
		case NetMessageType.GetHelpCoin:
			typeId = "receive_help_coin";
			break;
		case NetMessageType.SollaRenBuy:
			typeId = "sollaren_buy";
			break;
		case NetMessageType.GetVipDayPrize:
			typeId = "cl_rec_day_vip";
			break;
		case NetMessageType.GetVipUpPrize:
			typeId = "cl_rec_vip_up";
			break;
		case NetMessageType.RoomCountNew:
			typeId = "room_count_new";
			break;
		case NetMessageType.PKMatchCheckTickets:
			typeId = "pk_match_check_ticket";
			break;
		case NetMessageType.PKMatchSignup:
			typeId = "pk_match_apply";
			break;
		case NetMessageType.PKUserJoinReady:
			typeId = "pk_match_ready";
			break;
		case NetMessageType.PKSignupCancel:
			typeId = "pk_match_cancel";
			break;
		case NetMessageType.GetWeaponViewMarket:
			typeId = "shop_skin_list";
			break;
		case NetMessageType.GetUserOwnWeaponViewList:
			typeId = "user_skin_list";
			break;
		case NetMessageType.BuyWeaponView:
			typeId = "skin_buy";
			break;
		case NetMessageType.ChangeWeaponView:
			typeId = "skin_change";
			break;
		case NetMessageType.PKSkillUse:
			typeId = "pk_skill_use";
			break;
		case NetMessageType.JackPool:
			typeId = "jackpot_pool";
			break;
		case NetMessageType.FishPoolInit:
			typeId = "fry_init";
			break;
		case NetMessageType.FishPoolAction:
			typeId = "fry_oper";
			break;
		case NetMessageType.CheckEventBoxStatus:
			typeId = "chests_activity";
			break;
		case NetMessageType.OpenEventBox:
			typeId = "chests_open";
			break;
		case NetMessageType.EquipTorpedo:
			typeId = "item_device";
			break;
		case NetMessageType.FishPoolUpgrade:
			typeId = "fishpond_upgrade";
			break;
		case NetMessageType.Ping:
		typeId = "ping";
		break;
		case NetMessageType.ItemExchangeQuery:
			typeId = "check_exchange_item";
			break;
		case NetMessageType.ItemExchange:
			typeId = "item_exchange";
			break;
		case NetMessageType.ItemExchangeList:
			typeId = "my_exchange_list";
			break;
		case NetMessageType.ItemExchangeShopList:
			typeId = "exchange_list";
			break;
		case NetMessageType.FishPoundInit:
			typeId = "fry_new_init";
			break;
		case NetMessageType.FishPoundNew:
			typeId = "fry_new_use";
			break;
		case NetMessageType.FishPoundFeedOne:
			typeId = "fry_new_feed_one";
			break;
		case NetMessageType.FishPoundFeedAll:
			typeId = "fry_new_feed_all";
			break;
		case NetMessageType.FishPoundSale:
			typeId = "fry_new_sale";
			break;
		case NetMessageType.FishPoundUpgrade:
			typeId = "fishpond_new_upgrade";
			break;
		case NetMessageType.SkillCancel:
			typeId = "skill_cancel";
			break;
		case NetMessageType.NewbeePromotionInit:
			typeId = "seven_init";
			break;
		case NetMessageType.NewbeePromotionOpera:
			typeId = "seven_oper";
			break;
		case NetMessageType.IntoShipCheck:
            typeId = "check_into_ship";
            break;
        case NetMessageType.SwitchSceneNotify:
                typeId = "switch_scence_notify";
            break;
        case NetMessageType.SollaRenIosPayMoney:
            typeId = "sollaren_ios_pay_money";
            break;
        case NetMessageType.SollaRenGoodsList:
            typeId = "sollaren_goods_list";
            break;
        case NetMessageType.SollaRenGetOrder:
            typeId = "sollaren_get_order";
            break;
		case NetMessageType.SmallGameInto:
			typeId = "samllGame_into";
			// The five SmallGame types are the only ones in this group; the action string is used
			// exactly as written.
			action = "SAMLL_GAME_ACTION";
			break;
		case NetMessageType.SmallGameLeft:
			typeId = "smallGame_left";
			action = "SAMLL_GAME_ACTION";
			break;
		case NetMessageType.SmallGameSlotMachinesBet:
			typeId = "smallGame_bet_put";
			action = "SAMLL_GAME_ACTION";
			break;
		case NetMessageType.SmallGameSlotMachinesBetCancel:
			typeId = "smallGame_bet_cancel";
			action = "SAMLL_GAME_ACTION";
			break;
		case NetMessageType.SmallGameSlotMachinesInit:
			typeId = "smallGame_bet_init";
			action = "SAMLL_GAME_ACTION";
			break;
		case NetMessageType.BankCharmDial:
			typeId = "charm_dial";
			break;
		case NetMessageType.CharmGift:
			typeId = "charm_gift";
			break;
		case NetMessageType.LobbyQuickModifyPass:
			typeId = "sec_pwd_modify";
			break;
		case NetMessageType.BindWechatState:
			typeId = "is_bind_wx3D";
			break;
		default:
			// An unknown type only logs: it returns null and leaves action as "USER_ACTION", so
			// getMessageHashtable still builds a table, with a null "type".
			Debug.Log ("[PostOffice] Msgout Fail with Wrong Message Type!");
			break;
		}

		// The returned string is stored verbatim as the "type" entry, so editing any id here
		// changes what is sent for that message type.
		return typeId;

	}
}

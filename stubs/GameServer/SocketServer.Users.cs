// Stand-in for the game's socket server: the users (made on the first check_token of an account, with the defaults the
// client needs) and their own commands: token login, the user record, items, mail, friends, top boards, pay orders.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Msg = System.Collections.Generic.Dictionary<string, string>;

namespace GameServer
{
	public static partial class SocketServer
	{
		const int FriendLimit = 10;
		const int CoinPerRmb = 10000;
		const int DiamondPerRmb = 10;
		static readonly int[] vipThresholds = { 10, 50, 100, 300, 500, 1000, 2000, 5000, 10000 };   // GameDatabase.vipInfoes chargeNeed, VIP1..9
		static readonly Dictionary<string, int> saleValues = new Dictionary<string, int> { ["TORPEDO_1"] = 1000, ["TORPEDO_2"] = 5000, ["TORPEDO_3"] = 10000,
			["TORPEDO_4"] = 50000, ["TORPEDO_5"] = 100000, ["TORPEDO_6"] = 500000, ["FRY_A"] = 100, ["FRY_B"] = 100, ["FRY_C"] = 100, ["FRY_D"] = 100,
			["FRY_E"] = 100, ["FRY_F"] = 100, ["FRY_G"] = 100 };   // GameDatabase.itemInfoes that can be sold, and their saleValue
		static readonly (int id, int rmb)[] goods = { (1, 6), (2, 30), (3, 98) };

		static readonly Dictionary<string, User> users = new Dictionary<string, User>();   // by puid
		static readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();

		class User
		{
			public Session session;
			public Accounts.Account account;
			public string puid, name, torpedo, bankPwd, helpToken, onlineId;
			public int coin = 10000, diamond = 100, coupons, voucher, dust, charm, vip, recharge, avatar, battery, maxGun = 1;
			public int kills, sold, given, torpedoes, shots, fishHit, fishPrize, bank, dials = 3, helpLeft = 3, promoStep;
			public int food = 20, poolCap = 2, pondCap = 10;
			public bool vipDayPrize, vipUpPrize, briberyGot, onlineReady;
			public DateTime created = DateTime.Today, dialDay, onlineAt;
			public List<int> armory = new List<int> { 0 };
			public char[] task = new string('0', 30).ToCharArray();
			public Dictionary<string, int> items = new Dictionary<string, int> { ["TOOLSLOCK"] = 5, ["TOOLSAUTO"] = 5, ["TOOLSRAGE"] = 5, ["TORPEDO_1"] = 2, ["TORPEDO_2"] = 1, ["FRY_A"] = 1, ["FRY_E"] = 1 };
			public List<string> friends = new List<string>();
			public List<Request> requests = new List<Request>();
			public List<Mail> mails = new List<Mail>();
			public List<Give> gives = new List<Give>();
			public List<Skin> skins = new List<Skin> { new Skin { skin_pojo_id = "0", skin_id = "WS0", price_id = "", is_active = true, is_equiped = true, is_permanent = true } };   // the normal gun's own skin, on
			public List<Exchange> exchanges = new List<Exchange>();
			public List<PoolFish> pool = new List<PoolFish>();
			public List<PoundFish> pond = new List<PoundFish>();
			public HashSet<string> sevenClaimed = new HashSet<string>();
			public HashSet<string> codesOpened = new HashSet<string>();   // gift codes
			public Dictionary<string, int> bets = new Dictionary<string, int>();
			public Dictionary<string, int> bullets = new Dictionary<string, int>();
			public Dictionary<string, string> torpedoSigns = new Dictionary<string, string>();
			public Room room;
			public int seat;
		}

		class Order { public User user; public int rmb, buyType; public bool paid, delivered; }
		class Mail { public string id, emailTitle, emailContent, betweenTime, sendName, sendUserId, sendPuid, recName, recUserId, items = "[]"; public int isRead, isGet, mailType, coin, diamond; }
		class Request { public string id, fromPuid, fromUserName; public int fromVip, fromAvatar; }
		class Give { public string itemId, userName, puid, dateString; public int itemCount; public bool isGiveOut; }

		static bool onUser(Session s, string type, Msg m)
		{
			User u = s.user, to;
			switch (type)
			{
			case "check_token":
				logon(s, type, Accounts.OfToken(m["token"]));
				break;
			case "login":
				logon(s, type, Accounts.Login(m["user_name"], m["password"]));
				break;
			case "ping":
				send(s, M(type));
				break;
			case "get_user_info":
				send(s, record(u, M(type)));
				break;
			case "user_item_list":
				send(s, items(u));
				break;
			case "name_ico_update":
				u.name = m["name"];
				u.avatar = int.Parse(m["avatar_index"]);
				send(s, M(type, "name", u.name, "avatar_index", u.avatar));
				break;
			case "password_update":
				u.account.password = m["password"];
				send(s, M(type));
				break;
			case "newtask":   // seq counts from 1 in new_task
				u.task[int.Parse(m["seq"]) - 1] = '1';
				send(s, M(type, "seq", m["seq"]));
				break;
			case "item_sale":
			{
				int n = int.Parse(m["item_num"]), value;
				if (!saleValues.TryGetValue(m["item_id"], out value)) { fail(s, type, 2, "不能出售"); break; }
				if (n <= 0 || !take(u, m["item_id"], n)) { fail(s, type, 221); break; }
				u.coin += n * value;
				u.sold += n;
				send(s, M(type, "item_id", m["item_id"], "item_num", n));
				changed(u);
				break;
			}
			case "item_give":
			{
				int n = int.Parse(m["item_num"]);
				to = find(m["puid"]);
				if (to == null || to == u) { fail(s, type, 222); break; }
				if (!(m["item_id"].StartsWith("TOOLS") || m["item_id"].StartsWith("TORPEDO_") || m["item_id"] == "TICKET_PK_ENTRY")) { fail(s, type, 2, "不能赠送"); break; }   // isCanGive
				if (n <= 0 || !take(u, m["item_id"], n)) { fail(s, type, 223); break; }
				give(to, m["item_id"], n);
				u.given += n;
				string day = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
				u.gives.Add(new Give { itemId = m["item_id"], itemCount = n, userName = to.name, puid = to.puid, isGiveOut = true, dateString = day });
				to.gives.Add(new Give { itemId = m["item_id"], itemCount = n, userName = u.name, puid = u.puid, isGiveOut = false, dateString = day });
				send(s, M(type, "item_id", m["item_id"], "item_num", n));
				break;
			}
			case "user_give_list":
				send(s, M(type, "list", J(u.gives)));
				break;
			case "item_device":   // device_flag 1 equips the torpedo, 0 takes it off
			{
				bool on = m["device_flag"] == "1";
				if (on && count(u, m["item_id"]) <= 0) { fail(s, type, 5); break; }
				u.torpedo = on ? m["item_id"] : null;
				send(s, M(type, "item_id", m["item_id"], "device_flag", on ? 1 : 0));
				break;
			}
			case "mail_list":
			{
				int page = Math.Max(1, int.Parse(m["page_num"])), rows = Math.Max(1, int.Parse(m["row_count"]));
				send(s, M(type, "list", J(u.mails.Skip((page - 1) * rows).Take(rows)), "page_num", page, "page_count", Math.Max(1, (u.mails.Count + rows - 1) / rows)));
				break;
			}
			case "mail_read":
			case "mail_get":
			case "mail_remove":   // a claimed or removed mail leaves the box
			{
				Mail mail = u.mails.Find(x => x.id == m["mail_id"]);
				if (mail == null) { fail(s, type, 2, "没有这封邮件"); break; }
				mail.isRead = 1;
				if (type != "mail_read") u.mails.Remove(mail);
				if (type == "mail_get")
				{
					u.coin += mail.coin;
					u.diamond += mail.diamond;
					foreach (var item in JsonConvert.DeserializeAnonymousType(mail.items, new[] { new { id = "", count = 0 } })) give(u, item.id, item.count);
				}
				send(s, M(type, "mail_id", mail.id));
				if (type == "mail_get") changed(u);
				break;
			}
			case "mail_send":
				to = find(m["rec_puid"]);
				if (to == null) { fail(s, type, 241); break; }
				to.mails.Insert(0, new Mail { id = newId(), emailTitle = m["title"], emailContent = m["content"], betweenTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
					sendName = u.name, sendUserId = u.puid, sendPuid = u.puid, recName = to.name, recUserId = to.puid, mailType = 1 });
				send(s, M(type));
				break;
			case "friend_list":
				send(s, M(type, "list", J(u.friends.Select(p => users[p]).Select(f => new { id = f.puid, friendPuid = f.puid, friendUserName = f.name,
					friendVip = f.vip, friendAvatar = f.avatar, friendCoin = f.coin, friendCharm = f.charm })), "gift_list", J(charmGifts.Select(g => new { g.id, g.desc, g.worth, g.limitNum }))));
				break;
			case "friend_req_list":
				send(s, M(type, "list", J(u.requests)));
				break;
			case "friend_add":
			{
				to = find(m["puid"]);
				int error = to == null || to == u ? 212 : u.friends.Contains(to.puid) ? 213 : to.requests.Exists(r => r.fromPuid == u.puid) ? 214 : u.friends.Count >= FriendLimit ? 211 : 0;
				if (error != 0) { fail(s, type, error); break; }
				to.requests.Add(new Request { id = newId(), fromPuid = u.puid, fromUserName = u.name, fromVip = u.vip, fromAvatar = u.avatar });
				send(s, M(type));
				break;
			}
			case "friend_remove":   // friend_id is the friend's puid
				to = find(m["friend_id"]);
				u.friends.Remove(m["friend_id"]);
				if (to != null) to.friends.Remove(u.puid);
				send(s, M(type, "friend_id", m["friend_id"]));
				break;
			case "friend_req_deal":   // flag 1 accepts, 0 refuses
			{
				Request r = u.requests.Find(x => x.id == m["req_id"]);
				if (r == null) { fail(s, type, 2, "没有这个请求"); break; }
				bool yes = m["flag"] == "1";
				to = find(r.fromPuid);
				if (yes && u.friends.Count >= FriendLimit) { fail(s, type, 215); break; }
				if (yes && to != null && to.friends.Count >= FriendLimit) { fail(s, type, 216); break; }
				u.requests.Remove(r);
				if (yes && to != null && !u.friends.Contains(to.puid))
				{
					u.friends.Add(to.puid);
					to.friends.Add(u.puid);
				}
				send(s, M(type, "req_id", r.id, "flag", yes ? 1 : 0));
				break;
			}
			case "top_day":   // TopBoardDayType: 1 items sold, 2 items given, 4 torpedoes fired, 5 fish killed, others coin (bank included)
			{
				int t = int.Parse(m["top_type"]);
				Func<User, int> value = t == 1 ? x => x.sold : t == 2 ? x => x.given : t == 4 ? x => x.torpedoes : t == 5 ? x => x.kills : (Func<User, int>)(x => x.coin + x.bank);
				List<User> ranked = users.Values.OrderByDescending(value).ToList();
				Func<User, object> entry = x => new { sort = ranked.IndexOf(x) + 1, nickName = x.name, vip = x.vip, value = value(x), avatar_index = x.avatar };
				send(s, M(type, "top_type", t, "list", J(ranked.Take(20).Select(entry)), "self", J(entry(u))));
				break;
			}
			case "buy":   // a direct purchase: nothing has paid for it
				fail(s, type, 151);
				break;
			case "evrotix_order":   // the order is recorded unpaid
				if (!orders.ContainsKey(m["order"])) orders[m["order"]] = new Order { user = u, rmb = int.Parse(m["buy_rmb"]), buyType = int.Parse(m["buy_type"]) };
				send(s, M(type, "order", m["order"]));
				break;
			case "evrotix_buy":
				deliver(u, type, m, "order");
				break;
			case "sollaren_buy":
			case "sollaren_ios_pay_money":
				deliver(u, type, m, "order_id");
				break;
			case "sollaren_goods_list":
				send(s, M(type, "result", J(new { status = 0, errorMsg = "", goods = goods.Select(g => new { goodsId = g.id, iosItemid = "", rmbValue = g.rmb, rmbDesc = g.rmb + "元",
					coinValue = g.rmb * CoinPerRmb, coinDesc = g.rmb * CoinPerRmb + "金币", freeCoinValue = 0, freeCoinDesc = "" }) })));
				break;
			case "sollaren_get_order":
			{
				var g = goods.FirstOrDefault(x => x.id.ToString() == m["goods_id"]);
				if (g.id == 0) { send(s, M(type, "result", J(new { status = -1, desc = "没有这个商品" }))); break; }
				string id = Guid.NewGuid().ToString("N");
				orders[id] = new Order { user = u, rmb = g.rmb, buyType = 1 };
				send(s, M(type, "result", J(new { status = 0, paytype = m["paytype"], outTradeNo = id, url = "", rmb = g.rmb, coin = g.rmb * CoinPerRmb, sign = "", desc = "" })));
				break;
			}
			case "cl_rec_day_vip":
			case "cl_rec_vip_up":
			{
				bool day = type == "cl_rec_day_vip";
				if (!(day ? u.vipDayPrize : u.vipUpPrize)) { fail(s, type, 2, "没有可领取的奖励"); break; }
				if (day) u.vipDayPrize = false;
				else u.vipUpPrize = false;
				int n = u.vip * (day ? 10 : 100);
				u.diamond += n;
				send(s, M(type, "items", J(new[] { new { id = "DIAMOND", count = n } })));
				send(s, vipChange(u));
				changed(u);
				break;
			}
			default:
				return false;
			}
			return true;
		}

		static void logon(Session s, string type, Accounts.Account a)
		{
			if (a == null) { fail(s, type, type == "login" ? 53 : 57); return; }
			User u;
			if (!users.TryGetValue(a.puid, out u))
			{
				users[a.puid] = u = new User { account = a, puid = a.puid, name = a.userName };
				u.mails.Add(new Mail { id = newId(), emailTitle = "欢迎", emailContent = "欢迎来到捕鱼, 送上1000金币", betweenTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
					sendName = "系统", sendUserId = "0", sendPuid = "0", recName = u.name, recUserId = u.puid, coin = 1000 });
			}
			if (u.session != null && u.session != s)   // the account logs in again: the older connection goes
			{
				Session old = u.session;
				logout(u);
				old.client.Close();
			}
			if (s.user != null && s.user != u) logout(s.user);
			s.user = u;
			u.session = s;
			send(s, record(u, M(type)));
		}

		static void logout(User u)
		{
			leaveRoom(u);
			foreach (List<User> q in queues.Values) q.Remove(u);
			slotUsers.Remove(u);
			u.session = null;
		}

		/// <summary>The user record that UserData(Hashtable) reads.</summary>
		static Msg record(User u, Msg m)
		{
			List<string> skins = u.armory.Select(a => "WS" + a).ToList();
			if (skins.Count < 2) skins.Add("WS1");
			with(m, "user_id", u.puid, "puid", u.puid, "gameid", u.puid, "name", u.name, "bullet", u.coin, "diamond", u.diamond, "maxGunValue", u.maxGun,
				"coin_fish_hit", u.fishHit, "coin_fish_hit_limit", LotteryHits, "coin_fish_prize", u.fishPrize, "vip", u.vip, "sum_recharge", u.recharge,
				"avatar_index", u.avatar, "battery_index", u.battery, "level", 1, "exp", 0, "vip_day_prize", u.vipDayPrize ? 1 : 0, "vip_up_prize", u.vipUpPrize ? 1 : 0,
				"pk_hp", 100, "pk_energy", 0, "pk_score", 0, "voucher", u.voucher, "coupons", u.coupons, "dust", u.dust, "charm", u.charm,
				"passivity_add", "", "passivity_total", 0, "sec_pwd_state", J(new { code = 0, data = u.bankPwd == null ? 1 : 0 }), "friend_number", FriendLimit,
				"armory", string.Join(",", u.armory), "new_task", new string(u.task), "skin_list", string.Join(",", skins));
			if (u.torpedo != null) m["equip_torpedo"] = u.torpedo;
			return m;
		}

		static Msg with(Msg m, params object[] kv)
		{
			Msg add = M(null, kv);
			add.Remove("type");
			foreach (KeyValuePair<string, string> f in add) m[f.Key] = f.Value;
			return m;
		}

		static void deliver(User u, string type, Msg m, string key)
		{
			Order o;
			Msg reply = M(type, key, m[key]);
			if (m.ContainsKey("ios_order")) reply["ios_order"] = m["ios_order"];
			if (!orders.TryGetValue(m[key], out o) || o.user != u || !o.paid)
			{
				reply["status"] = "151";   // not paid
				send(u, reply);
				return;
			}
			if (!o.delivered)
			{
				o.delivered = true;
				if (o.buyType == 2) u.diamond += o.rmb * DiamondPerRmb;
				else u.coin += o.rmb * CoinPerRmb;
				u.recharge += o.rmb;
				int vip = vipThresholds.Count(t => u.recharge >= t);
				if (vip > u.vip) u.vip = vip;
				u.vipDayPrize = u.vipUpPrize = u.vip > 0;
				send(u, vipChange(u));
				changed(u);
			}
			send(u, reply);
		}

		static Msg vipChange(User u)
		{
			return M("vip_change", "sum_recharge", u.recharge, "vip", u.vip, "vip_day_prize", u.vipDayPrize ? 1 : 0, "vip_up_prize", u.vipUpPrize ? 1 : 0, "friend_number", FriendLimit);
		}

		/// <summary>Tells the user (and the room) the user's coin, diamonds, coupons and vouchers.</summary>
		static void changed(User u)
		{
			Msg m = M("user_update", "user_id", u.puid, "bullet", u.coin, "diamond", u.diamond, "coupons", u.coupons, "voucher", u.voucher);
			if (u.room != null) toRoom(u.room, null, m);
			else send(u, m);
		}

		/// <summary>The user's items, as user_item_list answers them; also sent unasked after the items change.</summary>
		static Msg items(User u)
		{
			return M("user_item_list", "items", J(u.items.Where(i => i.Value > 0).Select(i => new { propId = i.Key, count = i.Value })), "items_119", "[]", "items_120", "[]");
		}

		static void fail(Session s, string type, int status, string desc = null)
		{
			send(s, desc == null ? M(type, "status", status) : M(type, "status", status, "desc", desc));
		}

		static User find(string puid)
		{
			User u;
			users.TryGetValue(puid, out u);
			return u;
		}

		static int count(User u, string item)
		{
			int n;
			u.items.TryGetValue(item, out n);
			return n;
		}

		static bool take(User u, string item, int n)
		{
			if (count(u, item) < n) return false;
			u.items[item] -= n;
			return true;
		}

		static void give(User u, string item, int n)
		{
			switch (item)
			{
			case "COIN": u.coin += n; break;
			case "DIAMOND": u.diamond += n; break;
			case "COUPONS": u.coupons += n; break;
			case "DUST": u.dust += n; break;
			case "VOUCHER": u.voucher += n; break;
			case "THANKS": break;
			default: u.items[item] = count(u, item) + n; break;
			}
		}
	}
}

// Stand-in for the game's socket server: the lobby commands: daily dial, promo events, event boxes, weapon skins,
// batteries, gift codes, chat and world speaker, room counts, the jackpot and the small switches.
using System;
using System.Collections.Generic;
using System.Linq;
using Msg = System.Collections.Generic.Dictionary<string, string>;

namespace GameServer
{
	public static partial class SocketServer
	{
		const int SpeakerDiamond = 10;
		const int JackpotTarget = 1000000;
		const string JackpotItem = "TICKET_JACK_PORT";   // the jackpot pool's prize, one
		static readonly (string id, string item, int count)[] dialPrizes = { ("1", "COIN", 1000), ("2", "DIAMOND", 5), ("3", "TOOLSLOCK", 1), ("4", "COIN", 5000),
			("5", "TOOLSRAGE", 1), ("6", "COUPONS", 10), ("7", "TORPEDO_1", 1), ("8", "VOUCHER", 100), ("9", "TORPEDO_2", 1), ("10", "THANKS", 0) };
		static readonly int[] promoTargets = { 10, 50, 100 };   // fish killed
		static readonly (string item, int count)[] promoPrizes = { ("COIN", 1000), ("COIN", 5000), ("DIAMOND", 10) };
		static readonly (string id, int diamond, string[] prizes)[] boxes = { ("BOX1", 10, new[] { "TOOLSLOCK", "TOOLSAUTO", "TORPEDO_1" }), ("BOX2", 50, new[] { "TOOLSRAGE", "TORPEDO_2", "TORPEDO_3" }) };
		static readonly (string skin, string price, int days, int diamond)[] skinPrices = { ("WS2", "WS2_7", 7, 50), ("WS2", "WS2_0", 0, 500) };   // GameDatabase.weaponViewInfoes
		static readonly int[] batteryPrices = { 0, 200 };   // diamonds, GameDatabase.batteryInfoes buyValue
		static readonly (int gun, int diamond, int coin)[] upgrades = { (2, 1, 100), (3, 2, 200), (5, 3, 300), (10, 5, 500), (20, 10, 1000), (50, 20, 2000),
			(100, 30, 5000), (200, 50, 10000), (500, 80, 20000), (1000, 100, 50000) };   // GameDatabase.weaponUpgradeInfoes: result gun value, needDiamond, coinPrize
		static readonly (string item, int count)[] martPrices = { ("TORPEDO_5", 1), ("TORPEDO_5", 5), ("TORPEDO_5", 10), ("TORPEDO_6", 2), ("TORPEDO_6", 10), ("TORPEDO_6", 20) };   // GameDatabase.martItemInfoes index 1..6
		static long shotCoins;   // the jackpot is 1% of every coin shot
		static readonly Dictionary<string, (string item, int count)[]> giftCodes = new Dictionary<string, (string, int)[]> {
			["NEWBEE888"] = new[] { ("COIN", 5000), ("TORPEDO_1", 1) }, ["VIP666"] = new[] { ("DIAMOND", 20) }, ["FISHKING"] = new[] { ("TORPEDO_2", 1) } };   // each opens once for a user

		class Skin { public string skin_pojo_id, skin_id, price_id, expire_date = ""; public bool is_active, is_equiped, is_permanent; }

		static bool onLobby(Session s, string type, Msg m)
		{
			User u = s.user;
			switch (type)
			{
			case "get_login_dial_status":   // 0 may roll, -1 rolled today
				send(s, M(type, "dial_status", u.dialDay == DateTime.Today ? -1 : 0, "error_text", "", "prize_list", J(dialPrizes.Select(p => new { p.id, itemId = p.item, p.count }))));
				break;
			case "login_dial_roll":
			{
				if (u.dialDay == DateTime.Today) { fail(s, type, 2, "今天已经转过了"); break; }
				var p = dialPrizes[random.Next(dialPrizes.Length)];
				u.dialDay = DateTime.Today;
				give(u, p.item, p.count);
				send(s, M(type, "dial_id", p.id));
				changed(u);
				break;
			}
			case "open_gift":   // one of giftCodes, not opened by this user before
			{
				(string item, int count)[] prizes;
				if (!giftCodes.TryGetValue(m["code"], out prizes)) { fail(s, type, 271); break; }
				if (!u.codesOpened.Add(m["code"])) { fail(s, type, 275); break; }
				foreach (var p in prizes) give(u, p.item, p.count);
				send(s, M(type));
				changed(u);
				send(s, items(u));
				break;
			}
			case "promo_events_init":
				send(s, M(type, "events", J(new object[] {
					new { eventId = "1", startDate = "2020-01-01", endDate = "2030-12-31", mainTitle = "公告", subTitle = "欢迎", eventDesc = "欢迎来到捕鱼", imgAddress = "", webUrl = "",
						actionButtonText = "", isHotEvent = "0", imageSize = "0", actionType = "0", eventType = "1", isReady = "0", nowTarget = "0", nowProgress = "0", targetList = "0", prizeList = "" },
					new { eventId = "2", startDate = "2020-01-01", endDate = "2030-12-31", mainTitle = "捕鱼达人", subTitle = "捕鱼领奖", eventDesc = "捕到足够的鱼即可领奖", imgAddress = "", webUrl = "",
						actionButtonText = "领取", isHotEvent = "1", imageSize = "0", actionType = "0", eventType = "4", isReady = promoReady(u) ? "1" : "0",
						nowTarget = promoTarget(u).ToString(), nowProgress = u.kills.ToString(), targetList = string.Join(",", promoTargets),
						prizeList = string.Join(",", promoPrizes.Select(p => p.item + "|" + p.count)) },
					new { eventId = "3", startDate = "2020-01-01", endDate = "2030-12-31", mainTitle = "首充礼包", subTitle = "首充", eventDesc = "首次充值送好礼", imgAddress = "", webUrl = "",
						actionButtonText = "前往", isHotEvent = "0", imageSize = "0", actionType = "1", eventType = "3", isReady = "0", nowTarget = "0", nowProgress = "0", targetList = "0", prizeList = "" } })));
				break;
			case "promo_event_draw":   // event 2 pays the prize of its reached target and moves to the next
				if (m["event_id"] == "2" && u.promoStep >= promoTargets.Length) { fail(s, type, 331); break; }
				if (m["event_id"] != "2" || !promoReady(u)) { fail(s, type, 2, "还没有达成目标"); break; }
				give(u, promoPrizes[u.promoStep].item, promoPrizes[u.promoStep].count);
				u.promoStep++;
				send(s, M(type, "events", J(new[] { promoBrief(u) })));
				changed(u);
				break;
			case "promo_event_action":
			case "promo_event_update":
				send(s, M(type, "events", J(new[] { new { eventId = "1", isReady = false, nowTarget = 0, nowProgress = 0 }, promoBrief(u) })));
				break;
			case "chests_activity":
				send(s, M(type, "is_open", 1, "info", J(new { id = "1", title = "宝箱", custom_title = 0, title_address = "", desc = "用钻石开宝箱",
					boxList = boxes.Select(b => new { b.id, name = b.id, desc = "", icon = "", custom_icon = 0, adderess = "", price = new { id = "DIAMOND", count = b.diamond },
						prize = b.prizes.Select(p => new { id = p, desc = p + " x1-3" }) }) })));
				break;
			case "chests_open":
			{
				var box = boxes.FirstOrDefault(b => b.id == m["chests_id"]);
				if (box.id == null) { fail(s, type, 2, "没有这个宝箱"); break; }
				if (u.diamond < box.diamond) { fail(s, type, 4); break; }
				u.diamond -= box.diamond;
				string item = box.prizes[random.Next(box.prizes.Length)];
				int n = random.Next(1, 4);
				give(u, item, n);
				send(s, M(type, "items", J(new[] { new { id = item, count = n } }), "weapons", "[]"));
				changed(u);
				break;
			}
			case "shop_skin_list":
				send(s, M(type, "list", J(skinPrices.GroupBy(p => p.skin).Select(g => new { skin_id = g.Key, skin_info = "炮台皮肤 " + g.Key, version = "100",
					skin_price = g.Select(p => new { price_id = p.price, price_title = p.days == 0 ? "永久" : p.days + "天", price_value = new[] { new { id = "DIAMOND", count = p.diamond } } }) }))));
				break;
			case "user_skin_list":
				send(s, M(type, "list", J(u.skins)));
				break;
			case "skin_buy":   // a bought skin waits in store until skin_change puts it on
			{
				var p = skinPrices.FirstOrDefault(x => x.price == m["price_id"]);
				if (p.price == null) { fail(s, type, 2, "没有这个价格"); break; }
				if (u.diamond < p.diamond) { fail(s, type, 4); break; }
				u.diamond -= p.diamond;
				Skin skin = new Skin { skin_pojo_id = newId(), skin_id = p.skin, price_id = p.price, is_permanent = p.days == 0 };
				u.skins.Add(skin);
				send(s, M(type, "list", J(new[] { new { status = 0, skin_info = skin } })));
				changed(u);
				break;
			}
			case "skin_change":   // activates and equips the skin; the others come off
			{
				Skin skin = u.skins.Find(x => x.skin_pojo_id == m["skin_pojo_id"]);
				if (skin == null) { fail(s, type, 2, "没有这个皮肤"); break; }
				if (!skin.is_active)
				{
					int days = skinPrices.First(x => x.price == skin.price_id).days;
					skin.is_active = true;
					skin.expire_date = days == 0 ? "" : DateTime.Now.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss");
				}
				List<Skin> modified = u.skins.Where(x => x.is_equiped || x == skin).ToList();
				foreach (Skin x in u.skins) x.is_equiped = x == skin;
				send(s, M(type, "list", J(modified.Select(x => new { status = 2, skin_info = x }))));
				if (u.room != null) toRoom(u.room, u, M(type, "user_id", u.puid, "skin_id", skin.skin_id));
				break;
			}
			case "battery_buy":
			{
				int b = int.Parse(m["battery_type"]);
				if (b < 0 || b >= batteryPrices.Length || u.armory.Contains(b)) { fail(s, type, 2, "不能购买这个炮台"); break; }
				if (u.diamond < batteryPrices[b]) { fail(s, type, 232); break; }
				u.diamond -= batteryPrices[b];
				u.armory.Add(b);
				u.armory.Sort();
				send(s, M(type, "battery_type", b));
				changed(u);
				break;
			}
			case "battery_exchange":
			{
				int b = int.Parse(m["battery_type"]);
				if (!u.armory.Contains(b)) { fail(s, type, 2, "没有这个炮台"); break; }
				u.battery = b;
				Msg r = M(type, "user_id", u.puid, "battery_type", b);
				if (u.room != null) toRoom(u.room, null, r);
				else send(s, r);
				break;
			}
			case "battery_upgrade":   // to the next gun value of the upgrade table only; pays its coin prize
			{
				var g = upgrades.FirstOrDefault(x => x.gun > u.maxGun);
				if (g.gun == 0 || g.gun != int.Parse(m["gun_value"])) { fail(s, type, 2, "炮值不对"); break; }
				if (u.diamond < g.diamond) { fail(s, type, 231); break; }
				u.diamond -= g.diamond;
				u.coin += g.coin;
				u.maxGun = g.gun;
				send(s, M(type, "gun_value", g.gun));
				changed(u);
				break;
			}
			case "chat":
				if (u.room != null) toRoom(u.room, null, M(type, "user_id", u.puid, "content", m["content"]));
				else send(s, M(type, "user_id", u.puid, "content", m["content"]));
				break;
			case "laba":
				if (u.diamond < SpeakerDiamond) { fail(s, type, 261); break; }
				u.diamond -= SpeakerDiamond;
				send(s, M(type));
				foreach (Session o in sessions.Where(x => x.user != null)) send(o, M("world_speaker", "name", u.name, "content", m["content"]));
				changed(u);
				break;
			case "room_count":   // users in the rooms of each SceneDetailType 0..7
				send(s, M(type, "counts", string.Join(",", Enumerable.Range(0, 8).Select(roomCount))));
				break;
			case "room_count_new":
				send(s, M(type, "list", J(Enumerable.Range(0, 10).Select(t => new { type = t, count = roomCount(t) }))));
				break;
			case "jackpot_pool":
				send(s, M(type, "item_id", JackpotItem, "count", 1, "progress", Math.Min(1f, shotCoins / 100f / JackpotTarget), "prize_pool", shotCoins / 100));
				break;
			case "system_config":
				send(s, M(type, "pk_open", 1, "grand_open", 1));
				break;
			case "market_exchange":   // item_type is the mart item's index; paid in torpedoes
			{
				int i = int.Parse(m["item_type"]) - 1;
				if (i < 0 || i >= martPrices.Length || !take(u, martPrices[i].item, martPrices[i].count)) { fail(s, type, 292); break; }
				send(s, M(type));
				break;
			}
			case "switch_scence_notify":
				send(s, M(type));
				break;
			case "is_bind_wx3D":   // the code the user sends to the official account to bind: the game id ("0" once bound, which happens in WeChat)
				send(s, M(type, "bind_code", u.puid));
				break;
			default:
				return false;
			}
			return true;
		}

		static int promoTarget(User u)
		{
			return u.promoStep < promoTargets.Length ? promoTargets[u.promoStep] : -1;
		}

		static bool promoReady(User u)
		{
			return u.promoStep < promoTargets.Length && u.kills >= promoTargets[u.promoStep];
		}

		static object promoBrief(User u)
		{
			return new { eventId = "2", isReady = promoReady(u), nowTarget = promoTarget(u), nowProgress = u.kills };
		}

		static int roomCount(int type)
		{
			return rooms.Where(r => r.type == type).Sum(r => r.seats.Count(x => x != null));
		}

		/// <summary>A screen barrage of the user's prize: type 1 (an item prize) to the players in the lobby and in rooms, type 2
		/// (the PK jackpot) to the players in rooms.</summary>
		static void barrage(User u, int type, string item, int count)
		{
			foreach (Session o in sessions.Where(x => x.user != null && (type == 1 || x.user.room != null)))
				send(o, M("barrage", "name", u.name, "barrage_type", type, "item_id", item, "item_num", count, "content", ""));
		}
	}
}

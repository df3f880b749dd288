// Stand-in for the game's socket server: the bank (safe box, charm dial, charm gifts), the two fish pools, the
// slot-machine mini game, the item exchange shop and the newbie seven-day promotion.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Msg = System.Collections.Generic.Dictionary<string, string>;

namespace GameServer
{
	public static partial class SocketServer
	{
		const int CharmGiftCoin = 1000;   // coin for each charm point given
		static readonly (string id, string desc, int worth, int limitNum)[] charmGifts = { ("1", "鲜花", 1000, 1), ("2", "香水", 5000, 1), ("3", "钻戒", 20000, 1) };   // CharmGiftInfo: worth in coin, limitNum the fewest given
		const int FoodDiamond = 2;        // diamonds for each missing fish food
		const int GrowMs = 60000, EarnMs = 60000, EarnCoin = 500, SpeedUpCoin = 1000, SpeedUpDiamond = 10;
		const int SwOdds = 10;
		static readonly string[] fries = { "FRY_A", "FRY_B", "FRY_C", "FRY_D", "FRY_E", "FRY_F", "FRY_G" };   // fry i hatches fishTypes[i % 4]
		static readonly (int capacity, int cost)[] poolPrices = { (4, 100), (6, 300) }, pondPrices = { (15, 100), (20, 300) };   // diamonds
		static readonly int[] slotSeconds = { 0, 15, 2, 8, 3 };   // stage 1 bets, 2 closed, 3 draw, 4 over
		static readonly int[] slotWorth = { 0, 20000, 100000, 500000, 1000000, 2000000, 4000000 };   // worth_type 1..6
		static readonly int[] slotOdds = { 0, 2, 3, 5, 8, 12, 20 }, slotWeights = { 0, 30, 20, 12, 8, 5, 3 };   // FISH_1..6
		static readonly (string id, string name, int cost, string category)[] exchangeShop = { ("EX1", "鱼雷", 10, "道具"), ("EX2", "话费10元", 100, "话费"), ("EX3", "京东卡50元", 500, "实物") };   // coupons
		static readonly int[] missionKills = { 10, 30, 50, 100, 200, 500, 1000 };   // one mission a day
		static readonly List<User> slotUsers = new List<User>();
		static readonly List<object> slotHistory = new List<object>();
		static int slotStage = 1;
		static DateTime slotNext = DateTime.Now.AddSeconds(slotSeconds[1]);

		class PoolFish
		{
			public string fryId, fishType, name = "", pkskill = "";
			public int stage, isEquip, isReceive, honor = 1, dust = 10, isOld, fryMark;
			public long time;
			[JsonIgnore] public DateTime readyAt;

			public PoolFish fresh()
			{
				time = Math.Max(0, (long)(readyAt - DateTime.Now).TotalMilliseconds);
				isReceive = time == 0 ? 1 : 0;
				return this;
			}
		}

		class PoundFish { public string fishType, passivityName = "", passivityDesc = "", foodType = "FISHFOOD", fryId; public int curHunger, fullHunger = 10, needFishFood = 10, saleValue = 500; public float property; }
		class Exchange { public string item_id, exchange_desc, status_desc = "处理中", time, error_desc = ""; public int status; }

		class Seven
		{
			public string sevenEventType, sevenEventId, loginPrize;
			public int seq, isUse = 1, buttonType, isActivity, progressBar, target;
			public object[] prize, makeupCost;
			[JsonIgnore] public string item;
			[JsonIgnore] public int count;
		}

		static bool onGame(Session s, string type, Msg m)
		{
			User u = s.user;
			switch (type)
			{
			case "safe_join":
			case "safe_left":
				send(s, M(type));
				break;
			case "safe_pwd_state":   // data 1: no password yet
				send(s, M(type, "result", J(new { code = 0, data = u.bankPwd == null ? 1 : 0 })));
				break;
			case "safe_pwd_modify":
				u.bankPwd = m["pwd"];
				send(s, M(type, "result", J(new { code = 0, data = "" })));
				break;
			case "sec_pwd_modify":
				u.bankPwd = m["pwd"];
				send(s, M(type));
				break;
			case "safe_coin_query":
				send(s, M(type, "charm", u.charm, "charm_dial_count", u.dials, "result", J(new { code = 0, data = new { score = u.coin, insurescore = u.bank } })));
				break;
			case "safe_coin_in":
			case "safe_coin_out":
			{
				int n = int.Parse(m["score"]);
				bool into = type == "safe_coin_in";
				string error = !into && m["pwd"] != u.bankPwd ? "密码错误" : n <= 0 || n > (into ? u.coin : u.bank) ? "金币不足" : null;
				if (error == null)
				{
					u.coin -= into ? n : -n;
					u.bank += into ? n : -n;
				}
				send(s, M(type, "result", J(new { code = 0, data = new { score = u.coin, insurescore = u.bank, errordescribe = error ?? (into ? "存入成功" : "取出成功") } })));
				if (error == null) changed(u);
				break;
			}
			case "charm_dial":   // spends the charm given; the prize grows with every 10 of it
			{
				int n = int.Parse(m["charm"]);
				string error = m["pwd"] != u.bankPwd ? "密码错误" : n <= 0 || n > u.charm ? "魅力值不足" : u.dials <= 0 ? "今日次数已用完" : null;
				if (error != null) { send(s, M(type, "status", 1, "desc", error)); break; }
				var p = dialPrizes[random.Next(dialPrizes.Length)];
				int got = p.count * Math.Max(1, n / 10);
				u.charm -= n;
				u.dials--;
				give(u, p.item, got);
				send(s, M(type, "status", 0, "dial_id", p.id, "count", got, "item_id", p.item));
				changed(u);
				break;
			}
			case "charm_gift":   // num of one of charmGifts, paid at its worth with the purse's coin (UIFriendInfoControl checks NowUser.coin); the receiver gets a charm point for each CharmGiftCoin of it
			{
				User to = find(m["receive_puid"]);
				var g = charmGifts.First(x => x.id == m["gift_id"]);
				int n = int.Parse(m["num"]);
				if (to == null || to == u) { fail(s, type, 222); break; }
				if (m["pwd"] != u.bankPwd) { fail(s, type, 2, "密码错误"); break; }
				if (n < g.limitNum || u.coin < n * g.worth) { fail(s, type, 3); break; }
				u.coin -= n * g.worth;
				to.charm += n * g.worth / CharmGiftCoin;
				send(s, M(type));
				changed(u);
				break;
			}
			case "fry_init":
				send(s, M(type, "fry_list", J(u.pool.Select(f => f.fresh())), "catalyst_list", J(new[] { new { item_id = "CATALYST",
					prize_list = new[] { SpeedUpCoin, SpeedUpDiamond, 0, 0 }, count = count(u, "CATALYST"), effect = "鱼苗立即长成" } }),
					"fry_pool_count", u.poolCap, "fishpond_price_list", J(poolPrices.Select(p => new { p.capacity, p.cost }))));
				break;
			case "fry_oper":
				poolAction(u, type, m);
				break;
			case "fishpond_upgrade":
			case "fishpond_new_upgrade":
			{
				bool old = type == "fishpond_upgrade";
				var next = (old ? poolPrices : pondPrices).FirstOrDefault(p => p.capacity > (old ? u.poolCap : u.pondCap));
				string error = next.capacity == 0 ? "鱼池已是最大" : u.diamond < next.cost ? "钻石不足" : null;
				if (error != null) { send(s, M(type, "status", old ? 2 : -99, "desc", error)); break; }
				u.diamond -= next.cost;
				if (old) u.poolCap = next.capacity;
				else u.pondCap = next.capacity;
				send(s, M(type, "status", 0, "fry_pool_count", next.capacity));
				changed(u);
				break;
			}
			case "fry_new_init":
				send(s, M(type, "fry_list", J(u.pond), "fishFeed_diamond", J(new[] { new { id = "FISHFOOD", count = FoodDiamond } }),
					"fish_food_list", J(new[] { new { id = "FISHFOOD", count = u.food } }), "fry_pool_count", u.pondCap, "fishpond_price_list", J(pondPrices.Select(p => new { p.capacity, p.cost }))));
				break;
			case "fry_new_use":   // hatches a fry item into a hungry fish
			{
				int i = Array.IndexOf(fries, m["fry_id"]);
				string error = u.pond.Count >= u.pondCap ? "鱼池已满" : i < 0 || !take(u, m["fry_id"], 1) ? "没有鱼苗" : null;
				if (error != null) { send(s, M(type, "status", -99, "desc", error)); break; }
				PoundFish f = new PoundFish { fryId = newId(), fishType = fishTypes[i % 4].id };
				u.pond.Add(f);
				send(s, M(type, "status", 0, "fry_id", m["fry_id"]));
				send(s, M("update_user_fry", "list", J(new[] { new { operType = 0, userFryNewDto = f } })));
				break;
			}
			case "fry_new_feed_one":
			case "fry_new_feed_all":   // fish food first, diamonds for what is missing
			{
				List<PoundFish> hungry = u.pond.Where(f => f.needFishFood > 0 && (type == "fry_new_feed_all" || f.fryId == m["user_fry_id"])).ToList();
				int need = hungry.Sum(f => f.needFishFood), food = Math.Min(need, u.food), diamonds = (need - food) * FoodDiamond;
				string error = hungry.Count == 0 ? "没有需要喂食的鱼" : u.diamond < diamonds ? "钻石不足" : null;
				if (error != null) { send(s, M(type, "status", -99, "desc", error)); break; }
				u.food -= food;
				u.diamond -= diamonds;
				foreach (PoundFish f in hungry)
				{
					f.curHunger = f.fullHunger;
					f.needFishFood = 0;
				}
				List<object> cost = new List<object> { new { id = "FISHFOOD", count = food } };
				if (diamonds > 0) cost.Add(new { id = "DIAMOND", count = diamonds });
				send(s, M(type, "status", 0, "cost", J(cost)));
				send(s, M("update_user_fry", "list", J(hungry.Select(f => new { operType = 2, userFryNewDto = f }))));
				if (diamonds > 0) changed(u);
				break;
			}
			case "fry_new_sale":
			{
				PoundFish f = u.pond.Find(x => x.fryId == m["user_fry_id"]);
				if (f == null) { send(s, M(type, "status", -99, "desc", "没有这条鱼")); break; }
				u.pond.Remove(f);
				u.coin += f.saleValue;
				send(s, M(type, "status", 0, "coin", f.saleValue));
				send(s, M("update_user_fry", "list", J(new[] { new { operType = 1, userFryNewDto = f } })));
				changed(u);
				break;
			}
			case "samllGame_into":
				if (!slotUsers.Contains(u)) slotUsers.Add(u);
				send(s, M(type, "status", 0, "game_type", m["game_type"]));
				break;
			case "smallGame_left":
				slotUsers.Remove(u);
				send(s, M(type));
				break;
			case "smallGame_bet_init":
				if (!slotUsers.Contains(u)) slotUsers.Add(u);
				send(s, M(type, "history", J(slotHistory), "bet_worth_list", J(Enumerable.Range(1, 6).Select(i => new { id = i.ToString(), count = slotWorth[i] })),
					"user_history_bet", J(u.bets.Select(b => new { id = b.Key, count = b.Value })), "cur_stage", slotStage, "next_time", msToNext()));
				break;
			case "smallGame_bet_put":   // bet_type: FISH_1..6 or SW; worth_type 1..6; only in stage 1
			{
				string at = m["bet_type"];
				int w = int.Parse(m["worth_type"]);
				if (slotStage != 1) { send(s, M(type, "status", -99, "desc", "现在不能押注")); break; }
				if (w < 1 || w > 6 || at != "SW" && !Enumerable.Range(1, 6).Any(i => at == "FISH_" + i)) { send(s, M(type, "status", -99, "desc", "押注不对")); break; }
				if (u.coin < slotWorth[w]) { send(s, M(type, "status", -2)); break; }
				u.coin -= slotWorth[w];
				u.bets[at] = bet(u, at) + slotWorth[w];
				send(s, M(type, "status", 0, "bet_type", at, "worth_type", w));
				changed(u);
				break;
			}
			case "smallGame_bet_cancel":   // gives the round's bets back
				if (slotStage != 1) { send(s, M(type, "status", -99, "desc", "现在不能取消")); break; }
				u.coin += u.bets.Values.Sum();
				u.bets.Clear();
				send(s, M(type, "status", 0));
				changed(u);
				break;
			case "exchange_list":
				send(s, M(type, "exchange_list", J(exchangeShop.Select(e => new { item_id = e.id, item_name = e.name, item_cost = e.cost, e.category, icon_url = "" })), "default_category", exchangeShop[0].category));
				break;
			case "check_exchange_item":
			case "item_exchange":   // pays coupons; the prize request waits in my_exchange_list
			{
				var e = exchangeShop.FirstOrDefault(x => x.id == m["item_id"]);
				string error = e.id == null ? "没有这个商品" : u.coupons < e.cost ? "奖券不足" : null;
				if (error != null || type == "check_exchange_item") { send(s, M(type, "status", error == null ? 0 : 1, "name", e.name ?? "", "need_num", e.cost, "desc", error ?? "")); break; }
				u.coupons -= e.cost;
				u.exchanges.Insert(0, new Exchange { item_id = e.id, exchange_desc = e.name + " " + m["name"] + " " + m["telephone"], time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
				send(s, M(type, "status", 0, "desc", "兑换成功"));
				changed(u);
				break;
			}
			case "my_exchange_list":
				send(s, M(type, "status", 0, "my_exchange_list", J(u.exchanges)));
				break;
			case "seven_init":
				send(s, M(type, "seven_switch", 1, "login_progress", loginDays(u) - 1, "seven_makeup_count", 0, "data", J(sevenEvents(u))));
				break;
			case "seven_oper":   // claims a reached day or mission
			{
				Seven e = sevenEvents(u).Find(x => x.sevenEventId == m["seven_event_id"]);
				if (e == null || e.buttonType != 2) { send(s, M(type, "status", 1, "desc", "还不能领取", "seven_makeup_count", 0)); break; }
				u.sevenClaimed.Add(e.sevenEventId);
				give(u, e.item, e.count);
				send(s, M(type, "status", 0, "desc", "领取成功", "seven_makeup_count", 0));
				send(s, M("seven_update", "data", J(sevenEvents(u).Find(x => x.sevenEventId == e.sevenEventId))));
				changed(u);
				break;
			}
			default:
				return false;
			}
			return true;
		}

		/// <summary>fry_oper of the old pool; action_type is PoolFishActionType, the list's status PoolFishUpdateStaus.</summary>
		static void poolAction(User u, string type, Msg m)
		{
			int action = int.Parse(m["action_type"]), status = 2;
			string v = m["value"], items = "", error = null;
			PoolFish f = u.pool.Find(x => x.fryId == m["fry_id"]);
			List<PoolFish> list = new List<PoolFish>();
			DateTime now = DateTime.Now;
			if (f == null && action != 0) error = "没有这条鱼";
			else switch (action)
			{
			case 0:   // Birth: value is the fry item
				if (u.pool.Count >= u.poolCap) error = "鱼池已满";
				else if (Array.IndexOf(fries, v) < 0 || !take(u, v, 1)) error = "没有鱼苗";
				else u.pool.Add(f = new PoolFish { fryId = newId(), fishType = fishTypes[Array.IndexOf(fries, v) % 4].id, readyAt = now.AddMilliseconds(GrowMs) });
				status = 0;
				break;
			case 1:   // Feed: value "catalyst,pay" (0 the item, 1 coin, 2 diamond): the fish is ready at once
			{
				string[] p = v.Split(',');
				string pay = p.Length > 1 ? p[1] : "";
				if (!(pay == "0" && take(u, p[0], 1) || pay == "1" && u.coin >= SpeedUpCoin || pay == "2" && u.diamond >= SpeedUpDiamond)) { error = "费用不足"; break; }
				if (pay == "1") u.coin -= SpeedUpCoin;
				if (pay == "2") u.diamond -= SpeedUpDiamond;
				f.readyAt = now;
				status = 7;
				break;
			}
			case 2:   // GrownUp
				if (f.stage != 0 || now < f.readyAt) { error = "还不能长大"; break; }
				f.stage = 1;
				f.readyAt = now.AddMilliseconds(EarnMs);
				status = 4;
				break;
			case 3:   // EarnMoney
				if (f.stage == 0 || now < f.readyAt) { error = "还不能收获"; break; }
				u.coin += EarnCoin;
				f.readyAt = now.AddMilliseconds(EarnMs);
				items = J(new { id = "COIN", count = EarnCoin });
				break;
			case 4:   // Equip: this adult fish only
				if (f.stage == 0) { error = "幼鱼不能装备"; break; }
				list.AddRange(u.pool.Where(x => x.isEquip == 1 && x != f));
				foreach (PoolFish x in u.pool) x.isEquip = x == f ? 1 : 0;
				break;
			case 5:   // Sale: its dust goes to the user
				u.pool.Remove(f);
				u.dust += f.dust;
				status = 1;
				break;
			case 6:   // ChangeName
				if (v != "") f.name = v;
				status = 8;
				break;
			case 7:   // ChangeMark
				f.fryMark = v == "1" ? 1 : 0;
				status = 9;
				break;
			default:
				error = "没有这个操作";
				break;
			}
			if (error != null) { fail(u.session, type, 2, error); return; }
			list.Add(f);
			send(u, M(type, "action_type", action, "value", v, "list", J(list.Select(x => new { status = x == f ? status : 2, userFryDto = x.fresh() })), "items", items));
			if (action == 1 || action == 3) changed(u);
		}

		static void tickSlots()
		{
			if (DateTime.Now < slotNext) return;
			slotStage = slotStage % 4 + 1;
			slotNext = DateTime.Now.AddSeconds(slotSeconds[slotStage]);
			if (slotStage == 3) drawSlots();
			foreach (User u in slotUsers) send(u, M("smallGame_bet_status", "bet_stage", slotStage, "next_time", msToNext()));
			if (slotStage == 4) foreach (User u in users.Values) u.bets.Clear();
		}

		/// <summary>Draws a fish by weight; one draw in five is double: a second fish pays too, and SW bets pay SwOdds.</summary>
		static void drawSlots()
		{
			int k = slotPick(), k2 = k;
			bool twice = random.Next(5) == 0;
			if (twice) k2 = slotPick();
			object res = new { betSysPrizeKey = "FISH_" + k, betPrizeDoubleKey = "FISH_" + k2, doubleFlag = twice ? 1 : 0 };
			slotHistory.Insert(0, res);
			if (slotHistory.Count > 10) slotHistory.RemoveAt(10);
			int swAll = users.Values.Sum(x => bet(x, "SW"));
			foreach (User u in users.Values.Where(x => x.bets.Count > 0))
			{
				int win = bet(u, "FISH_" + k) * slotOdds[k] + (twice ? bet(u, "FISH_" + k2) * slotOdds[k2] : 0), sw = twice ? bet(u, "SW") * SwOdds : 0;
				u.coin += win + sw;
				send(u, M("smallGame_bet_openPrize", "res", J(new { betPrizeWorth = win, doubleFlag = twice ? 1 : 0, swFlag = bet(u, "SW") > 0 ? 1 : 0, swPrizeWorth = sw, swSysPrizeWorth = swAll })));
				changed(u);
			}
			foreach (User u in slotUsers) send(u, M("smallGame_bet_res", "res", J(res)));
		}

		static int slotPick()
		{
			int n = random.Next(slotWeights.Sum()), k = 1;
			while ((n -= slotWeights[k]) >= 0) k++;
			return k;
		}

		static int bet(User u, string at)
		{
			int n;
			u.bets.TryGetValue(at, out n);
			return n;
		}

		static long msToNext()
		{
			return Math.Max(0, (long)(slotNext - DateTime.Now).TotalMilliseconds);
		}

		static int loginDays(User u)
		{
			return Math.Min(7, (DateTime.Today - u.created).Days + 1);
		}

		/// <summary>Seven login days (reached by the days since the account was made) and seven fish-killing missions; seq counts from 0.</summary>
		static List<Seven> sevenEvents(User u)
		{
			List<Seven> list = new List<Seven>();
			for (int i = 1; i <= 7; i++) list.Add(seven(u, "SEVENLOGIN", "L" + i, i, 1, i <= loginDays(u) ? 1 : 0, "COIN", 1000 * i, "第" + i + "天"));
			for (int i = 1; i <= missionKills.Length; i++) list.Add(seven(u, "SEVENDROPFISH", "M" + i, i, missionKills[i - 1], Math.Min(u.kills, missionKills[i - 1]), "DIAMOND", 5 * i, "捕鱼" + missionKills[i - 1] + "条"));
			return list;
		}

		static Seven seven(User u, string kind, string id, int seq, int target, int progress, string item, int n, string desc)
		{
			bool done = progress >= target;
			return new Seven { sevenEventType = kind, sevenEventId = id, seq = seq - 1, target = target, progressBar = progress, isActivity = done ? 1 : 0,
				buttonType = u.sevenClaimed.Contains(id) ? 4 : done ? 2 : kind == "SEVENLOGIN" ? 0 : 1, prize = new object[] { new { id = item, count = n } },
				makeupCost = new object[] { new { id = "DIAMOND", count = 10 } }, loginPrize = desc, item = item, count = n };
		}
	}
}

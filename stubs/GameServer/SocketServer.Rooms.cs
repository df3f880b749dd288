// Stand-in for the game's socket server: the rooms (four seats; fish sent along paths at intervals, killed by hits),
// shooting, torpedoes, skills, the lottery, the in-room prizes, and the PvP and PK sign-up queues.
using System;
using System.Collections.Generic;
using System.Linq;
using Msg = System.Collections.Generic.Dictionary<string, string>;

namespace GameServer
{
	public static partial class SocketServer
	{
		// The fish of GameDatabase.fishInfoes (src/Assets/Resources/Database/GameDatabase.json): id, multiplier (its value: a hit
		// kills with probability 1/multiplier and pays gun value x multiplier), and whether it is a prize fish (isPrizeFish: its
		// kills count towards the lottery). Fish of multiplier 5 or less swim in threes along path G01, the others alone along P01..P04.
		static readonly (string id, int mult, bool prize)[] fishTypes = { ("F001", 2, false), ("F002", 3, false), ("F003", 4, false), ("F004", 5, false),
			("F005", 8, false), ("F006", 10, false), ("F007", 15, false), ("F008", 20, false), ("F009", 40, false), ("F010", 80, true), ("F011", 120, true), ("F012", 200, true) };
		static readonly (string id, int mult, bool prize)[] pkFishTypes = { ("F020", 2, false), ("F021", 10, false), ("F022", 30, false), ("F024", 50, true) };   // PK rooms 5..8
		static readonly string[] paths = { "P01", "P02", "P03", "P04" };
		// the lotteries of GameDatabase.lotteryInfoes, lottery_type 1..6: prize-fish pay needed, and the prizes drawn from
		static readonly (int pool, int coin, int diamond, string torpedo)[] lotteries = { (5000, 1000, 2, "TORPEDO_1"), (20000, 4000, 4, "TORPEDO_2"),
			(50000, 10000, 6, "TORPEDO_3"), (100000, 20000, 8, "TORPEDO_4"), (500000, 100000, 10, "TORPEDO_5"), (1000000, 200000, 12, "TORPEDO_6") };
		// GameDatabase.pvpSignUpInfoes: index, room type, sign-up fee; requirePlayer is 4 for all
		static readonly (int index, int room, string item, int fee)[] pvpInfos = { (5, 9, "COIN", 10000), (6, 5, "COIN", 0), (7, 6, "TICKET_PK_ENTRY", 1), (8, 7, "COIN", 100000) };
		// GameDatabase.pveSkillInfoes, skill_type 1..4: the item, its duration, its diamond cost without the item, and whether it is a switch
		static readonly (string item, int ts, int diamond, int asSwitch)[] skills = { ("TOOLSLOCK", 30, 2, 0), ("TOOLSAUTO", -1, 0, 1), ("TOOLSRAGE", 30, 5, 0), ("TOOLSDIAMOND", -1, 1, 1) };
		const int LotteryHits = 1;   // prize fish killed for a draw: one, so that a play reaches its draw soon
		const int SpawnMs = 1500, FishLifeMs = 40000, MaxFish = 40;
		const int OnlinePrizeMs = 3000, OnlinePrizeCoin = 500;
		const int BriberyShots = 10, BriberyCoin = 1000, HelpCoin = 1000;
		const int TorpedoCoin = 100;   // per fish multiplier and torpedo level
		const int MatchPlayers = 4;
		const string SkillLayout = "Lock|0,Auto|0,Rage|0,Torpedo|0,Triple|0,Mutiple|0,Diamond|0";
		const string TorpedoHitCount = "3,4,5,6,8,10";   // fish a torpedo of each level (TORPEDO_1..6) may hit

		static readonly List<Room> rooms = new List<Room>();
		static readonly Dictionary<string, List<User>> queues = new Dictionary<string, List<User>>();   // "pvp<sign-up index>", "pk<room type>"

		class Room
		{
			public int type;
			public User[] seats = new User[4];
			public Dictionary<string, Fish> fish = new Dictionary<string, Fish>();
			public DateTime nextSpawn;
			public int tide;   // the fish tide (SocketServer.Tides.cs): 0 none, 1 coming, 2 on
			public DateTime tideAt = DateTime.Now.AddMilliseconds(TideEvery);   // its next step
		}

		class Fish { public int mult; public bool prize; public DateTime gone; }

		static bool onRoom(Session s, string type, Msg m)
		{
			User u = s.user;
			Room r = u.room;
			switch (type)
			{
			case "check_into_ship":
			case "into_ship":
			{
				int t = int.Parse(m["room_type"]);
				if (t < 0 || t > 9) { fail(s, type, 2, "没有这种房间"); break; }
				if (type == "check_into_ship") { send(s, M(type, "room_type", t)); break; }
				leaveRoom(u);
				r = rooms.Find(x => x.type == t && x.seats.Contains(null));
				if (r == null) rooms.Add(r = new Room { type = t });
				int seat = Array.IndexOf(r.seats, null);
				List<Msg> others = r.seats.Where(x => x != null).Select(x => record(x, new Msg { ["seat"] = x.seat.ToString() })).ToList();
				r.seats[seat] = u;
				u.room = r;
				u.seat = seat;
				u.bullets.Clear();
				u.torpedoSigns.Clear();
				send(s, M(type, "seat", seat, "users", J(others), "skill_layout", SkillLayout, "rage_on", 0, "diamond_on", 0, "torpedo_hit_count", TorpedoHitCount, "tide_time", r.tide == 2 ? (int)(r.tideAt - DateTime.Now).TotalMilliseconds : 0));
				toRoom(r, u, record(u, M("user_join", "seat", seat)));
				u.onlineReady = false;
				u.onlineAt = DateTime.Now.AddMilliseconds(OnlinePrizeMs);
				send(s, M("online_prize", "prize_status", 1, "coin", OnlinePrizeCoin, "time", OnlinePrizeMs));
				send(s, briberyStatus(u));
				break;
			}
			case "left_ship":
				leaveRoom(u);
				send(s, M(type));
				break;
			case "shoot":   // costs the gun value; the others in the room see it
			{
				if (r == null) { fail(s, type, 2, "不在房间里"); break; }
				int gun = int.Parse(m["bullet_type"]);
				if (gun <= 0 || u.coin < gun) { fail(s, type, 3); offerHelp(u); break; }
				if (!pkShot(u, r)) break;
				u.coin -= gun;
				u.bullets[m["bullet_id"]] = gun;
				u.shots++;
				shotCoins += gun;
				toRoom(r, u, M(type, "user_id", u.puid, "bullet_type", gun, "direction", m["direction"], "bullet_id", m["bullet_id"]));
				changed(u);
				if (u.shots == BriberyShots) send(s, briberyStatus(u));
				if (u.coin < gun) offerHelp(u);
				break;
			}
			case "lock_fish":
				if (r != null) toRoom(r, u, M(type, "user_id", u.puid, "fish_id", m["fish_id"]));
				break;
			case "rage_fire":
				send(s, M(type));
				break;
			case "hit":   // answered only when the fish dies
			{
				int gun;
				Fish f;
				string bullet = m["bullet_id"], id = m["fish_id"];
				if (r == null || !u.bullets.TryGetValue(bullet, out gun)) break;
				u.bullets.Remove(bullet);
				if (!r.fish.TryGetValue(id, out f) || random.Next(f.mult) != 0) break;
				r.fish.Remove(id);
				int coin = gun * f.mult;
				u.coin += coin;
				u.kills++;
				Msg dead = M(type, "user_id", u.puid, "fish_id", id, "coin", coin, "diamond", 0, "items", "[]");
				pkKill(u, r, id, f.mult);
				if (f.prize)
				{
					u.fishHit++;
					u.fishPrize += coin;
					lotteryData(u, dead);
				}
				toRoom(r, null, dead);
				changed(u);
				break;
			}
			case "shoot_torpedo":   // uses up one torpedo item (TORPEDO_1..6)
				if (r == null) { fail(s, type, 2, "不在房间里"); break; }
				if (!take(u, m["torpedo_type"], 1)) { fail(s, type, 5); break; }
				u.torpedoSigns[m["torpedo_sign"]] = m["torpedo_type"];
				u.torpedoes++;
				toRoom(r, u, M(type, "user_id", u.puid, "torpedo_type", m["torpedo_type"], "direction", m["direction"], "torpedo_sign", m["torpedo_sign"]));
				send(s, items(u));
				break;
			case "hit_torpedo":   // kills every listed fish still swimming; its prize fish count towards the lottery
			{
				string torpedo;
				if (r == null || !u.torpedoSigns.TryGetValue(m["torpedo_sign"], out torpedo)) break;
				u.torpedoSigns.Remove(m["torpedo_sign"]);
				int level = int.Parse(torpedo.Substring(torpedo.LastIndexOf('_') + 1)), coin = 0;
				List<string> dead = new List<string>();
				int prizeHits = u.fishHit;
				foreach (string id in m["fish_ids"].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					Fish f;
					if (!r.fish.TryGetValue(id, out f)) continue;
					coin += f.mult * level * TorpedoCoin;
					r.fish.Remove(id);
					dead.Add(id);
					if (!f.prize) continue;
					u.fishHit++;
					u.fishPrize += f.mult * level * TorpedoCoin;
				}
				u.coin += coin;
				u.kills += dead.Count;
				Msg reply = M(type, "user_id", u.puid, "fish_ids", string.Join(",", dead), "coin", coin, "ext_coin", 0);
				if (u.fishHit != prizeHits) lotteryData(u, reply);
				toRoom(r, null, reply);
				changed(u);
				break;
			}
			case "skill_use":   // uses up the skill's item, or diamonds without one
			case "skill_cancel":
			{
				int st = int.Parse(m["skill_type"]);
				if (st < 1 || st > 4) { fail(s, type, 2, "没有这个技能"); break; }
				if (type == "skill_use" && !take(u, skills[st - 1].item, 1))
				{
					if (u.diamond < skills[st - 1].diamond) { fail(s, type, 251); break; }
					u.diamond -= skills[st - 1].diamond;
					changed(u);
				}
				Msg reply = M(type, "user_id", u.puid, "skill_type", st);
				if (r != null) toRoom(r, null, reply);
				else send(s, reply);
				break;
			}
			case "skill_info":
				send(s, M(type, "infos", J(skills.Select(k => new { itemId = k.item, k.ts, k.diamond, server = 1, k.asSwitch, renew = 0 }))));
				break;
			case "lottery":   // after LotteryHits prize fish whose pay reaches the lottery's pool: one of its prizes at random, announced by a barrage
			{
				var l = lotteries[int.Parse(m["lottery_type"]) - 1];
				if (u.fishHit < LotteryHits || u.fishPrize < l.pool) { fail(s, type, 2, "奖金鱼击杀不足"); break; }
				int pick = random.Next(3);
				u.fishHit = 0;
				u.fishPrize = 0;
				string prize = pick == 0 ? "COIN" : pick == 1 ? "DIAMOND" : l.torpedo;
				int n = pick == 0 ? l.coin : pick == 1 ? l.diamond : 1;
				give(u, prize, n);
				send(s, lotteryData(u, M(type, "coin", pick == 0 ? n : 0, "diamond", pick == 1 ? n : 0, "item", pick == 2 ? prize : "NULL")));
				changed(u);
				if (pick == 2) send(s, items(u));
				barrage(u, 1, prize, n);
				break;
			}
			case "online_prize_get":   // ready OnlinePrizeMs after entering a room or after the last one
				if (!u.onlineReady || m["id"] != u.onlineId) { fail(s, type, 302); break; }
				u.coin += OnlinePrizeCoin;
				u.onlineReady = false;
				u.onlineAt = DateTime.Now.AddMilliseconds(OnlinePrizeMs);
				send(s, M(type));
				send(s, M("online_prize", "prize_status", 1, "coin", OnlinePrizeCoin, "time", OnlinePrizeMs));
				changed(u);
				break;
			case "bribery_receive":   // once, after BriberyShots shots
				if (u.briberyGot) { fail(s, type, 301); break; }
				if (u.shots < BriberyShots) { fail(s, type, 302); break; }
				u.briberyGot = true;
				u.coin += BriberyCoin;
				send(s, M(type));
				send(s, briberyStatus(u));
				changed(u);
				break;
			case "receive_help_coin":   // the token of the last help_coin offer
				if (u.helpToken == null || m["token"] != u.helpToken) { fail(s, type, 2, "没有可领的救济金"); break; }
				u.helpToken = null;
				u.helpLeft--;
				u.coin += HelpCoin;
				send(s, M(type, "coin", HelpCoin));
				changed(u);
				break;
			case "signup_pvp":   // pvp_type is the index of the sign-up info; MatchPlayers signed up start together
			case "signup_grand":
			{
				var p = pvpInfos.First(x => type == "signup_grand" ? x.room == 9 : x.index == int.Parse(m["pvp_type"]));
				List<User> q = queue("pvp" + p.index);
				if (!q.Contains(u))
				{
					if (!pay(u, p.item, p.fee)) { fail(s, type, type == "signup_grand" ? 204 : 202); break; }
					q.Add(u);
				}
				foreach (User x in q) send(x, M(type, "count", q.Count));
				if (q.Count < MatchPlayers) break;
				foreach (User x in q) send(x, M("pvp_ready", "pvp_type", p.index));
				foreach (User x in q) pvpMatched[x] = p.index;
				q.Clear();
				break;
			}
			case "signup_pvp_cancel":   // gives the fee back
			{
				var p = pvpInfos.First(x => x.index == int.Parse(m["pvp_type"]));
				List<User> q = queue("pvp" + p.index);
				if (q.Remove(u)) give(u, p.item, p.fee);
				send(s, M(type, "count", q.Count));
				foreach (User x in q) send(x, M("signup_pvp", "count", q.Count));
				changed(u);
				break;
			}
			case "pvp_grand_query":   // the day's list is the first three signed up for the grand match
			{
				List<User> q = queue("pvp5");
				IEnumerable<string> names = q.Take(3).Select(x => x.name).Concat(Enumerable.Repeat("NULL", 3)).Take(3);
				send(s, M(type, "self_score", 0, "self_index", q.IndexOf(u) + 1, "sign_up_fee", pvpInfos[0].fee, "is_open", 1, "week_champ_name", "NULL", "week_champ_score", 0,
					"month", DateTime.Now.Month, "day", DateTime.Now.Day, "day_name_list", string.Join(",", names), "day_score_list", "0,0,0"));
				break;
			}
			case "pk_match_check_ticket":   // the PK rooms 5..7 and their fees; status -1 lacks the coin, -2 the ticket
				send(s, M(type, "list", J(pvpInfos.Skip(1).Select(p => new { roomType = p.room, type = p.room, tickets = new[] { new { id = p.item, count = p.fee } },
					status = has(u, p.item, p.fee) ? 0 : p.item == "COIN" ? -1 : -2, pvpSignupInfoIndex = p.index, count = p.item == "COIN" ? u.coin : count(u, p.item), desc = "", roomMinDesc = "" }))));
				break;
			case "pk_match_apply":   // MatchPlayers signed up for one room type are matched
			case "pk_match_cancel":   // gives the fee back
			{
				var p = pvpInfos.First(x => x.room == int.Parse(m["room_type"]));
				List<User> q = queue("pk" + p.room);
				if (type == "pk_match_cancel")
				{
					if (q.Remove(u)) give(u, p.item, p.fee);
				}
				else if (!q.Contains(u))
				{
					if (!pay(u, p.item, p.fee)) { fail(s, type, p.item == "COIN" ? 3 : 5); break; }
					q.Add(u);
				}
				send(s, M(type));
				changed(u);
				if (q.Count < MatchPlayers) break;
				foreach (User x in q) send(x, M("pk_match_done"));
				foreach (User x in q) pvpMatched.Remove(x);
				q.Clear();
				break;
			}
			case "pk_match_ready":
				pkReady(u, r);
				send(s, M(type, "prepare_time", 5, "energy_level", "30,60,100"));
				break;
			case "pk_skill_use":   // the match's own rules (SocketServer.PK.cs)
				pkSkill(s, u, r, m);
				break;
			default:
				return false;
			}
			return true;
		}

		static void tickRooms()
		{
			DateTime now = DateTime.Now;
			tickMatches();
			foreach (Room r in rooms)
			{
				foreach (string id in r.fish.Where(f => f.Value.gone <= now).Select(f => f.Key).ToList()) r.fish.Remove(id);
				if (!tickTide(r, now) && now >= r.nextSpawn && r.fish.Count < MaxFish)
				{
					var kinds = r.type >= 5 && r.type <= 8 ? pkFishTypes : fishTypes;
					var t = kinds[random.Next(kinds.Length)];
					string[] ids = new string[t.mult <= 5 ? 3 : 1];
					for (int i = 0; i < ids.Length; i++) r.fish[ids[i] = newId()] = new Fish { mult = t.mult, prize = t.prize, gone = now.AddMilliseconds(FishLifeMs) };
					toRoom(r, null, M("fish_create", "fish_type", t.id, "path_id", ids.Length == 3 ? "G01" : paths[random.Next(paths.Length)],
						"fish_ids", string.Join(",", ids), "fish_signs", string.Join(",", ids.Select(_ => "0"))));
					r.nextSpawn = now.AddMilliseconds(SpawnMs);
				}
				foreach (User u in r.seats)
				{
					if (u == null || u.onlineReady || now < u.onlineAt) continue;
					u.onlineReady = true;
					u.onlineId = newId();
					send(u, M("online_prize", "prize_status", 2, "id", u.onlineId));
				}
			}
		}

		static void leaveRoom(User u)
		{
			Room r = u.room;
			if (r == null) return;
			r.seats[u.seat] = null;
			u.room = null;
			toRoom(r, null, M("user_left", "user_id", u.puid));
			if (r.seats.All(x => x == null)) rooms.Remove(r);
		}

		static void toRoom(Room r, User except, Msg m)
		{
			foreach (User x in r.seats) if (x != null && x != except) send(x, m);
		}

		/// <summary>A user who cannot pay the shot gets a help_coin offer, HelpCoin a time, three times.</summary>
		static void offerHelp(User u)
		{
			if (u.helpToken != null || u.helpLeft <= 0) return;
			u.helpToken = Guid.NewGuid().ToString("N");
			send(u, M("help_coin", "value", HelpCoin, "count", u.helpLeft, "token", u.helpToken));
		}

		/// <summary>Adds the user's lottery counters, under the user record's names, to a message that changes them.</summary>
		static Msg lotteryData(User u, Msg m)
		{
			return with(m, "coin_fish_hit", u.fishHit, "coin_fish_prize", u.fishPrize, "coin_fish_hit_limit", LotteryHits);
		}

		static Msg briberyStatus(User u)
		{
			return M("bribery_status", "prize_status", u.briberyGot ? 3 : u.shots >= BriberyShots ? 2 : 1, "now_bullet", Math.Min(u.shots, BriberyShots), "max_bullet", BriberyShots, "time", 0);
		}

		static bool has(User u, string item, int n)
		{
			return (item == "COIN" ? u.coin : item == "DIAMOND" ? u.diamond : count(u, item)) >= n;
		}

		static bool pay(User u, string item, int n)
		{
			if (!has(u, item, n)) return false;
			give(u, item, -n);
			return true;
		}

		static List<User> queue(string key)
		{
			List<User> q;
			if (!queues.TryGetValue(key, out q)) queues[key] = q = new List<User>();
			return q;
		}
	}
}

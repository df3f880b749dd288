// Stand-in for the game's socket server: the PK match in a PK room (rooms 5..8), as the PK and PvP fast matches play it.
// The match starts with the first pk_match_ready of the room and lasts PKMatchSeconds: each shot costs 1 hp, a player with
// no hp left is dead; a kill scores the fish's multiplier (twice under PK_DOUBLE) and as much energy; every PKSkillKills-th
// kill drops a PK skill. At half time the fish speed up; at the end the players still in the room get pk_scene_end and
// their result: PK players the rank by score with the prizes of the room's rewardList (and the winner the jackpot dial and
// the jackpot's draw against the pool, hit at JackpotChance: the pool's item, the pool emptied, a barrage to the players in
// rooms), PvP players pvp_end with the prize by mail.
using System;
using System.Collections.Generic;
using System.Linq;
using Msg = System.Collections.Generic.Dictionary<string, string>;

namespace GameServer
{
	public static partial class SocketServer
	{
		/// <summary>The length of a PK match in seconds; a test may set it short.</summary>
		public static int PKMatchSeconds = DefaultPKMatchSeconds;
		const int DefaultPKMatchSeconds = 180;
		/// <summary>The chance that the winner's jackpot draw hits the pool; a test may set it.</summary>
		public static double JackpotChance = DefaultJackpotChance;
		const double DefaultJackpotChance = 0.1;
		/// <summary>A player's every PKSkillKills-th kill drops a PK skill; a test may set it lower.</summary>
		public static int PKSkillKills = DefaultPKSkillKills;
		const int DefaultPKSkillKills = 3;
		const int PKHp = 100, PKSkillsHeld = 3, PKFreezeSeconds = 3, PKDoubleSeconds = 10, PKSkillCd = 10;
		static readonly int[] pkEnergyLevels = { 30, 60, 100 };   // pk_match_ready's energy_level
		static readonly string[] pkSkillNames = { "PK_FREEZE", "PK_SHIELD", "PK_DOUBLE" };   // GameDatabase.pkSkillInfoes
		// GameDatabase.pvpSignUpInfoes' rewardList by sign-up index: ranks 1..3
		static readonly Dictionary<int, (string item, int count)[]> pkRewards = new Dictionary<int, (string, int)[]> {
			[5] = new[] { ("DIAMOND", 100), ("DIAMOND", 50), ("DIAMOND", 20) }, [6] = new[] { ("TICKET_PK_FRAG", 3), ("TICKET_PK_FRAG", 2), ("TICKET_PK_FRAG", 1) },
			[7] = new[] { ("COIN", 50000), ("COIN", 20000), ("COIN", 10000) }, [8] = new[] { ("COIN", 300000), ("COIN", 100000), ("COIN", 50000) } };
		static readonly (string id, string item, int count)[] jackpotDial = { ("1", "COIN", 1000), ("2", "DIAMOND", 5), ("3", "TORPEDO_1", 1), ("4", "COIN", 5000), ("5", "TORPEDO_3", 1), ("6", "COIN", 10000) };
		static readonly Dictionary<Room, Match> matches = new Dictionary<Room, Match>();
		static readonly Dictionary<User, int> pvpMatched = new Dictionary<User, int>();   // players matched by signup_pvp: their sign-up index

		class Match
		{
			public DateTime end;
			public bool halfTime;
			public int lastSecond = -1;
			public Dictionary<User, Fighter> fighters = new Dictionary<User, Fighter>();
		}

		class Fighter
		{
			public int seat, hp = PKHp, score, energy, kills;
			public bool dead, shield;
			public DateTime frozenUntil, doubleUntil;
			public List<string> skills = new List<string>();
		}

		/// <summary>The player in the room's match; null outside one.</summary>
		static Fighter fighter(User u, Room r, out Match match)
		{
			Fighter f = null;
			if (r != null && matches.TryGetValue(r, out match)) match.fighters.TryGetValue(u, out f);
			else match = null;
			return f;
		}

		/// <summary>pk_match_ready: the room's match starts with its first player ready; each player joins it.</summary>
		static void pkReady(User u, Room r)
		{
			Match match;
			if (r == null) return;
			if (!matches.TryGetValue(r, out match)) matches[r] = match = new Match { end = DateTime.Now.AddSeconds(PKMatchSeconds) };
			if (!match.fighters.ContainsKey(u)) match.fighters[u] = new Fighter { seat = u.seat };
		}

		/// <summary>A shot in a match costs 1 hp; none from a dead or frozen player, or after the end.</summary>
		static bool pkShot(User u, Room r)
		{
			Match match;
			Fighter f = fighter(u, r, out match);
			if (f == null) return true;
			if (f.dead || DateTime.Now < f.frozenUntil || DateTime.Now >= match.end) return false;
			f.hp--;
			toRoom(r, null, M("pk_hp", "user_id", u.puid, "hp", f.hp));
			if (f.hp > 0) return true;
			f.dead = true;
			toRoom(r, null, M("pk_dead", "user_id", u.puid));
			if (match.fighters.Values.All(x => x.dead)) match.end = DateTime.Now;
			return true;
		}

		/// <summary>A kill in a match: its score and energy; every PKSkillKills-th kill drops a skill (before the fish dies).</summary>
		static void pkKill(User u, Room r, string fishId, int mult)
		{
			Match match;
			Fighter f = fighter(u, r, out match);
			if (f == null) return;
			f.score += DateTime.Now < f.doubleUntil ? 2 * mult : mult;
			f.energy = Math.Min(pkEnergyLevels.Last(), f.energy + mult);
			toRoom(r, null, M("pk_energy", "user_id", u.puid, "energy", f.energy));
			if (f.kills++ % PKSkillKills != 0 || f.skills.Count >= PKSkillsHeld) return;
			string skill = pkSkillNames[random.Next(pkSkillNames.Length)];
			f.skills.Add(skill);
			toRoom(r, null, M("pk_skill_drop", "user_id", u.puid, "fish_id", fishId, "skill_name", skill));
			toRoom(r, null, M("pk_skill_list", "user_id", u.puid, "skill_list", string.Join(",", f.skills)));
		}

		/// <summary>pk_skill_use of a skill the player holds: PK_FREEZE stops the others' guns (a shield takes it instead),
		/// PK_SHIELD guards the caster, PK_DOUBLE doubles the caster's score for a while.</summary>
		static void pkSkill(Session s, User u, Room r, Msg m)
		{
			Match match;
			Fighter f = fighter(u, r, out match);
			string skill = m["skill_name"];
			if (f == null || f.dead || !f.skills.Remove(skill)) { fail(s, "pk_skill_use", 2, "没有这个技能"); return; }
			List<User> victims = new List<User>();
			if (skill == "PK_FREEZE")
			{
				foreach (var x in match.fighters.Where(x => x.Key != u && !x.Value.dead && x.Key.room == r))
				{
					victims.Add(x.Key);
					if (x.Value.shield)
					{
						x.Value.shield = false;
						toRoom(r, null, M("pk_buffer_remove", "user_id", x.Key.puid, "skill_name", "PK_SHIELD"));
						continue;
					}
					x.Value.frozenUntil = DateTime.Now.AddSeconds(PKFreezeSeconds);
					toRoom(r, null, M("pk_buffer_add", "user_id", x.Key.puid, "skill_name", skill, "caster_id", u.puid, "duration", PKFreezeSeconds));
				}
			}
			else
			{
				victims.Add(u);
				if (skill == "PK_SHIELD") f.shield = true;
				else f.doubleUntil = DateTime.Now.AddSeconds(PKDoubleSeconds);
				toRoom(r, null, M("pk_buffer_add", "user_id", u.puid, "skill_name", skill, "caster_id", u.puid, "duration", skill == "PK_SHIELD" ? 0 : PKDoubleSeconds));
			}
			toRoom(r, null, M("pk_skill_use", "user_id", u.puid, "skill_name", skill, "victims", string.Join(",", victims.Select(x => x.puid)), "cd", PKSkillCd));
			toRoom(r, null, M("pk_skill_list", "user_id", u.puid, "skill_list", string.Join(",", f.skills)));
		}

		/// <summary>Each tick: the time left, the half-time stage, and the end of every match.</summary>
		static void tickMatches()
		{
			foreach (var pair in matches.ToList())
			{
				Room r = pair.Key;
				Match match = pair.Value;
				int left = Math.Max(0, (int)Math.Ceiling((match.end - DateTime.Now).TotalSeconds));
				if (left != match.lastSecond) toRoom(r, null, M("pk_time", "end_time", match.lastSecond = left));
				if (!match.halfTime && left * 2 <= PKMatchSeconds)
				{
					match.halfTime = true;
					toRoom(r, null, M("pk_scene_state", "state", 1));
				}
				if (left == 0) endMatch(r, match);
			}
		}

		/// <summary>Ranks the players by score (then hp), gives the prizes of the room's rewardList, and sends the results; the room
		/// takes no new players.</summary>
		static void endMatch(Room r, Match match)
		{
			matches.Remove(r);
			rooms.Remove(r);
			var ranked = match.fighters.OrderByDescending(x => x.Value.score).ThenByDescending(x => x.Value.hp).ToList();
			int index = pvpInfos.First(p => p.room == r.type).index;
			if (ranked.Count > 0 && pvpMatched.TryGetValue(ranked[0].Key, out int pvp)) index = pvp;
			var rewards = pkRewards[index];
			var results = ranked.Select((x, i) => new { seq = i + 1, shipNum = x.Value.seat, pkScore = x.Value.score, groove = pkEnergyLevels.Count(l => x.Value.energy >= l),
				userName = x.Key.name, userId = x.Key.puid, prizes = rewards.Skip(i).Take(1).Select(p => new { id = p.item, p.count }), hp = x.Value.hp, isFirstWin = false }).ToList();
			var dial = jackpotDial[random.Next(jackpotDial.Length)];
			bool hit = random.NextDouble() < JackpotChance;   // the winner's draw: status 0 a hit, 1 a miss
			for (int i = 0; i < ranked.Count; i++)
			{
				User u = ranked[i].Key;
				bool seated = u.room == r, won = i == 0 && ranked[i].Value.score > 0, byMail = pvpMatched.Remove(u);
				if (seated) send(u, M("pk_scene_end"));
				if (byMail)
				{
					if (i < rewards.Length) u.mails.Insert(0, new Mail { id = newId(), emailTitle = "PVP赛果", emailContent = "第" + (i + 1) + "名", betweenTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
						sendName = "系统", sendUserId = "0", sendPuid = "0", recName = u.name, recUserId = u.puid, items = J(results[i].prizes) });
					if (seated) send(u, M("pvp_end"));
					continue;
				}
				if (i < rewards.Length) give(u, rewards[i].item, rewards[i].count);
				if (won) give(u, dial.item, dial.count);
				if (won && hit)
				{
					give(u, JackpotItem, 1);
					shotCoins = 0;
					barrage(u, 2, JackpotItem, 1);
					send(u, items(u));
				}
				if (seated) send(u, M("pk_result", "result", J(new { list = results }), "show_dial", won ? 1 : 0, "show_jp", won ? 1 : 0, "dial_id", dial.id,
					"dial_list", J(jackpotDial.Select(d => new { d.id, itemId = d.item, d.count })), "jp_status", won && hit ? 0 : 1, "jp_item_id", JackpotItem, "jp_count", 1));
				changed(u);
			}
		}
	}
}

// Stand-in for the game's socket server: the fish tides of a room. Every TideEvery a room is told that a tide is coming
// (fish_tide_come); TideComeMs later it starts (fish_tide_start): one of the scene's formations, with the ids of its fish,
// which take hits like any fish, for TideLength; no other fish are sent meanwhile. Then fish_tide_end, and the fish come again.
using System;
using System.Linq;

namespace GameServer
{
	public static partial class SocketServer
	{
		// the formations of the Game scene (FishFormaitionManager.formationList): its id, and its fish in the order its groups make them
		static readonly (string id, string fish, int count)[] formations = { ("1", "F001", 5) };
		const int TideEveryMs = 180000, TideMs = 40000, TideComeMs = 2000;

		/// <summary>How often (from a room's start or its last tide's end) a room has a fish tide, and how long the tide
		/// lasts, in milliseconds; a test may set them short, the reset puts them back.</summary>
		public static int TideEvery = TideEveryMs, TideLength = TideMs;

		/// <summary>Moves a room's tide on when its time comes; true while a tide is coming or on. None in the PK rooms.</summary>
		static bool tickTide(Room r, DateTime now)
		{
			if (r.type >= 5 && r.type <= 8 || now < r.tideAt) return r.tide != 0;
			switch (r.tide)
			{
			case 0:
				r.tideAt = now.AddMilliseconds(TideComeMs);
				toRoom(r, null, M("fish_tide_come"));
				break;
			case 1:
				var f = formations[random.Next(formations.Length)];
				var t = fishTypes.First(x => x.id == f.fish);
				string[] ids = Enumerable.Range(0, f.count).Select(_ => newId()).ToArray();
				r.tideAt = now.AddMilliseconds(TideLength);
				foreach (string id in ids) r.fish[id] = new Fish { mult = t.mult, prize = t.prize, gone = r.tideAt };
				toRoom(r, null, M("fish_tide_start", "formation_id", f.id, "fish_ids", string.Join(",", ids), "time", TideLength));
				break;
			default:   // its fish are gone with it
				r.tideAt = now.AddMilliseconds(TideEvery);
				toRoom(r, null, M("fish_tide_end"));
				break;
			}
			r.tide = (r.tide + 1) % 3;
			return r.tide != 0;
		}
	}
}

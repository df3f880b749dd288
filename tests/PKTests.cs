using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The PK match played in the PK room from the lobby: firing and kills, a PK skill, the time running out,
// the rank panel with the prizes, the jackpot turntable and its slot run (won or missed), play again and back to the lobby;
// the PvP fast match to its end.
public class PKTests
{
	/// <summary>Marks the first frame in which a swimming fish is sped up, as the PK match's second stage does.</summary>
	class SpeedUpSeen : MonoBehaviour
	{
		/// <summary>
		/// This is never reset, so a speed-up seen in any frame counts even if it is over before
		/// the check.
		/// </summary>
		public bool seen;

		void Update()
		{
			seen |= FindObjectsOfType<FishControl>().Any(f => f.isSpeedUp);
		}
	}

	/// <summary>From the lobby through the PK route into a PK room of the free room's match, made with three others who sit
	/// in it too (when seated) and are ready; until the match starts.</summary>
	static Peer[] ToPKMatch(int seconds, bool othersSeated)
	{
		Host.ToLobby();
		SocketServer.PKMatchSeconds = seconds;
		SceneTests.OpenPKWindow().PKStart();
		Scenes.Reach("SignupPK", 15f);
		Host.Until(() => GameCenter.IsUserPKSignupDone, "the sign-up was not confirmed");
		Peer[] others = { new Peer("pk1"), new Peer("pk2"), new Peer("pk3") };
		// Three others in room_type 5 make, with the player, the four of a match.
		foreach (Peer other in others) other.Ask("pk_match_apply", "room_type", "5");
		return Play(others, othersSeated);
	}

	static Peer[] Play(Peer[] others, bool othersSeated)
	{
		Scenes.Reach("Game");
		if (othersSeated)
		{
			foreach (Peer other in others)
			{
				other.Ask("into_ship", "room_type", "5");
				other.Ask("pk_match_ready");
			}
		}
		Host.Until(() => GameCenter.IsPKStart, "the match did not start");
		return others;
	}

	[Fact]
	public void APKMatchIsFoughtUntilItsTimeRunsOutThenRanksThePlayersWithTheirPrizesTurnsTheJackpotRunsItsSlotToTheWinAndGoesBackToTheLobby()
	{
		ToPKMatch(25, true);
		// The watch starts before any step below, so a half time that falls early is not missed.
		SpeedUpSeen stage = new GameObject("stage watch").AddComponent<SpeedUpSeen>();   // half time may come at any step below
		// With a chance of 1, the slot run later ends in the win.
		SocketServer.JackpotChance = 1;
		// The player in room 0 is there to receive the barrage the jackpot win sends to all rooms.
		Peer watcher = new Peer("watcher");   // a player in another room
		watcher.Ask("into_ship", "room_type", "0");
		SocketServer.PKSkillKills = 1;   // a skill a kill
		UIGameScene ui = GameCenter.UIGAME;
		Host.Until(() => ui.pkTimeLabel.text.StartsWith("00:"), "the match's clock did not run");
		FishControl[] killed = { RoomTests.FireUntilAKill() };
		UserData me = GameCenter.ShipUserList[GameCenter.ShipNowUserIndex];
		// Each shot costs one hp from 100. For example, after 7 shots pkHpNow is 93.
		Host.Until(() => me.pkHpNow == 100 - Host.Count("shoot") && me.pkEnergy > 0, "the shots cost no hp or the kill brought no energy");
		Host.Until(() => ui.pkSkills[0].holder.activeSelf, "the kill dropped no PK skill");
		JackPotControl jack = ui.jackPotControl;
		Host.Until(() => jack.progressbar.value > 0, "the shots did not fill the jackpot pool", 11f);
		while (!ui.pkSkills[1].holder.activeSelf)
			killed = killed.Append(RoomTests.FireUntilAKill(among: f => !killed.Contains(f))).ToArray();
		// Shots still in flight may drop another skill, so the count is taken after they land.
		Player.Run(1f);   // the shots still flying land
		int held = ui.pkSkills.Count(k => k.holder.activeSelf);
		UICamera.Notify(ui.pkSkills[0].skillSp.gameObject, "OnClick", null);
		string skill = Host.Sent("pk_skill_use")["skill_name"];
		Host.Until(() => GameCenter.ShipPKStatusList.Any(p => p != null && p.bufferList.Values.Any(b => b.id == skill)), "the skill took no effect");
		// Using a skill empties the last held slot while slot 0 stays filled, so the remaining
		// skills fill the slots from the front.
		Host.Until(() => !ui.pkSkills[held - 1].holder.activeInHierarchy, "the used skill stayed");
		Assert.True(ui.pkSkills[0].holder.activeInHierarchy);   // the others held

		Host.Until(() => stage.seen, "the second stage did not come at half time", 20f);
		Host.Until(() => GameCenter.IsPKEnd, "the time did not run out", 20f);
		Assert.Equal("已结束", ui.pkTimeLabel.text);
		UIPKRankControl rank = ui.pkRankControl;
		Host.Until(() => rank.holder.activeSelf, "no rank panel");
		// Only the player fired, so the others' score is 0.
		Assert.Equal("fisher", rank.items[0].userNameLabel.text);   // the only one who scored
		Assert.NotEqual("0", rank.items[0].scoreLabel.text);
		Assert.Equal("0", rank.items[1].scoreLabel.text);
		// Prizes by rank: 3 for the first, 2 for the second, none for the fourth.
		Assert.Equal("3", rank.items[0].rewardItems[0].countLabel.text);
		Assert.Equal("2", rank.items[1].rewardItems[0].countLabel.text);
		Assert.False(rank.items[3].rewardItems[0].gameObject.activeSelf);
		Host.Until(() => jack.JackPotTurntablePanel.activeSelf, "no jackpot turntable");
		Host.Until(() => jack.WinEffect.activeSelf, "the turntable did not stop on its prize", 20f);
		Host.Until(() => jack.RunPanel.gameObject.activeSelf, "no slot run after the turntable");
		UICamera.Notify(jack.RunPanel.gameObject, "OnClick", null);
		Host.Until(() => jack.win.gameObject.activeSelf, "the slot run did not end in the win", 30f);
		Assert.Equal(new[] { GameCenter.GD.GetItemIcon("TICKET_JACK_PORT"), "x 1" }, new[] { jack.GetItemIcon.spriteName, jack.LabelCount.text });
		Assert.Equal(1, GameCenter.NowUser.GetItemCount("TICKET_JACK_PORT"));
		Assert.Equal("[ffff00]恭喜fisher获得PK场JACKPOT大奖:[-][ffffff]1[-][ffff00]个奖池券[-]", GameCenter.WINDOW.worldMessage.JackPotLabel.text);   // the barrage in the rooms
		var barrage = watcher.Next("barrage");
		Assert.Equal(new[] { "fisher", "2", "TICKET_JACK_PORT" }, new[] { barrage["name"], barrage["barrage_type"], barrage["item_id"] });
		UICamera.Notify(jack.win.gameObject, "OnClick", null);
		Host.Until(() => jack.progressbar.value == 0, "the jackpot pool was not emptied");
		Host.Until(() => Object.FindObjectOfType<UIPKPlayAgain>().buttonPlayAgain.isEnabled, "no play again");

		ui.OnUserPKEnd();
		Scenes.Reach("Lobby", 20f);
		Host.Until(Host.InLobby, "the lobby did not come up");
	}

	[Fact]
	public void AMatchWithoutAScoreTurnsNoJackpotAndPlayAgainGoesIntoTheNextMatchWhoseJackpotSlotRunCanMiss()
	{
		// A 3-second match with the others not seated, so nobody can score.
		Peer[] others = ToPKMatch(3, false);
		Host.Until(() => GameCenter.UIGAME.pkRankControl.holder.activeSelf, "no rank panel", 10f);
		Assert.Equal("0", GameCenter.UIGAME.pkRankControl.items[0].scoreLabel.text);
		Player.Run(0.5f);
		Assert.False(GameCenter.UIGAME.jackPotControl.JackPotTurntablePanel.activeSelf);   // no score, no jackpot
		Host.Until(() => GameCenter.RestartPKTicketInfo != null, "no play again");
		// Both values must be set before RestartPK, since the next match is made with them.
		SocketServer.PKMatchSeconds = 15;   // time for a kill
		SocketServer.JackpotChance = 0;
		Object.FindObjectOfType<UIPKPlayAgain>().RestartPK();
		Scenes.Reach("SignupPK", 15f);
		Host.Until(() => GameCenter.IsUserPKSignupDone, "the sign-up was not confirmed");
		foreach (Peer other in others) other.Ask("pk_match_apply", "room_type", "5");
		Play(others, false);
		// Two into_ship requests, one for each match: play again enters the room anew.
		Assert.Equal(2, Host.Count("into_ship"));

		RoomTests.FireUntilAKill();
		JackPotControl jack = GameCenter.UIGAME.jackPotControl;
		Host.Until(() => jack.RunPanel.gameObject.activeSelf, "no slot run after the turntable", 30f);
		UICamera.Notify(jack.RunPanel.gameObject, "OnClick", null);
		Host.Until(() => jack.fail.activeSelf, "the slot run did not end in the miss", 30f);
		Assert.False(jack.win.gameObject.activeSelf);
		Assert.Equal(0, GameCenter.NowUser.GetItemCount("TICKET_JACK_PORT"));
	}

	[Fact]
	public void APvpFastMatchCountsThePlayersUntilFourPlayInThePKRoomWhereAPlayerOutOfHpIsDeadUntilItsEndAndGoesBackToTheLobby()
	{
		Host.ToLobby();
		SocketServer.PKMatchSeconds = 5;
		UIPKGame pk = SceneTests.OpenPKWindow();
		pk.PVPStart();
		Assert.True(pk.waitJoinHolder.activeSelf);
		// pvp_type 6 is the fast match the others join below.
		Assert.Equal("6", Host.Sent("signup_pvp")["pvp_type"]);
		// The count includes the player.
		Host.Until(() => pk.playerCountLabel.text == "加入人数： 1/4", "the count did not arrive");
		Peer[] others = { new Peer("pvp1"), new Peer("pvp2"), new Peer("pvp3") };
		others[0].Ask("signup_pvp", "pvp_type", "6");
		others[1].Ask("signup_pvp", "pvp_type", "6");
		Host.Until(() => pk.playerCountLabel.text == "加入人数： 3/4", "the count did not follow");
		// The fourth sign-up fills the match, and the player is sent into room_type 5.
		others[2].Ask("signup_pvp", "pvp_type", "6");
		Assert.Equal("5", Host.Sent("into_ship")["room_type"]);
		Play(others, true);
		// Each shot costs one hp, so 100 shots empty the 100 a player starts with.
		for (int i = 0; i < 100; i++) others[0].Send("shoot", "bullet_type", "1", "direction", "0,0", "bullet_id", "b" + i);   // its hp, a shot each
		// The dead player's gun is found by the seat holding its puid.
		BatteryControl dead = GameCenter.BatteryAll[System.Array.FindIndex(GameCenter.ShipUserList, u => u != null && u.userId == others[0].puid)];
		Host.Until(() => dead.pkDead.activeSelf, "a player out of hp was not dead");
		Assert.False(GameCenter.BatteryAll[GameCenter.ShipNowUserIndex].pkDead.activeSelf);   // the living player's gun
		Assert.StartsWith("本场PVP已经结束", Host.Alerted(15f));
		GameCenter.ALERT.OnAction();
		Scenes.Reach("Lobby", 15f);

		WindowMail mail = LobbyTests.Mail(2);   // the prize came by mail: its attachment row shows; claimed, it stays at the next start
		Scenes.LobbyWindows.openWindowMail();
		Player.Step();
		UIMailItem result = mail.items.First(m => m.titleLabel.text == "PVP赛果");
		UICamera.Notify(result.gameObject, "OnClick", null);
		int prize = int.Parse(mail.annexItems[0].countLabel.text);
		mail.GetMailAnnex();
		Host.Until(() => GameCenter.NowUser.GetItemCount("TICKET_PK_FRAG") == prize, "the mail's items were not added");
		// The claimed items must survive a restart, so they are held by the server and not only on
		// screen.
		Host.Restart();
		Host.Until(() => GameCenter.NowUser.GetItemCount("TICKET_PK_FRAG") == prize, "the mail's items were gone at the next start");
	}
}

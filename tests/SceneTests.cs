using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// The separate-scene jobs (jobs.md 2.D, 40-47): the bank, the fish pound, the aquarium, the slot machine, PK, PvP,
// the PK jackpot and the new-player guide, each from the lobby into its scene and back, against the server stand-in.
public class SceneTests : System.IDisposable
{
	// the next test (of any class) starts as a fresh program
	public void Dispose()
	{
		Player.Reset();
		Scenes.FreshStatics();
	}

	const string SafePassword = "135790";

	#region Bank
	// a new safe box has no second password: the bank asks for one first, then shows the purse and the safe
	static UIBank OpenBank()
	{
		Scenes.ToLobby();
		return EnterBank();
	}

	static UIBank EnterBank()
	{
		GameCenter.UILOBBY.OnUserJoinBank();
		Scenes.Reach("Bank");
		UIBank bank = GameCenter.UIBANK;
		Scenes.Until(() => GameCenter.ALERT.IsOnAlert(), "the bank did not ask for a second password");
		Assert.Equal(GameCenter.DD.GetText("S_BankSameSecondPass"), GameCenter.ALERT.alertLabel.text);
		GameCenter.ALERT.OnAction();
		Assert.True(bank.passHolder.activeSelf);
		bank.passwordInput.value = bank.passwordInputRepeat.value = SafePassword;
		bank.OnUserChangeSecondPass();
		Scenes.Until(() => GameCenter.ALERT.IsOnAlert(), "the new password was not confirmed");
		GameCenter.ALERT.OnAction();
		Scenes.Until(() => bank.coinLabel.text == "10000", "the bank did not show the purse");
		return bank;
	}

	static void Deposit(UIBank bank, int coin)
	{
		bank.depositCoinInput.value = coin.ToString();
		bank.CorrectInput();
		Assert.True(bank.buttonDeposit.isEnabled);
		bank.OnUserBankDeposit();
		Scenes.Until(() => bank.bankCoinLabel.text != "0", "the deposit did not arrive");
	}

	[Fact]
	public void BankKeepsCoinInTheSafeBoxAndGivesItBackForItsPasswordThenReturnsToTheLobby()
	{
		UIBank bank = OpenBank();
		Assert.Equal(SafePassword, Host.Sent("safe_pwd_modify")["pwd"]);

		Deposit(bank, 5000);
		Assert.Equal("5000", bank.coinLabel.text);
		bank.withdrawalCoinInput.value = "2000";
		bank.withdrawalSecondPassInput.value = SafePassword;
		bank.OnUserBankDraw();
		Scenes.Until(() => bank.bankCoinLabel.text == "3000", "the draw did not arrive");
		Assert.Equal("7000", bank.coinLabel.text);

		bank.ExitBank();
		Scenes.Reach("Lobby");
		Assert.Equal("7000", GameCenter.UILOBBY.coinLabel.text);
	}

	[Fact]
	public void BankRefusesADrawWithAWrongPasswordAndAShortOrUnrepeatedNewPassword()
	{
		UIBank bank = OpenBank();
		Deposit(bank, 5000);
		bank.withdrawalCoinInput.value = "2000";
		bank.withdrawalSecondPassInput.value = "000000";
		bank.OnUserBankDraw();
		Scenes.Until(() => GameCenter.ALERT.alertLabel.text == "密码错误", "a wrong password was not refused");
		Assert.Equal("5000", bank.bankCoinLabel.text);
		Assert.Equal("5000", bank.coinLabel.text);
		GameCenter.ALERT.OnAction();

		int sent = SocketServer.Received.Count(m => m["type"] == "safe_pwd_modify");
		bank.ShowSecondPassChange();
		bank.passwordInput.value = bank.passwordInputRepeat.value = "12345";
		bank.OnUserChangeSecondPass();
		Assert.Contains("不足6位", GameCenter.ALERT.alertLabel.text);
		GameCenter.ALERT.OnAction();
		bank.passwordInput.value = "123456";
		bank.passwordInputRepeat.value = "123465";
		bank.OnUserChangeSecondPass();
		Assert.Contains("不一致", GameCenter.ALERT.alertLabel.text);
		Player.Run(0.5f);
		Assert.Equal(sent, SocketServer.Received.Count(m => m["type"] == "safe_pwd_modify"));
		Assert.True(bank.passHolder.activeSelf);
	}

	[Fact]
	public void BankCharmDialSpendsTheCharmAnotherPlayerGaveAndIsRefusedWithoutCharm()
	{
		Scenes.ToLobby();
		using (var giver = new Rival("giver"))   // a friend gives 10 charm, paid with 1000 of its safe's coin each
		{
			giver.Ask("safe_pwd_modify", "pwd", "999999");
			giver.Ask("safe_coin_in", "score", "10000");
			giver.Ask("charm_gift", "receive_puid", GameCenter.NowUser.puid, "num", "10", "pwd", "999999");
		}
		UIBank bank = EnterBank();
		Assert.Equal("10", bank.bankCharm.charmLabel.text);
		Assert.Equal("3", bank.bankCharm.leftCountLabel.text);

		bank.fastCharmDail10();
		bank.bankCharm.passInput.value = SafePassword;
		bank.onUserClickChramDail();
		Scenes.Until(() => bank.turnTable.holder.activeSelf, "the dial did not turn");
		bank.turnTable.onFinished();   // the prize's confirm button
		Scenes.Until(() => bank.bankCharm.charmLabel.text == "0", "the charm was not spent");
		Assert.Equal("2", bank.bankCharm.leftCountLabel.text);

		bank.fastCharmDail10();
		bank.bankCharm.passInput.value = SafePassword;
		bank.onUserClickChramDail();
		Scenes.Until(() => GameCenter.ALERT.IsOnAlert(), "a dial without charm was not refused");
		Assert.Equal("魅力值不足", GameCenter.ALERT.alertLabel.text);
		Assert.Equal("", bank.bankCharm.passInput.value);
		Assert.Equal("2", bank.bankCharm.leftCountLabel.text);
	}
	#endregion
}

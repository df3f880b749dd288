/*
 * Calls Host.ToLobby once, then checks that the current user, its item flag and the sent
 * check_token token match the stored account.
 */
using GameServer;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartLogsInOverHttpAndTheSocketAndReachesTheLobby()
	{
		Host.ToLobby();

		Assert.Equal("fisher", GameCenter.NowUser.userNickname);
		Assert.Equal(Accounts.OfName("fisher").puid, GameCenter.NowUser.puid);
		Assert.True(GameCenter.userItemInited);
		Assert.Equal(Accounts.OfName("fisher").token, Host.Sent("check_token")["token"]);
	}
}

// Stand-in for the game's servers: starts the login web server and the game socket server on 127.0.0.1,
// at the ports that the settings assets (src/Assets/Resources/Database) name.
namespace GameServer
{
	public static class Servers
	{
		public const int HttpPort = 18750;
		public const int SocketPort = 18751;

		public static void Start()
		{
			WebServer.Start(HttpPort);
			SocketServer.Start(SocketPort);
		}

		public static void Stop()
		{
			WebServer.Stop();
			SocketServer.Stop();
		}

		/// <summary>Back to a fresh state: no accounts, no sessions, no rooms.</summary>
		public static void Reset()
		{
			Accounts.Reset();
			WebServer.Reset();
			SocketServer.Reset();
		}
	}
}

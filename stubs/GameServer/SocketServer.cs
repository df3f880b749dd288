// Stand-in for the game's socket server, on 127.0.0.1, speaking PostOffice's framing.
namespace GameServer
{
	public static class SocketServer
	{
		public static void Start(int port) { }
		public static void Stop() { }
		internal static void Reset() { }
	}
}

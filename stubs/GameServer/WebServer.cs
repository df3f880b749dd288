// Stand-in for the game's login web server (HTTP), on 127.0.0.1.
namespace GameServer
{
	public static class WebServer
	{
		public static void Start(int port) { }
		public static void Stop() { }
	}
}

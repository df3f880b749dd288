using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using GameServer;

/// <summary>Another player on the game server, on a socket of its own, framed as PostOffice frames (a 4-byte big-endian
/// length, then key and value items, each a 4-byte big-endian length and UTF-8 bytes). The server stand-in's reset, at the
/// next test's start, closes its connection.</summary>
sealed class Peer
{
	/// <summary>
	/// A read waiting longer than 5 s throws instead of hanging the test.
	/// </summary>
	readonly TcpClient client = new TcpClient("127.0.0.1", Servers.SocketPort) { ReceiveTimeout = 5000 };
	public readonly string puid;

	/// <summary>Logs in with an account of its own (made on the first login).</summary>
	public Peer(string name)
	{
		puid = Ask("login", "user_name", name, "password", "pw" + name)["puid"];
	}

	/// <summary>Sends a message and reads until its reply (pushes before it are skipped).</summary>
	public Dictionary<string, string> Ask(string type, params string[] kv)
	{
		Send(type, kv);
		return Next(type);
	}

	/// <summary>Reads until a message of this type, a reply or a push (those before it are skipped).</summary>
	public Dictionary<string, string> Next(string type)
	{
		while (true)
		{
			// Each frame is a 4-byte length followed by that many bytes of key and value items.
			byte[] body = Read(ToInt(Read(4), 0));
			var m = new Dictionary<string, string>();
			for (int i = 0; i < body.Length; )
			{
				// The key "type" is sent as 00 00 00 04 then the bytes 74 79 70 65, and each value
				// follows in the same form.
				string key = Encoding.UTF8.GetString(body, i + 4, ToInt(body, i));
				i += 4 + ToInt(body, i);
				m[key] = Encoding.UTF8.GetString(body, i + 4, ToInt(body, i));
				i += 4 + ToInt(body, i);
			}
			// Messages of other types are dropped here. One that a later Next waits for is lost if
			// it arrives first.
			if (m["type"] == type) return m;
		}
	}

	public void Send(string type, params string[] kv)
	{
		// "type" always goes first, ahead of the caller's pairs.
		byte[] body = new[] { "type", type }.Concat(kv).SelectMany(s => { byte[] b = Encoding.UTF8.GetBytes(s); return Int(b.Length).Concat(b); }).ToArray();
		client.GetStream().Write(Int(body.Length).Concat(body).ToArray());
	}

	byte[] Read(int n)
	{
		byte[] b = new byte[n];
		for (int got = 0, read; got < n; got += read)
		{
			read = client.GetStream().Read(b, got, n - got);
			// A read of 0 means the server closed the connection, and looping would never end.
			if (read <= 0) throw new EndOfStreamException();
		}
		return b;
	}

	static byte[] Int(int n) { return new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }; }
	static int ToInt(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
}

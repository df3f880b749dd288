// Stand-in for the game's socket server, on 127.0.0.1, speaking PostOffice's framing: a frame is a 4-byte big-endian
// body length, then the body: items of [4-byte big-endian length][UTF-8 bytes], key and value alternating, all values
// strings, nested data as JSON text. One thread per connection; the state is in memory and every handler runs under one lock.
// This file: the connection, the framing, the dispatch and the timer; the commands are in SocketServer.*.cs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Msg = System.Collections.Generic.Dictionary<string, string>;

namespace GameServer
{
	public static partial class SocketServer
	{
		/// <summary>Every message received, in arrival order, with its fields as sent ("type" holds the type id).</summary>
		public static readonly ConcurrentQueue<Msg> Received = new ConcurrentQueue<Msg>();

		static readonly object gate = new object();
		static readonly Random random = new Random();
		static readonly List<Session> sessions = new List<Session>();
		static TcpListener listener;
		static Timer ticker;
		static int nextId = 1;

		class Session
		{
			public TcpClient client;
			public User user;
		}

		public static void Start(int port)
		{
			TcpListener l = listener = new TcpListener(IPAddress.Loopback, port);
			l.Start();
			new Thread(() => accept(l)) { IsBackground = true }.Start();
			ticker = new Timer(_ => { lock (gate) { tickRooms(); tickSlots(); } }, null, 500, 500);
		}

		public static void Stop()
		{
			if (ticker != null) ticker.Dispose();
			if (listener != null) listener.Stop();
			ticker = null;
			listener = null;
			closeAll();
		}

		/// <summary>Back to a fresh state: connections closed, no users, rooms, orders, queues or received messages.</summary>
		internal static void Reset()
		{
			closeAll();
			lock (gate)
			{
				users.Clear();
				rooms.Clear();
				queues.Clear();
				orders.Clear();
				slotUsers.Clear();
				slotHistory.Clear();
				slotStage = 1;
				slotNext = DateTime.Now.AddSeconds(slotSeconds[1]);
				shotCoins = 0;
				TideEvery = TideEveryMs;
				TideLength = TideMs;
				matches.Clear();
				pvpMatched.Clear();
				PKMatchSeconds = DefaultPKMatchSeconds;
				JackpotChance = DefaultJackpotChance;
				PKSkillKills = DefaultPKSkillKills;
				Received.Clear();
			}
		}

		/// <summary>For a test: marks an order paid, as a payment platform would; false for an unknown order.
		/// Nothing in the program calls it, so orders stay unpaid.</summary>
		public static bool MarkOrderPaid(string order)
		{
			lock (gate)
			{
				Order o;
				if (!orders.TryGetValue(order, out o)) return false;
				o.paid = true;
				return true;
			}
		}

		static void closeAll()
		{
			Session[] all;
			lock (gate) all = sessions.ToArray();
			foreach (Session s in all) s.client.Close();
		}

		static void accept(TcpListener l)
		{
			try
			{
				while (true)
				{
					TcpClient c = l.AcceptTcpClient();
					new Thread(() => serve(c)) { IsBackground = true }.Start();
				}
			}
			catch (Exception) { }   // the listener stopped
		}

		static void serve(TcpClient client)
		{
			Session s = new Session { client = client };
			client.NoDelay = true;
			client.SendTimeout = 5000;   // a client that stops reading cannot hold the lock for long
			lock (gate) sessions.Add(s);
			try
			{
				NetworkStream ns = client.GetStream();
				while (true)
				{
					Msg msg = decode(readFull(ns, toInt(readFull(ns, 4), 0)));
					Received.Enqueue(msg);
					lock (gate) handle(s, msg);
				}
			}
			catch (Exception) { }   // closed by the client, by Stop or by Reset
			lock (gate)
			{
				sessions.Remove(s);
				if (s.user != null && s.user.session == s) logout(s.user);
			}
			client.Close();
		}

		static void handle(Session s, Msg m)
		{
			string type;
			m.TryGetValue("type", out type);
			try
			{
				if (s.user == null && type != "check_token" && type != "login" && type != "ping")
					send(s, M(type, "status", 57, "desc", "请先登录"));
				else if (!(onUser(s, type, m) || onLobby(s, type, m) || onRoom(s, type, m) || onGame(s, type, m)))
					send(s, M(type, "status", 2, "desc", "unknown command " + type));
			}
			catch (Exception e)
			{
				// 2 : a field missing, not a number, or naming nothing known; 1 : a fault of this server
				bool wrongParam = e is KeyNotFoundException || e is FormatException || e is OverflowException || e is IndexOutOfRangeException || e is InvalidOperationException;
				send(s, M(type, "status", wrongParam ? 2 : 1, "desc", wrongParam ? e.Message : e.ToString()));
			}
		}

		#region framing
		static byte[] readFull(Stream ns, int length)
		{
			byte[] buffer = new byte[length];
			for (int offset = 0, n; offset < length; offset += n)
			{
				n = ns.Read(buffer, offset, length - offset);
				if (n <= 0) throw new EndOfStreamException();
			}
			return buffer;
		}

		static int toInt(byte[] b, int i)
		{
			return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
		}

		static Msg decode(byte[] body)
		{
			Msg m = new Msg();
			string key = null;
			for (int i = 0; i < body.Length; )
			{
				int n = toInt(body, i);
				string text = Encoding.UTF8.GetString(body, i + 4, n);
				i += 4 + n;
				if (key == null) key = text;
				else { m[key] = text; key = null; }
			}
			return m;
		}

		static void send(Session s, Msg m)
		{
			if (s == null) return;
			MemoryStream body = new MemoryStream();
			foreach (KeyValuePair<string, string> kv in m)
			{
				writeItem(body, kv.Key);
				writeItem(body, kv.Value);
			}
			byte[] frame = new byte[4 + body.Length];
			writeInt(frame, (int)body.Length);
			body.ToArray().CopyTo(frame, 4);
			try { s.client.GetStream().Write(frame, 0, frame.Length); }
			catch (Exception) { }   // the connection is gone: its reader thread cleans up
		}

		static void writeItem(MemoryStream ms, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
			byte[] head = new byte[4];
			writeInt(head, bytes.Length);
			ms.Write(head, 0, 4);
			ms.Write(bytes, 0, bytes.Length);
		}

		static void writeInt(byte[] b, int n)
		{
			b[0] = (byte)(n >> 24);
			b[1] = (byte)(n >> 16);
			b[2] = (byte)(n >> 8);
			b[3] = (byte)n;
		}
		#endregion

		#region helpers
		/// <summary>A message of this type; the rest are key, value, key, value ... (values written invariantly).</summary>
		static Msg M(string type, params object[] kv)
		{
			Msg m = new Msg { ["type"] = type };
			for (int i = 0; i < kv.Length; i += 2) m[(string)kv[i]] = Convert.ToString(kv[i + 1], CultureInfo.InvariantCulture);
			return m;
		}

		static string J(object o)
		{
			return JsonConvert.SerializeObject(o);
		}

		static void send(User u, Msg m)
		{
			if (u != null) send(u.session, m);
		}

		static string newId()
		{
			return (nextId++).ToString();
		}
		#endregion
	}
}

// Stand-in for the game's servers: the accounts that the web server logs in and the socket server checks.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public static class Accounts
	{
		public class Account
		{
			public string userName;
			public string password;
			public string puid;
			public string token;
		}

		static readonly Dictionary<string, Account> byName = new Dictionary<string, Account>();
		static readonly object gate = new object();
		static int nextPuid = 100001;

		/// <summary>Logs in: a new name opens an account with this password; a known name needs its password.
		/// Gives the account with a fresh token, or null for a wrong password.</summary>
		public static Account Login(string userName, string password)
		{
			lock (gate)
			{
				Account a;
				if (!byName.TryGetValue(userName, out a))
				{
					a = new Account { userName = userName, password = password, puid = (nextPuid++).ToString() };
					byName[userName] = a;
				}
				else if (a.password != password) return null;
				a.token = Guid.NewGuid().ToString("N");
				return a;
			}
		}

		/// <summary>Opens an account with this name and password; null if the name is empty or taken.</summary>
		public static Account Register(string userName, string password)
		{
			lock (gate)
			{
				if (userName.Length == 0 || byName.ContainsKey(userName)) return null;
				var a = new Account { userName = userName, password = password, puid = (nextPuid++).ToString() };
				byName[userName] = a;
				return a;
			}
		}

		/// <summary>The account of this user name, or null.</summary>
		public static Account OfName(string userName)
		{
			lock (gate)
			{
				Account a;
				return userName != null && byName.TryGetValue(userName, out a) ? a : null;
			}
		}

		/// <summary>The account that holds this token, or null.</summary>
		public static Account OfToken(string token)
		{
			lock (gate)
			{
				foreach (Account a in byName.Values) if (a.token == token) return a;
				return null;
			}
		}

		internal static void Reset()
		{
			lock (gate) byName.Clear();
		}
	}
}

// Stands in for the auth server's account database: accounts and access keys kept in memory.
using System;
using System.Collections.Generic;

namespace StandIn
{
	public class Account
	{
		public int user_id;
		public string account, email, password, nick, access_key, fb_id, fcm_key;
		public bool is_fb;
	}

	public class AccountStore
	{
		readonly List<Account> _accounts = new List<Account>();
		int _nextId = 1001;

		public Account FindByKey(string key)
		{
			return Find(a => a.access_key == key);
		}

		public Account Find(Func<Account, bool> match)
		{
			lock (_accounts)
				return _accounts.Find(a => match(a));
		}

		/// <summary>A new account with a fresh access key.</summary>
		public Account Add(string account, string nick)
		{
			lock (_accounts)
			{
				Account a = new Account { user_id = _nextId++, account = account, access_key = Guid.NewGuid().ToString("N") };
				a.nick = nick ?? "Guest" + a.user_id;
				_accounts.Add(a);
				return a;
			}
		}
	}
}

// Stand-in for the game's account server (authURL ?api=User2.xxx / ENUser.xxx, SDK.login and Client.err): accounts with
// passwords (which the game sends in the form body); a login answers the openid (as "uid") and a new sessionkey, which
// the world server then checks.
// Refusals answer {"err": text, "code": n} as SDK.HttpRequestFinished reads them: 1001 no such account,
// 1002 wrong password, 1003 name taken, 1004 name or password too short, 1005 mail taken, 1006 wrong code.
using System;
using System.Collections.Specialized;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Accounts
	{
		readonly Store store;
		readonly Random random = new Random();

		public Accounts(Store store)
		{
			this.store = store;
		}

		static JsonObject Err(int code, string text)
		{
			return new JsonObject { ["err"] = text, ["code"] = code.ToString() };
		}

		static JsonObject Ok()
		{
			return new JsonObject { ["ok"] = 1 };
		}

		JsonObject Session(Account a, bool login)
		{
			a.sessionkey = Store.NewKey();
			store.Save();
			JsonObject r = new JsonObject { ["uid"] = a.openid, ["sessionkey"] = a.sessionkey, ["username"] = a.username };
			if (!string.IsNullOrEmpty(a.email)) r["email"] = a.email;
			if (a.visitor) r["YK"] = 1;
			Program.Log("account " + (login ? "login " : "register ") + a.username + " -> openid " + a.openid);
			return r;
		}

		/// <summary>True when openid holds a live session with this key.</summary>
		public bool IsSession(string openid, string sessionkey)
		{
			lock (store.Sync)
			{
				Account a = store.AccountByOpenid(openid);
				return a != null && !string.IsNullOrEmpty(sessionkey) && a.sessionkey == sessionkey;
			}
		}

		public JsonObject Handle(NameValueCollection q)
		{
			string api = q["api"] ?? string.Empty;
			if (api == "Client.err")
			{
				Program.Log("client error report from " + q["openid"] + ": " + q["msg"]);
				return Ok();
			}
			if (api == "SDK.login")
			{
				// SDKConnector.VerifyLogin: a session this server gave out is answered back; any other is refused.
				return IsSession(q["openid"], q["sessionkey"]) ? new JsonObject { ["openid"] = q["openid"], ["sessionkey"] = q["sessionkey"] } : Err(1002, "login verification failed");
			}
			string method = api.Substring(api.IndexOf('.') + 1);
			string user = q["username"] ?? string.Empty;
			string pwd = q["password"] ?? string.Empty;
			lock (store.Sync)
			{
				Account a;
				store.Data.accounts.TryGetValue(user, out a);
				switch (method)
				{
					case "login":
						if (a == null) return Err(1001, "no such account");
						if (a.password != pwd) return Err(1002, "wrong password");
						return Session(a, true);
					case "register":
						if (user.Length < 4 || pwd.Length < 6) return Err(1004, "name or password too short");
						if (a != null) return Err(1003, "name taken");
						if (!string.IsNullOrEmpty(q["email"]) && MailTaken(q["email"])) return Err(1005, "mail taken");
						a = new Account { username = user, password = pwd, email = q["email"], openid = Store.NewKey() };
						store.Data.accounts[user] = a;
						return Session(a, false);
					case "register1":
						do
						{
							user = "guest" + store.Data.nextVisitor++;
						} while (store.Data.accounts.ContainsKey(user));
						a = new Account { username = user, password = random.Next(10000000, 99999999).ToString(), openid = Store.NewKey(), visitor = true };
						store.Data.accounts[user] = a;
						JsonObject r = Session(a, false);
						r["password"] = a.password;
						return r;
					case "checkName":
						return a == null ? Ok() : Err(1003, "name taken");
					case "checkName2":
						return a != null ? Ok() : Err(1001, "no such account");
					case "checkMail":
						return MailTaken(q["email"]) ? Err(1005, "mail taken") : Ok();
					case "token":
						if (a == null) return Err(1001, "no such account");
						a.token = random.Next(1000, 9999).ToString();
						store.Save();
						Program.Log("account " + user + ": verification code " + a.token + " (no mail is sent)");
						return Ok();
					case "checkToken":
						if (a == null) return Err(1001, "no such account");
						return a.token != null && a.token == q["token"] ? Ok() : Err(1006, "wrong code");
					case "resetPass":
						if (a == null) return Err(1001, "no such account");
						if (a.token == null || a.token != q["token"]) return Err(1006, "wrong code");
						if (pwd.Length < 6) return Err(1004, "password too short");
						a.password = pwd;
						a.token = null;
						a.sessionkey = null;
						store.Save();
						return Ok();
					case "changePass":
						if (a == null) return Err(1001, "no such account");
						if (a.password != pwd) return Err(1002, "wrong password");
						if ((q["password2"] ?? string.Empty).Length < 6) return Err(1004, "password too short");
						a.password = q["password2"];
						store.Save();
						return Ok();
				}
			}
			return Err(0, "unknown api " + api);
		}

		bool MailTaken(string email)
		{
			foreach (Account a in store.Data.accounts.Values)
			{
				if (!string.IsNullOrEmpty(email) && a.email == email) return true;
			}
			return false;
		}
	}
}

// Stand-in for the game's servers: their state (accounts, sessions, players, orders), in memory and, when a data
// folder is given, in one JSON file there. Every reader and writer holds Store.Sync.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
	public class Account
	{
		public string username;
		public string password;
		public string email;
		public string openid;
		public string sessionkey;
		/// <summary>The last verification code sent for a password reset (shown on the console: there is no mail).</summary>
		public string token;
		public bool visitor;
	}

	public class CopyState
	{
		public int id;
		public int copyID;
		public int isPass;
		public int isFirst;
		public int num;
		public string starMissionStatus = "0,0,0";
	}

	public class MissionState
	{
		public int mid;
		public int progress;
		public int status;
		public bool isReceive;
	}

	public class Player
	{
		public string openid;
		public string zoneid;
		public int uid;
		public string name = string.Empty;
		/// <summary>The main role's pet id; 0 while the player has no role.</summary>
		public int roleId;
		public int lv;
		/// <summary>The main role's skill levels, in the order of its base_pet skills ("1,1").</summary>
		public string skill = string.Empty;
		public int teachID;
		public int town;
		public int action;
		public int vip;
		public long gold;
		public long spar;
		public long createtime;
		public long timeLogin;
		public long lastSeen;
		/// <summary>The token of the fight Copy.goFight opened (sent back as FT by its end), and its stage.</summary>
		public int fightToken;
		public int fightCid;
		public List<CopyState> copies = new List<CopyState>();
		/// <summary>The main missions open to the player (Mission.ReceiveMission accepts one).</summary>
		public List<MissionState> missions = new List<MissionState>();
		/// <summary>Stamina buys made on the day starting at addActionDay (Main.addAction).</summary>
		public int numAddAction;
		public long addActionDay;
		/// <summary>The stamina windows of the day starting at actGetDay already taken, comma separated (ActionGet.getActionAwards).</summary>
		public string actGetTaken = string.Empty;
		public long actGetDay;
		/// <summary>When stamina was last given back by time (ItemBuy.actionAddAuto).</summary>
		public long actionTime;
	}

	public class Order
	{
		public string id;
		public int uid;
		public string fpid;
		/// <summary>0: not paid. Nothing here ever pays an order.</summary>
		public int status;
	}

	public class StoreData
	{
		public Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		/// <summary>The world session (dsessionkey) of each openid, given by World.servers.</summary>
		public Dictionary<string, string> worldSessions = new Dictionary<string, string>();
		/// <summary>The zone each openid entered last.</summary>
		public Dictionary<string, string> lastZones = new Dictionary<string, string>();
		public List<Player> players = new List<Player>();
		public List<Order> orders = new List<Order>();
		public int nextUid = 100001;
		public int nextOrder = 1;
		public int nextVisitor = 1;
	}

	public class Store
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		readonly string file;
		public readonly object Sync = new object();
		public readonly StoreData Data;

		public Store(string file)
		{
			this.file = file;
			Data = file != null && File.Exists(file) ? JsonSerializer.Deserialize<StoreData>(File.ReadAllText(file), options) : new StoreData();
		}

		/// <summary>Writes the state to the data file, if there is one (call with Sync held).</summary>
		public void Save()
		{
			if (file == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file + ".tmp", JsonSerializer.Serialize(Data, options));
			File.Move(file + ".tmp", file, true);
		}

		public Account AccountByOpenid(string openid)
		{
			foreach (Account a in Data.accounts.Values)
			{
				if (a.openid == openid) return a;
			}
			return null;
		}

		public Player FindPlayer(string openid, string zoneid)
		{
			return Data.players.Find(p => p.openid == openid && p.zoneid == zoneid);
		}

		public static string NewKey()
		{
			return Guid.NewGuid().ToString("N");
		}

		public static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}
	}
}

// Stand-in for the game's zone server: one player per account (openid) and zone, entered through the world
// server (uid, dsessionkey). Each reply is made from the request and the player's state, in the keys that
// SocketController.before loads (user, user_pet, user_copy, updateUser) and the ones the caller reads.
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Zone
	{
		readonly Settings settings;
		readonly Store store;
		readonly Tables tables;

		public Zone(Settings settings, Store store)
		{
			this.settings = settings;
			this.store = store;
			tables = new Tables(settings.TablesFile);
		}

		static JsonObject Err(string text)
		{
			return new JsonObject { ["err"] = text };
		}

		const int FirstFightStep = 2;

		/// <summary>A starting value of a new role, from the settings' newPlayer.</summary>
		int Initial(string key)
		{
			return (int)settings.NewPlayer[key];
		}

		public JsonObject Handle(ZoneInfo zone, string api, JsonObject p)
		{
			// The walk broadcasts (WalkServerAPI, sent by api2) carry no session and get no reply; with one
			// player there is nobody to pass them on to.
			if (api == "W.L" || api == "W.B" || api == "W.A")
			{
				return null;
			}
			lock (store.Sync)
			{
				string openid = World.Str(p, "openid"), dsession;
				Player pl = store.FindPlayer(openid, zone.id);
				if (pl == null || World.Str(p, "zoneid") != zone.id || World.Str(p, "uid") != pl.uid.ToString()
					|| !store.Data.worldSessions.TryGetValue(openid, out dsession) || dsession != World.Str(p, "dsessionkey"))
				{
					return Err("not entered through the world server, please log in again");
				}
				pl.lastSeen = Store.Now();
				JsonObject r = Command(pl, api, p);
				store.Save();
				if (!r.ContainsKey("err"))
				{
					r["serverTime"] = (int)Store.Now();
				}
				return r;
			}
		}

		JsonObject Command(Player pl, string api, JsonObject p)
		{
			switch (api)
			{
				case "Main.test":
					if (p.ContainsKey("roleId") && pl.roleId == 0)
					{
						string err = CreateRole(pl, World.Str(p, "roleId"), World.Str(p, "name"));
						if (err != null) return Err(err);
					}
					if (pl.roleId == 0)
					{
						return new JsonObject { ["newuser"] = 1 };
					}
					pl.timeLogin = Store.Now();
					return State(pl);
				case "Main.socket_hold_link":
					return new JsonObject();
				case "Main.GotoTown":
					int town;
					if (!int.TryParse(World.Str(p, "town"), out town) || town <= 0) return Err("no such town");
					pl.town = town;
					return new JsonObject { ["updateUser"] = new JsonObject { ["town"] = town } };
				case "W.E":
					return new JsonObject { ["town"] = pl.town };
				case "W.CL":
					return new JsonObject();
				case "Copy.goFight":
					return GoFight(pl, World.Str(p, "cid"));
				case "Copy.endFight":
					return EndFight(pl, World.Str(p, "cid"), World.Str(p, "FT"), World.Str(p, "win") == "1", World.Str(p, "star"));
			}
			return TownCommand(pl, api, p) ?? Err("unknown command " + api);
		}

		string CreateRole(Player pl, string roleId, string name)
		{
			int role;
			if (!int.TryParse(roleId, out role) || role <= 0) return "no such role";
			if (string.IsNullOrEmpty(name)) return "a role needs a name";
			pl.roleId = role;
			pl.name = name;
			pl.lv = Initial("lv");
			pl.skill = (string)settings.NewPlayer["skill"];
			pl.teachID = Initial("teachID");
			pl.town = Initial("town");
			pl.action = Initial("action");
			pl.gold = Initial("gold");
			pl.spar = Initial("spar");
			pl.vip = Initial("vip");
			pl.createtime = Store.Now();
			pl.copies.Add(new CopyState { id = 1, copyID = Initial("firstCopy"), num = Initial("copyNum") });
			pl.missions.Add(new MissionState { mid = Initial("firstMission") });
			pl.actionTime = Store.Now();
			Program.Log("zone " + pl.zoneid + ": uid " + pl.uid + " created role " + role + " \"" + name + "\"");
			return null;
		}

		JsonObject State(Player pl)
		{
			JsonArray copies = new JsonArray();
			foreach (CopyState c in pl.copies)
			{
				copies.Add(CopyJson(pl, c));
			}
			JsonObject state = new JsonObject
			{
				["user"] = new JsonObject
				{
					["uid"] = pl.uid, ["name"] = pl.name, ["lv"] = pl.lv, ["roleId"] = pl.roleId, ["teachID"] = pl.teachID,
					["town"] = pl.town, ["action"] = pl.action, ["actionDay"] = Initial("action"), ["gold"] = pl.gold,
					["spar"] = pl.spar, ["vip"] = pl.vip, ["createtime"] = (int)pl.createtime, ["timeLogin"] = (int)pl.timeLogin
				},
				["user_pet"] = new JsonArray(new JsonObject { ["id"] = 1, ["uid"] = pl.uid, ["pid"] = pl.roleId, ["lv"] = pl.lv, ["skill"] = pl.skill, ["position"] = 1 }),
				["user_copy"] = copies,
				["timezone"] = (int)TimeZoneInfo.Local.BaseUtcOffset.TotalHours
			};
			AddTownState(pl, state);
			return state;
		}

		/// <summary>A stage record as User_copy.setData reads it; the chapter is the stage id's tens and hundreds (1011: 1).</summary>
		static JsonObject CopyJson(Player pl, CopyState c)
		{
			return new JsonObject
			{
				["id"] = c.id, ["uid"] = pl.uid, ["copyID"] = c.copyID, ["chapter"] = c.copyID / 10 % 100, ["copyType"] = 1,
				["share"] = string.Empty, ["isPass"] = c.isPass, ["isFirst"] = c.isFirst, ["num"] = c.num, ["resetNum"] = 0,
				["starMissionStatus"] = c.starMissionStatus
			};
		}

		JsonObject GoFight(Player pl, string cid)
		{
			CopyState c = pl.copies.Find(x => x.copyID.ToString() == cid);
			if (c == null) return Err("stage " + cid + " is not open");
			if (c.num <= 0) return Err("no challenges left for stage " + cid);
			pl.fightToken = Random.Shared.Next(1, int.MaxValue);
			pl.fightCid = c.copyID;
			return new JsonObject { ["ok"] = 1, ["FT"] = pl.fightToken, ["halfAward"] = string.Empty };
		}

		/// <summary>Ends the fight Copy.goFight opened (FT), or the role's first fight (Fight.cs); a win counts a challenge,
		/// keeps the best stars and moves the tutorial past its first fight.</summary>
		JsonObject EndFight(Player pl, string cid, string ft, bool win, string star)
		{
			CopyState c = pl.copies.Find(x => x.copyID.ToString() == cid);
			if (c == null || !Fought(pl, c, ft))
			{
				return Err("no such fight");
			}
			pl.fightToken = 0;
			JsonObject update = new JsonObject();
			if (win)
			{
				c.num--;
				c.isFirst = c.isPass == 0 ? 1 : 0;
				c.isPass = 1;
				string[] have = c.starMissionStatus.Split(','), got = (star ?? string.Empty).Split(',');
				for (int i = 0; i < have.Length && i < got.Length; i++)
				{
					if (got[i] == "1") have[i] = "1";
				}
				c.starMissionStatus = string.Join(",", have);
				// the tutorial's first fight is its step 2 (the game's TeachStepManage.ID_Fight1); winning it saves the role at
				// step 3, which the client's guide moves on to by itself at the fight's end (Teach: its part done)
				if (pl.teachID <= FirstFightStep)
				{
					pl.teachID = FirstFightStep + 1;
				}
			}
			return new JsonObject { ["user_copy"] = CopyJson(pl, c), ["updateUser"] = update, ["addWards"] = string.Empty };
		}
	}
}

// Stand-in for the game's world server: World.servers lists the zones of the settings for a logged-in account
// (Cover.GetServers / ViewServers read dsessionkey, lastzone, accounts, channel.sids and servers), and
// World.enterZone gives the player's uid in the chosen zone (Cover.onEnterZone).
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>
	/// Answers two world-server requests, each under the store's lock. World.servers checks the
	/// account's session, saves a fresh dsessionkey for the openid, and lists the settings' zones,
	/// the account's created roles and a last zone, which falls back to the first listed zone.
	/// World.enterZone needs that key, creates a player with the next uid if the zone has none, and
	/// records the zone as last.
	/// </summary>
	public class World
	{
		readonly Settings settings;
		readonly Store store;
		readonly Accounts accounts;

		public World(Settings settings, Store store, Accounts accounts)
		{
			this.settings = settings;
			this.store = store;
			this.accounts = accounts;
		}

		public static string Str(JsonObject p, string key)
		{
			return p.ContainsKey(key) && p[key] != null ? p[key].ToString() : null;
		}

		public JsonObject Handle(string api, JsonObject p)
		{
			string openid = Str(p, "openid");
			switch (api)
			{
				case "World.servers":
					if (!accounts.IsSession(openid, Str(p, "sessionkey")))
					{
						return new JsonObject { ["err"] = "login expired, please log in again" };
					}
					return Servers(openid);
				case "World.enterZone":
					return EnterZone(openid, Str(p, "dsessionkey"), Str(p, "zoneid"));
			}
			return new JsonObject { ["err"] = "unknown command " + api };
		}

		JsonObject Servers(string openid)
		{
			lock (store.Sync)
			{
				string dsession = Store.NewKey();
				store.Data.worldSessions[openid] = dsession;
				string last;
				if (!store.Data.lastZones.TryGetValue(openid, out last) || settings.Zones.Find(z => z.id == last) == null)
				{
					// A new account is offered the first zone of the list, the newest.
					last = settings.Zones.Count > 0 ? settings.Zones[0].id : string.Empty;
				}
				JsonArray roles = new JsonArray();
				foreach (Player pl in store.Data.players)
				{
					if (pl.openid == openid && pl.roleId > 0)
					{
						roles.Add(new JsonObject { ["zoneid"] = pl.zoneid, ["career"] = pl.roleId, ["lv"] = pl.lv, ["name"] = pl.name });
					}
				}
				JsonArray servers = new JsonArray();
				foreach (ZoneInfo z in settings.Zones)
				{
					servers.Add(new JsonObject { ["id"] = z.id, ["name"] = z.name, ["ip"] = z.ip, ["port"] = z.port });
				}
				store.Save();
				return new JsonObject
				{
					["dsessionkey"] = dsession,
					["lastzone"] = last,
					["accounts"] = roles,
					["channel"] = new JsonObject { ["sids"] = settings.ChannelSids },
					["servers"] = servers,
					["serverTime"] = (int)Store.Now()
				};
			}
		}

		JsonObject EnterZone(string openid, string dsession, string zoneid)
		{
			lock (store.Sync)
			{
				string have;
				if (openid == null || !store.Data.worldSessions.TryGetValue(openid, out have) || have != dsession)
				{
					return new JsonObject { ["err"] = "login expired, please log in again" };
				}
				if (settings.Zones.Find(z => z.id == zoneid) == null)
				{
					return new JsonObject { ["err"] = "no such zone " + zoneid };
				}
				ZoneInfo zone = settings.Zones.Find(z => z.id == zoneid);
				Player pl = store.FindPlayer(openid, zoneid);
				if (pl == null)
				{
					pl = new Player { openid = openid, zoneid = zoneid, uid = store.Data.nextUid++ };
					store.Data.players.Add(pl);
				}
				store.Data.lastZones[openid] = zoneid;
				store.Save();
				return new JsonObject { ["uid"] = pl.uid, ["ip"] = zone.ip, ["port"] = zone.port, ["serverTime"] = (int)Store.Now() };
			}
		}
	}
}

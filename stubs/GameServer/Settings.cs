// Stand-in for the game's servers: the part of start/settings.json the servers read (addresses, zones, new player).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class ZoneInfo
	{
		public string id;
		public string name;
		public string ip;
		public int port;
	}

	public class Settings
	{
		public Uri DownloadURL;
		public Uri AuthURL;
		public Uri PayURL;
		public int WorldPort;
		public string CdnDir;
		/// <summary>The JSON file of accounts and players, or null to keep them in memory.</summary>
		public string DataFile;
		public string ClientVersion;
		public string UpdateURL;
		public string ChannelSids;
		public List<ZoneInfo> Zones = new List<ZoneInfo>();
		/// <summary>The starting values of a new role (lv, teachID, town, action, gold, spar, vip, firstCopy, copyNum).</summary>
		public JsonObject NewPlayer;
		/// <summary>What the town reads as it loads: the game's settings (baseInit), the notices (NoticeActList) and the
		/// event stages' challenges a day by chapter (copyActivityNum).</summary>
		public JsonObject Town;
		/// <summary>The game's static tables (base.sql) that the zone prices and looks up by.</summary>
		public string TablesFile;

		public static Settings Load(string path, string dataDir)
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			JsonNode root = JsonNode.Parse(File.ReadAllText(path));
			JsonNode config = root["ServerConfig"];
			JsonNode server = root["GameServer"];
			Settings s = new Settings();
			s.DownloadURL = new Uri((string)config["REQUEST_DOWNLOAD_URL"]);
			s.AuthURL = new Uri((string)config["authURL"]);
			s.PayURL = new Uri((string)config["payURL"]);
			s.WorldPort = (int)config["WORLD_PORT"];
			s.CdnDir = Path.GetFullPath(Path.Combine(dir, (string)server["cdn"]));
			string data = dataDir ?? (string)server["data"];
			s.DataFile = string.IsNullOrEmpty(data) ? null : Path.Combine(Path.GetFullPath(Path.Combine(dir, data)), "gameserver.json");
			s.ClientVersion = (string)server["clientVersion"];
			s.UpdateURL = (string)server["updateURL"];
			s.ChannelSids = (string)server["channelSids"] ?? string.Empty;
			foreach (JsonNode z in server["zones"].AsArray())
			{
				s.Zones.Add(new ZoneInfo { id = (string)z["id"], name = (string)z["name"], ip = (string)z["ip"], port = (int)z["port"] });
			}
			s.NewPlayer = server["newPlayer"].AsObject();
			s.Town = server["town"].AsObject();
			s.TablesFile = Path.GetFullPath(Path.Combine(dir, (string)server["tables"]));
			return s;
		}
	}
}

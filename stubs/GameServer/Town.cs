// Stand-in for the game's zone server, the town's part: what the town reads as it loads, added to the login
// reply (the game's settings baseInit, the day's start, the stamina windows of the day, the red dots, the
// liveness chests, the event stages' challenges, the monster book, the VIP rewards, the notices), and the
// calls the town sends by itself (the notices, the stamina windows), from the player's state and the
// settings' GameServer.town. The heartbeat, the town change and the walk are in Zone.cs.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Zone
	{
		JsonObject Town
		{
			get { return settings.Town; }
		}

		void AddTownState(Player pl, JsonObject state)
		{
			JsonObject baseInit = Town["baseInit"].DeepClone().AsObject();
			// Base_init reads the stamina windows as text (Base_actionGet parses it)
			baseInit["actionPro"] = Town["baseInit"]["actionPro"].ToJsonString();
			state["baseInit"] = baseInit;
			state["dayZero"] = DayZero();
			string windows = ActionWindows();
			JsonObject user = state["user"].AsObject();
			user["actGet"] = windows;
			user["actGetTime"] = (int)Store.Now();
			// the town's red dots that the server lights (Port_RedMessage.SetRed by index): none
			user["reds"] = string.Empty;
			state["user_action_get"] = ActionGet(pl, windows);
			// the day's liveness chests, none taken
			state["user_mission_box"] = new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["status"] = Flags((int)Town["livelyBoxes"]) };
			JsonArray actNum = new JsonArray();
			foreach (var (chapter, num) in Town["copyActivityNum"].AsObject())
			{
				actNum.Add(new JsonObject { ["id"] = int.Parse(chapter), ["uid"] = pl.uid, ["chapter"] = int.Parse(chapter), ["num"] = num.DeepClone() });
			}
			state["user_copyActNum"] = actNum;
			// the monster book: no sweeps kept, none collecting
			state["user_monster_info"] = new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["num"] = 0, ["refreshNum"] = 0, ["copyNum"] = 0, ["ET"] = (int)Store.Now(), ["groupNum"] = 0, ["maxNum"] = 0 };
			// the VIP rewards: one flag a level reached, none taken
			state["user_vip"] = new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["isGet"] = Flags(pl.vip), ["dailyGet"] = false };
			AddNotices(pl, state);
		}

		JsonObject TownCommand(Player pl, string api, JsonObject p)
		{
			switch (api)
			{
				case "NoticeAct.initNoticeAct":
					JsonObject notices = new JsonObject();
					AddNotices(pl, notices);
					return notices;
				case "ActionGet.getActionData":
					return new JsonObject { ["user_action_get"] = ActionGet(pl, ActionWindows()) };
			}
			return null;
		}

		/// <summary>n flags "0" (not taken), comma separated.</summary>
		static string Flags(int n)
		{
			return string.Join(",", Enumerable.Repeat("0", n));
		}

		/// <summary>The start of the server's day, in seconds since 1970.</summary>
		static int DayZero()
		{
			DateTimeOffset now = DateTimeOffset.FromUnixTimeSeconds(Store.Now()).ToLocalTime();
			return (int)(now - now.TimeOfDay).ToUnixTimeSeconds();
		}

		/// <summary>The state of each stamina window of baseInit's actionPro at this time of day, as UserBuyActionCell
		/// shows it: 3 not open yet, 0 open to take, 1 passed (taken late for spar).</summary>
		string ActionWindows()
		{
			JsonObject windows = Town["baseInit"]["actionPro"].AsObject();
			int time = (int)Store.Now() - DayZero();
			string status = string.Empty;
			for (int i = 0; windows.ContainsKey(i.ToString()); i++)
			{
				JsonNode w = windows[i.ToString()];
				status += (i > 0 ? "," : string.Empty) + (time < (int)w["timeS"] ? 3 : time <= (int)w["timeE"] ? 0 : 1);
			}
			return status;
		}

		static JsonObject ActionGet(Player pl, string windows)
		{
			return new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["status"] = windows, ["lastTime"] = (int)Store.Now() };
		}

		/// <summary>The notices of the settings (the town shows those open at the player's level) and the player's notice
		/// settings (isAuto 0: shown by itself after each login).</summary>
		void AddNotices(Player pl, JsonObject reply)
		{
			reply["NoticeActList"] = Town["notices"].DeepClone();
			reply["user_noticeAct"] = new JsonObject { ["uid"] = pl.uid, ["isAuto"] = 0, ["datetime"] = 0 };
		}
	}
}

// Stand-in for the game's zone server, the town's part: what the town reads as it loads, added to the login
// reply (the game's settings baseInit, the day's start, the stamina windows of the day, the red dots, the
// liveness chests, the event stages' challenges, the sweeps, the first event and despair stages, the maids, the monster book, the VIP rewards, the treasure bay, the summons' free draws, the recharge's packs, the ways of getting things, the new
// server's activities with the player's sign-in and achievements, the notices, the main missions, the stamina buys
// of the day), and the calls of the town (the notices, the stamina windows and their
// taking, the stamina buy priced by the tables, the stamina given back by time, the mails, the main mission's
// accept), from the player's state, the settings' GameServer.town and the game's tables. The heartbeat, the town
// change and the walk are in Zone.cs.
using System;
using System.Collections.Generic;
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
			string windows = ActionWindows(pl);
			JsonObject user = state["user"].AsObject();
			user["numAddAction"] = AddActionsToday(pl);
			user["actionTime"] = (int)pl.actionTime;
			JsonArray missions = new JsonArray();
			foreach (MissionState m in pl.missions)
			{
				missions.Add(MissionJson(pl, m));
			}
			state["user_mission"] = missions;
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
			// the maids: every maid of the game's tables (base_maid; the maid page shows them all), each at level 0, locked, none at home or out
			JsonArray maids = new JsonArray();
			foreach (int mid in tables.Ints("SELECT id FROM base_maid"))
			{
				maids.Add(new JsonObject { ["id"] = mid, ["uid"] = pl.uid, ["mid"] = mid, ["lv"] = 0, ["exp"] = 0, ["goldlv"] = 0, ["giftlv"] = 0, ["boxlv"] = 0, ["train"] = false, ["ET"] = 0,
					["status"] = 0, ["fightST"] = 0, ["ouid"] = 0, ["opponent"] = string.Empty });
			}
			state["user_maid"] = maids;
			// the monster book: no sweeps kept, none collecting
			state["user_monster_info"] = new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["num"] = 0, ["refreshNum"] = 0, ["copyNum"] = 0, ["ET"] = (int)Store.Now(), ["groupNum"] = 0, ["maxNum"] = 0 };
			// the sweeps: the VIP level's most (base_vip.raidsMaxNum), none bought, none recovering
			state["user_raids"] = new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["raidsNum"] = tables.Ints("SELECT raidsMaxNum FROM base_vip WHERE lv = ?", pl.vip).FirstOrDefault(), ["addRaidsNum"] = 0, ["recoveryET"] = 0 };
			// the event stages open to a new player: the first of each kind (base_copyactivity pass 1; its list shows the kind's), none fought
			List<int> parts = tables.Ints("SELECT part FROM base_copyactivity WHERE pass = 1 ORDER BY id");
			state["user_copyActivity"] = new JsonArray(tables.Ints("SELECT id FROM base_copyactivity WHERE pass = 1 ORDER BY id").Select((id, i) => (JsonNode)new JsonObject { ["id"] = id, ["uid"] = pl.uid, ["copyID"] = id, ["chapter"] = parts[i], ["copyType"] = 1,
				["share"] = string.Empty, ["isPass"] = 0, ["isFirst"] = 0, ["num"] = 0, ["resetNum"] = 0, ["starMissionStatus"] = "0,0,0" }).ToArray());
			// the land of despair: its first stage reached (base_copyactivity_despair's first chapter and layer), all its plays left
			int despair = tables.Ints("SELECT id FROM base_copyactivity_despair ORDER BY part, layer").FirstOrDefault();
			state["user_copyactivity_despair"] = new JsonObject { ["id"] = despair, ["uid"] = pl.uid, ["cid"] = despair, ["chapter"] = tables.Ints("SELECT part FROM base_copyactivity_despair WHERE id = ?", despair).FirstOrDefault(),
				["ispass"] = false, ["num"] = tables.Ints("SELECT num FROM base_copyactivity_despair WHERE id = ?", despair).FirstOrDefault() };
			// the VIP rewards: one flag a VIP level of the game's tables (base_vip, from level 1; VipView pages them all), none taken
			state["user_vip"] = new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["isGet"] = Flags(tables.Ints("SELECT lv FROM base_vip WHERE lv > 0").Count), ["dailyGet"] = false };
			// the treasure bay: no chest opened, no points
			state["user_chest"] = new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["integral"] = 0, ["oldIntegral"] = 0, ["num"] = 0 };
			// the summons' free draws (the summon panel and its pool pages read them as they start): none cooling down, none drawn
			state["user_box"] = new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["oneET"] = 0, ["num"] = 0 };
			state["user_box_pump"] = new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["oneET"] = 0, ["num"] = 0, ["limitnum"] = 0 };
			// the recharge's packs and cards (GameServer.town's charges; the month card type 0, the extreme card type 4) and
			// the first charge's awards; the player's buys of each pack (ChargeCell reads them by the packs' order: none)
			// and cards (none bought); the payment answers unpaid, so they stay so
			JsonArray charges = Town["charges"].AsArray();
			state["base_charge"] = charges.DeepClone();
			state["firstCharge"] = Town["firstCharge"].DeepClone();
			user["chargenum"] = Flags(charges.Count(c => (int)c["type"] != 0 && (int)c["type"] != 4));
			state["user_charge_card"] = new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["isBuy"] = false, ["buyTime"] = 0, ["isGet"] = false, ["daysNum"] = 0,
				["isBuyExtreme"] = false, ["isGetExtreme"] = false, ["buyExtremeTime"] = 0, ["todayLogin"] = 0 };
			// the activity panel's free stamina tab: the same windows of the day
			state["user_activity_action"] = ActionGet(pl, windows);
			// the ways of getting things (the client builds them from the game's tables): no shop's or guild shop's goods, as no shop is served
			state["getWays"] = true;
			state["way_shop"] = new JsonArray();
			state["way_guild"] = new JsonArray();
			AddActivities(pl, state);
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
					return new JsonObject { ["user_action_get"] = ActionGet(pl, ActionWindows(pl)) };
				case "ActionGet.getActionAwards":
					return TakeActionWindow(pl, World.Str(p, "id"));
				case "Main.addAction":
					return BuyAction(pl);
				case "ItemBuy.actionAddAuto":
					return ActionBack(pl);
				case "Mail.MyMails":
					// the player's mails: none is ever sent to a player here
					return new JsonObject { ["list"] = new JsonArray(), ["baselist"] = new JsonArray() };
				case "Mission.ReceiveMission":
					return ReceiveMission(pl, World.Str(p, "mid"));
			}
			return null;
		}

		/// <summary>A mission record as User_mission.SetData reads it (its id is its mission's).</summary>
		static JsonObject MissionJson(Player pl, MissionState m)
		{
			return new JsonObject { ["id"] = m.mid, ["uid"] = pl.uid, ["mid"] = m.mid, ["progress"] = m.progress, ["status"] = m.status, ["isReceive"] = m.isReceive };
		}

		/// <summary>The town's teaching of the first main mission (the game's teach id 3, TeachStepManage's walk to the
		/// NPC, its talk and the accept) ends with the accept: the role is saved at the next teach id, as the client's guide
		/// moves it on by itself.</summary>
		const int MissionTeachStep = 3;

		JsonObject ReceiveMission(Player pl, string mid)
		{
			MissionState m = pl.missions.Find(x => x.mid.ToString() == mid);
			if (m == null || m.isReceive || m.status != 0) return Err("no such mission to accept");
			m.isReceive = true;
			if (pl.teachID == MissionTeachStep)
			{
				pl.teachID = MissionTeachStep + 1;
			}
			return new JsonObject { ["user_mission"] = MissionJson(pl, m) };
		}

		/// <summary>The stamina buys made today (the count starts again each day).</summary>
		static int AddActionsToday(Player pl)
		{
			return pl.addActionDay == DayZero() ? pl.numAddAction : 0;
		}

		/// <summary>A stamina buy: the day's buys at the VIP level (base_vip.buyPhyT), the spar and stamina of the next one
		/// (base_cost_get, type 1, by its number in the day).</summary>
		JsonObject BuyAction(Player pl)
		{
			int made = AddActionsToday(pl);
			List<int> most = tables.Ints("SELECT buyPhyT FROM base_vip WHERE lv = ?", pl.vip);
			if (most.Count == 0 || made >= most[0]) return Err("no stamina buys left today");
			List<int> cost = tables.Ints("SELECT cost FROM base_cost_get WHERE type = 1 AND num = ?", made + 1);
			List<int> get = tables.Ints("SELECT get FROM base_cost_get WHERE type = 1 AND num = ?", made + 1);
			if (cost.Count == 0) return Err("no stamina buys left today");
			if (pl.spar < cost[0]) return Err("not enough spar");
			pl.spar -= cost[0];
			pl.action += get[0];
			pl.numAddAction = made + 1;
			pl.addActionDay = DayZero();
			return new JsonObject { ["updateUser"] = new JsonObject { ["spar"] = pl.spar, ["action"] = pl.action, ["numAddAction"] = pl.numAddAction } };
		}

		/// <summary>Takes the stamina of an open window of the day (its index), once a day.</summary>
		JsonObject TakeActionWindow(Player pl, string id)
		{
			int index;
			string[] windows = ActionWindows(pl).Split(',');
			if (!int.TryParse(id, out index) || index < 0 || index >= windows.Length || windows[index] != "0") return Err("this stamina cannot be taken now");
			string award = (string)Town["baseInit"]["actionPro"][index.ToString()]["awards"];
			pl.action += int.Parse(award.Substring(award.IndexOf(':') + 1));
			pl.actGetTaken = (pl.actGetDay == DayZero() ? pl.actGetTaken : string.Empty) + index + ",";
			pl.actGetDay = DayZero();
			string status = ActionWindows(pl);
			return new JsonObject { ["updateUser"] = new JsonObject { ["action"] = pl.action, ["actGet"] = status }, ["user_action_get"] = ActionGet(pl, status) };
		}

		/// <summary>Stamina given back by time: a point each renewActionTime seconds since the last, up to actionMax.</summary>
		JsonObject ActionBack(Player pl)
		{
			int renew = (int)Town["baseInit"]["renewActionTime"], max = (int)Town["baseInit"]["actionMax"];
			long points = (Store.Now() - pl.actionTime) / renew;
			if (points > 0)
			{
				pl.action = Math.Max(pl.action, (int)Math.Min(max, pl.action + points));
				pl.actionTime += points * renew;
			}
			return new JsonObject { ["updateUser"] = new JsonObject { ["action"] = pl.action, ["actionTime"] = (int)pl.actionTime } };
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
		/// shows it: 3 not open yet, 0 open to take, 1 passed (taken late for spar), 2 taken today.</summary>
		string ActionWindows(Player pl)
		{
			string taken = pl.actGetDay == DayZero() ? pl.actGetTaken : string.Empty;
			JsonObject windows = Town["baseInit"]["actionPro"].AsObject();
			int time = (int)Store.Now() - DayZero();
			string status = string.Empty;
			for (int i = 0; windows.ContainsKey(i.ToString()); i++)
			{
				JsonNode w = windows[i.ToString()];
				status += (i > 0 ? "," : string.Empty) + (("," + taken).Contains("," + i + ",") ? 2 : time < (int)w["timeS"] ? 3 : time <= (int)w["timeE"] ? 0 : 1);
			}
			return status;
		}

		static JsonObject ActionGet(Player pl, string windows)
		{
			return new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["status"] = windows, ["lastTime"] = (int)Store.Now() };
		}

		/// <summary>The new server's activities (the activity panel's tabs, GameServer.town's activities), each open from the
		/// day's start for newActivityDays days of the role's (openType true: counted from its creation), the bank's
		/// deposits as long; the player's sign record (none of the week's seven days signed) and achievements (none).</summary>
		void AddActivities(Player pl, JsonObject state)
		{
			int days = (int)Town["newActivityDays"], end = DayZero() + days * 86400;
			state["newActivityDays"] = days;
			state["banktime"] = end;
			JsonArray rows = new JsonArray();
			foreach (JsonNode a in Town["activities"].AsArray())
			{
				JsonObject row = a.DeepClone().AsObject();
				row["sort"] = (int)a["id"];
				row["time_show"] = Time(DayZero());
				row["time_s"] = Time(DayZero());
				row["time_e"] = Time(end);
				row["time_close"] = Time(end);
				row["openType"] = true;
				row["days"] = days;
				rows.Add(row);
			}
			state["base_activity"] = rows;
			state["user_sign"] = new JsonObject { ["id"] = pl.uid, ["uid"] = pl.uid, ["weekSignNum"] = 0, ["weekStatus"] = Flags(7), ["weekTime"] = 0 };
			state["user_achieve"] = new JsonArray();
		}

		/// <summary>A time as the activities' rows hold it (the server's local time).</summary>
		static string Time(long t)
		{
			return DateTimeOffset.FromUnixTimeSeconds(t).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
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

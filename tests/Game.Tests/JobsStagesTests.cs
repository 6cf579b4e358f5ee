// Jobs 10-22 (sweep, event stages, gem mine, tower, rune tower, land of despair, treasure bay, world boss,
// arena, King of Battle, monster cards, maid): the server reply handed to the program's own
// SocketController.before, then the port rules the job's screen uses. Each test runs on its own copy of the
// database built from base.sql, with the base_* rows it needs inserted as parameters.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using com.pelsalio.starsdk;
using AssetBundles;
using DB;
using LitJson;
using SimpleSQL;
using SQLite;
using UnityEngine;
using Xunit;

public class JobsStagesTests : System.IDisposable
{
	readonly GameObject dbObject;
	readonly VersionVo version;

	public JobsStagesTests()
	{
		EngineHost.Reset();
		DataPort.Reset();
		// The "db" bundle with the database as "_db", and the DB/DBManager prefab's parts (DatabaseTests).
		dbObject = TestDatabase.Open();
		// The cover scene's VersionInit with its region switches, and the "God" prefab behind Singleton.Instance.
		EngineHost.RegisterResource("God", EngineHost.CreatePrefab("God", typeof(Singleton)));
		GameObject init = new GameObject("VersionInit");
		init.SetActive(false);
		version = ScriptableObject.CreateInstance<VersionVo>();
		init.AddComponent<VersionInit>().versionVo = version;
		init.SetActive(true);
	}

	public void Dispose()
	{
		TestDatabase.Close(dbObject);
		DataPort.Reset();
		EngineHost.Reset();
	}

	// One row into this test's database copy: column names and values in pairs, the values as parameters.
	void Insert(string table, params object[] pairs)
	{
		TestDatabase.Insert(dbObject, table, pairs);
	}

	// A server reply through the program's own handling of every reply.
	static void Before(string json)
	{
		Assert.True(TestDatabase.Before(json).success);
	}

	[Fact]
	public void SweepReplyLoadsRaidsAndALaterReplyUpdatesThem()
	{
		Before("{\"user_raids\":{\"uid\":7,\"raidsNum\":5,\"addRaidsNum\":2,\"recoveryET\":120}}");
		User_Raids raids = DataPort.raids.userRaids;
		Assert.Equal(5, raids.raidsNum);
		Assert.Equal(2, raids.addRaidsNum);
		Assert.Equal(120, DataPort.raids.raidsRefushTime);

		// The Raids screen listens for changes; a later reply updates the same record and tells it.
		var seen = new List<User_Raids>();
		DataPort.raids.onValueChange += seen.Add;
		Before("{\"user_raids\":{\"raidsNum\":4}}");
		Assert.Same(raids, DataPort.raids.userRaids);
		Assert.Equal(new[] { raids }, seen);
		Assert.Equal(4, raids.raidsNum);
		Assert.Equal(2, raids.addRaidsNum);
		// No recovery time in the reply: the countdown is over.
		Assert.Equal(0, raids.recoveryET);
		Assert.Equal(0, DataPort.raids.raidsRefushTime);
	}

	static string CopyActivity(int id, int copyID, int chapter, int isPass, string stars)
	{
		return "{\"id\":" + id + ",\"uid\":7,\"copyID\":" + copyID + ",\"chapter\":" + chapter + ",\"copyType\":1,\"share\":\"0,0\",\"isPass\":" + isPass
			+ ",\"isFirst\":0,\"num\":3,\"resetNum\":0,\"starMissionStatus\":\"" + stars + "\"}";
	}

	[Fact]
	public void EventStagesReplyLoadsStagesPlaysAndOpenTimes()
	{
		Insert("base_copyactivity", "id", 101, "part", 1, "pass", 1);
		Insert("base_copyactivity", "id", 102, "part", 1, "pass", 2);
		Before("{\"user_copyActivity\":[" + CopyActivity(1, 101, 1, 1, "1,1,0") + "," + CopyActivity(2, 102, 1, 0, "0,0,0") + "],"
			+ "\"user_copyActNum\":{\"id\":1,\"uid\":7,\"chapter\":1,\"num\":2},"
			+ "\"user_copyactivity_show\":[{\"type\":4,\"st\":200,\"et\":300},{\"type\":4,\"st\":100,\"et\":150}]}");

		Port_copyActivity port = DataPort.copyAct;
		User_copyActivity first = port.GetSection(101);
		Assert.Equal(2, first.starNum);
		Assert.Equal(new[] { 102, 101 }, port.GetCopyBuyChapterID(1).ConvertAll(c => c.copyID));
		// The stage reached furthest, by its base_copyActivity pass.
		Assert.Equal(102, port.GetCopyLast().copyID);
		Assert.Equal(2, port.GetCopyNumBuyChapter(1).num);
		Assert.Null(port.GetCopyNumBuyChapter(2));

		// A stage passed later is updated in place.
		Before("{\"user_copyActivity\":" + CopyActivity(2, 102, 1, 1, "1,1,1") + "}");
		Assert.Equal(2, port.GetCopyAll().Count);
		Assert.Equal(1, port.GetSection(102).isPass);
		Assert.Equal(3, port.GetSection(102).starNum);

		// Open windows of the wild-boar stages (type 4), sorted by start: start included, end excluded.
		Assert.Equal(new[] { 100, 200 }, port.GetUserCopyActivityShowGroup(4).listShowGroup.ConvertAll(s => s.st));
		version.copyActivityTimeType = VersionEnum.CopyActivityOpenType.Setting;
		Before("{\"serverTime\":100}");
		Assert.True(port.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Boar));
		Before("{\"serverTime\":150}");
		Assert.False(port.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Boar));
		Assert.False(port.IsTimeOpen(3));
		Before("{\"serverTime\":299}");
		Assert.True(port.IsTimeOpen(4));
		version.copyActivityTimeType = VersionEnum.CopyActivityOpenType.Open;
		Assert.True(port.IsTimeOpen(3));
	}

	// The zone server's side of one link on a free port of this machine: reads the client's frames (int32 10,
	// int32 length, {"A","P"} coded by MsgCoder.encrypt) and answers each call with the reply given for its api,
	// as {"0":8,"SIG":sig,"1":reply}.
	sealed class Zone : System.IDisposable
	{
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		public readonly List<string> calls = new List<string>();
		public readonly Dictionary<string, JsonData> sent = new Dictionary<string, JsonData>();
		public readonly Dictionary<string, string> replies = new Dictionary<string, string>();
		TcpClient client;

		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public Zone()
		{
			listener.Start();
			System.Threading.Tasks.Task.Run(() =>
			{
				try
				{
					client = listener.AcceptTcpClient();
					NetworkStream stream = client.GetStream();
					byte[] head = new byte[8];
					while (Read(stream, head))
					{
						byte[] body = new byte[Int(head, 4)];
						if (!Read(stream, body))
							break;
						JsonData request = JsonMapper.ToObject(Encoding.UTF8.GetString(body));
						string api = Decode((string)request["A"]);
						JsonData p = JsonMapper.ToObject(Decode((string)request["P"]));
						sent[api] = p;
						calls.Add(api);
						if (!replies.ContainsKey(api))
							continue;
						byte[] json = Encoding.UTF8.GetBytes("{\"0\":8,\"SIG\":\"" + (string)p["sig"] + "\",\"1\":" + replies[api] + "}");
						byte[] frame = new byte[json.Length + 8];
						frame[3] = 10;
						frame[4] = (byte)(json.Length >> 24);
						frame[5] = (byte)(json.Length >> 16);
						frame[6] = (byte)(json.Length >> 8);
						frame[7] = (byte)json.Length;
						json.CopyTo(frame, 8);
						stream.Write(frame, 0, frame.Length);
					}
				}
				catch (System.Exception e) when (e is IOException || e is SocketException || e is System.ObjectDisposedException)
				{
				}
			});
		}

		static bool Read(NetworkStream stream, byte[] buffer)
		{
			for (int got = 0, n; got < buffer.Length; got += n)
				if ((n = stream.Read(buffer, got, buffer.Length - got)) <= 0)
					return false;
			return true;
		}

		static int Int(byte[] b, int at)
		{
			return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
		}

		// Base64 of (32 hex digits of the key + Base64 of the text).
		static string Decode(string s)
		{
			string outer = Encoding.UTF8.GetString(System.Convert.FromBase64String(s));
			return Encoding.UTF8.GetString(System.Convert.FromBase64String(outer.Substring(32)));
		}

		public void Dispose()
		{
			client?.Close();
			listener.Stop();
		}
	}

	// A panel that stands in for the bag tip prefab and keeps what it is opened with.
	class TipInBagPanel : UIViewController<object>
	{
	}

	[Fact]
	public void BoarSweepSendsTheStageAndShowsItsAwardsButTeamExp()
	{
		// Stage 401 of the wild-boar chapter 4 (its own nextPass 0), sweepable at VIP 0, and its plays left.
		Insert("base_copyactivity", "id", 401, "part", 4, "pass", 1, "nextPass", 0, "openLv", 10, "needAction", 6);
		Insert("base_vip", "id", 1, "lv", 0, "pigClean", 1);
		Before("{\"user\":{\"uid\":7,\"lv\":5,\"vip\":0,\"action\":6},\"user_copyActivity\":" + CopyActivity(1, 401, 4, 1, "1,1,1") + ","
			+ "\"user_copyActNum\":{\"id\":4,\"uid\":7,\"chapter\":4,\"num\":2}}");
		var cell = new GameObject("Cell").AddComponent<Cell_CopyActivInfoItem_boar>();
		typeof(Cell_CopyActivInfoItem_boar).GetField("vo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cell, new Vo_CellCopy(DataPort.copyAct.GetSection(401)));

		// What the scenes hold: the busy overlay, the UI root with its front canvas, the SDK object.
		GameObject loaderPrefab = EngineHost.CreatePrefab("Loader");
		GameObject busy = new GameObject("loaderObj");
		busy.transform.SetParent(loaderPrefab.transform, false);
		Loader loader = loaderPrefab.AddComponent<Loader>();
		loader.loaderObj = busy;
		typeof(Loader).GetField("txtInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(loader, busy.AddComponent<TMPro.TextMeshProUGUI>());
		EngineHost.RegisterResource("Load/Loader", loaderPrefab);
		EngineHost.RegisterResource(UIViewName.BUNDLE_DIR + "/TipInBag", EngineHost.CreatePrefab("TipInBag", typeof(UIView), typeof(TipInBagPanel)));
		new GameObject("UIController").AddComponent<UIController>().canvasFront = new GameObject("CanvasFront").AddComponent<Canvas>();
		new GameObject("GameStartConfig").AddComponent<GameStartConfig>().GameVersion = "1.0.0";
		GameObject sdk = new GameObject("VelvaRaSDK");
		sdk.AddComponent<SDKConnector>();
		sdk.AddComponent<VelvaRaSDK>();
		int listChanges = 0;
		Cell_ActivNormal.OnValueChange = () => listChanges++;
		EngineHost.RealTime = true;
		string ip = GameVO.IP;
		int port = GameVO.Port;
		using (var zone = new Zone())
		{
			try
			{
				zone.replies["CopyActivity.sweep_boar"] = "{\"addWards\":\"pexp_1|50,i_3|2,g_1|100\",\"user_copyActNum\":{\"id\":4,\"uid\":7,\"chapter\":4,\"num\":1}}";
				GameVO.IP = "127.0.0.1";
				GameVO.Port = zone.Port;
				bool connected = false;
				// A test before may have left the socket layer set up with its "<Net>" pump gone with its scene.
				Server.SocketServer.UnInit();
				SocketController.connectGame(d => connected = true);
				Assert.True(EngineHost.RunUntil(() => connected && SocketController.connected(), 10f));

				cell.OnClickClean();

				Assert.True(EngineHost.RunUntil(() => UIViewManager.FindPanel("TipInBag") != null, 10f), "no reply shown");
				JsonData p = zone.sent["CopyActivity.sweep_boar"];
				Assert.Equal(401, (int)p["cid"]);
				Assert.Equal(3, (int)p["star"]);
				// The reply went through before (plays left) and the callback (bag tip without team exp).
				Assert.Equal(1, DataPort.copyAct.GetCopyNumBuyChapter(4).num);
				Assert.Equal("i_3|2,g_1|100", UIViewManager.FindPanel("TipInBag").GetComponent<TipInBagPanel>().Data);
				Assert.Equal(1, listChanges);

				// No plays left: the sweep is refused before anything is sent.
				Before("{\"user_copyActNum\":{\"id\":4,\"uid\":7,\"chapter\":4,\"num\":0}}");
				int before = zone.calls.Count;
				cell.OnClickClean();
				Assert.False(EngineHost.RunUntil(() => zone.calls.Count > before, 1f));
			}
			finally
			{
				Cell_ActivNormal.OnValueChange = null;
				EngineHost.RealTime = false;
				GameVO.IP = ip;
				GameVO.Port = port;
				Server.SocketServer.UnInit();
				SocketController.Reset();
			}
		}
	}

	static string Dig(int buytimes, int digTime)
	{
		return "{\"uid\":7,\"copyID\":1,\"type\":\"1,2\",\"status\":\"0,0\",\"num\":0,\"award\":\"a,b\",\"fight\":\"0,0\",\"isBox\":0,\"isPass\":0,"
			+ "\"isDouble\":0,\"refresh\":0,\"datetime\":1700000000000,\"buytimes\":" + buytimes + ",\"dig_time\":" + digTime + "}";
	}

	[Fact]
	public void GemMineDigsLeftFollowBoughtTimes()
	{
		Before("{\"baseInit\":{\"num_add_dig\":5,\"num_buy_dig\":2,\"num_refresh_dig\":10}}");
		Port_copyActivity_dig port = DataPort.copyDig;
		Assert.False(port.IsCanBuyExTimes());

		// The dig screens hand their reply's user_copyActivityDig to the port.
		int changes = 0;
		port.onValueChanged += u => changes++;
		port.Load(JsonMapper.ToObject(Dig(0, 10)));
		User_copyActivity_dig dig = port.userVo;
		Assert.Equal(0, dig.GetLeastNum());
		Assert.False(dig.IsCanDig());
		Assert.True(port.IsCanBuyExTimes());

		port.Load(JsonMapper.ToObject(Dig(2, 12)));
		Assert.Same(dig, port.userVo);
		Assert.Equal(2, changes);
		Assert.Equal(2 * 5 + 10 - 12, dig.GetLeastNum());
		Assert.True(dig.IsCanDig());
		Assert.False(port.IsCanBuyExTimes());
	}

	[Fact]
	public void TowerReplyLoadsLayersRankAndWorldLevel()
	{
		Before("{\"user\":{\"uid\":7},"
			+ "\"user_copyActivity_tower\":[{\"id\":1,\"uid\":7,\"towerid\":1,\"layer\":3,\"isPass\":true,\"fightPro\":\"\"},"
			+ "{\"id\":2,\"uid\":7,\"towerid\":1,\"layer\":5,\"isPass\":false,\"fightPro\":\"\"}],"
			+ "\"user_tower\":[{\"id\":1,\"uid\":8,\"layer\":9},{\"id\":2,\"uid\":7,\"layer\":4,\"isGet\":\"true\",\"isPass\":false}],"
			+ "\"user_tower_fight\":{\"lv\":40,\"mlv\":42,\"coe\":1.5,\"mcoe\":2}}");
		Port_Tower port = DataPort.tower;
		Assert.Equal(5, port.getCurrLayer().layer);
		Assert.Equal(5, port.GetVoBuyLayer(3).layer);
		Assert.Null(port.GetVoBuyLayer(5));
		User_tower mine = port.GetMainTower();
		Assert.Equal(4, mine.layer);
		Assert.Equal(1, mine.isGet);
		Assert.Equal(40, port.GetWorldLv());
		Assert.Equal(42, port.GetMonsterLv());
		Assert.Equal(1.5f, port.GetWorldDiff());
		Assert.Equal(2f, port.GetMonsterDiff());

		// A later layer record updates its entry; a reply with isPass alone marks the first tower record.
		Before("{\"user_copyActivity_tower\":{\"id\":1,\"uid\":7,\"towerid\":1,\"layer\":6,\"isPass\":true,\"fightPro\":\"\"},"
			+ "\"user_tower\":{\"isPass\":true}}");
		Assert.Equal(2, port.GetAll().Count);
		Assert.Equal(6, port.getCurrLayer().layer);
		Assert.Equal(1, port.getCurrLayer().id);
		Assert.False(mine.isPass);
		Assert.Same(mine, port.GetMainTower());
	}

	[Fact]
	public void RuneTowerSpawnsEnemiesOfOneDelayOnOneSide()
	{
		for (int eid = 1; eid <= 6; eid++)
			Insert("base_enemy", "id", eid, "urlSwf", "enemy" + eid);
		var fight = new Base_fight
		{
			id = 1,
			data = "{\"startZoom\":1,\"wave\":[{\"enemys\":[{\"eid\":1,\"isEnemy\":1,\"delay\":0},{\"eid\":2,\"isEnemy\":1,\"delay\":0},{\"eid\":3,\"isEnemy\":1,\"delay\":4},{\"eid\":4,\"isEnemy\":1,\"delay\":4}]},"
				+ "{\"enemys\":[{\"eid\":5,\"isEnemy\":1,\"delay\":1},{\"eid\":6,\"isEnemy\":1,\"delay\":1}]}]}"
		};
		var rune = new GameObject("FightTypeTowerRune").AddComponent<FightTypeTowerRune>();
		rune.OnSetFightData(fight);

		FightData data = fight.jData.listFights[0];
		Assert.Same(fight, rune.base_fight);
		Assert.False(data.startZoom);
		foreach (FightWave wave in data.listWave)
		{
			foreach (FightEnemy enemy in wave.listEnemy)
			{
				Assert.True(enemy.pos == 11 || enemy.pos == 12);
				Assert.Equal(wave.listEnemy.Find(e => e.delay == enemy.delay).pos, enemy.pos);
			}
		}
	}

	static string Despair(int cid, int chapter, bool pass)
	{
		return "{\"id\":" + cid + ",\"uid\":7,\"cid\":" + cid + ",\"chapter\":" + chapter + ",\"ispass\":" + (pass ? "true" : "false") + ",\"num\":0}";
	}

	[Fact]
	public void DespairChapterIsPassedWhenAllItsStagesArePassed()
	{
		Insert("base_towerdespair", "id", 11, "part", 1, "layer", 1);
		Insert("base_towerdespair", "id", 12, "part", 1, "layer", 2);
		Insert("base_towerdespair", "id", 21, "part", 2, "layer", 1);
		Insert("base_towerdespair", "id", 22, "part", 2, "layer", 2);
		// The stage rows themselves (User_copyactivity_despair.baseData) are read from base_copyactivity_despair.
		Insert("base_copyactivity_despair", "id", 11, "part", 1, "layer", 1);
		Insert("base_copyactivity_despair", "id", 12, "part", 1, "layer", 2);
		Insert("base_copyactivity_despair", "id", 21, "part", 2, "layer", 1);
		Before("{\"user_copyactivity_despair\":[" + Despair(11, 1, true) + "," + Despair(12, 1, false) + "," + Despair(21, 2, true) + "]}");
		Port_TowerDespair port = DataPort.towerDespair;
		Assert.True(port.isOpenChapterID(2));
		Assert.False(port.isOpenChapterID(3));
		Assert.False(port.isPassChapterID(1));
		Assert.False(port.isPassChapterID(2));
		Assert.Equal(21, port.getLastCopy().cid);

		User_copyactivity_despair stage = port.GetSection(12);
		Before("{\"user_copyactivity_despair\":" + Despair(12, 1, true) + "}");
		Assert.Same(stage, port.GetSection(12));
		Assert.Equal(3, port.GetCopyAll().Count);
		Assert.True(port.isPassChapterID(1));
		Assert.False(port.isPassChapterID(2));
	}

	[Fact]
	public void TreasureBayReplyLoadsScoreWindowAndOpenCap()
	{
		var seen = new List<User_chest>();
		DataPort.chest.onValueChangedUserChest += seen.Add;
		Before("{\"baseInit\":{\"chestnum\":30},\"user_chest_show\":{\"st\":100,\"et\":200},"
			+ "\"user_chest\":{\"id\":1,\"uid\":7,\"integral\":50,\"oldIntegral\":20,\"num\":3}}");
		Port_Chest port = DataPort.chest;
		Assert.Equal(100, port.userChestShow.st);
		Assert.Equal(200, port.userChestShow.et);
		Assert.Equal(50, port.userChest.integral);
		Assert.Equal(3, port.userChest.num);
		Assert.Equal(new[] { port.userChest }, seen);
		version.gulfType = VersionEnum.GulfType.YAYA;
		Assert.Equal(50, port.GetChestOpenMaxNum());
		version.gulfType = VersionEnum.GulfType.JP;
		Assert.Equal(30, port.GetChestOpenMaxNum());
	}

	[Fact]
	public void ArenaReplyListsOpponentsWithTheVipSlotLast()
	{
		Before("{\"user\":{\"uid\":7,\"vip\":1,\"spar\":99},\"user_ladder\":{\"rank\":50,\"count\":0,\"addCount\":1,\"addCountPrice\":100,\"players\":["
			+ "{\"uid\":\"1\",\"rank\":40},{\"uid\":\"2\",\"rank\":30},null,{\"uid\":\"4\",\"rank\":10}]}}");
		Port_Ladder port = DataPort.ladder;
		User_ladder ladder = port.userLadder;
		Assert.Equal(50, ladder.rank);
		// Slot 3 is the one matched by VIP: it goes after the others, which go by rank.
		Assert.Equal(new[] { "2", "1", "4" }, ladder.listLadderPlayerInfoVo.ConvertAll(p => p.uid));
		Assert.True(ladder.listLadderPlayerInfoVo[2].isLowChallenge);
		Assert.False(port.isCanChanglle());
		Assert.True(port.isCanAddCountChanglle());
		Assert.False(port.isSparEnough());
		Before("{\"updateUser\":{\"spar\":101}}");
		Assert.True(port.isSparEnough());

		// Once the arena is left, late refreshes do not bring the record back.
		port.removeUserLadder();
		port.refreshPlayers(JsonMapper.ToObject("{\"rank\":1}"));
		Assert.Null(port.userLadder);
		Assert.False(port.isCanChanglle());
	}

	[Fact]
	public void KingOfBattleRepliesMoveThroughItsStages()
	{
		Before("{\"fs_ready\":{\"state\":1,\"open\":[3,5],\"title\":{\"tip\":\"cup\",\"num\":2,\"time\":600},\"enroll\":1,\"noEnroll\":\"False\","
			+ "\"servers\":[],\"team\":[]}}");
		Port_KingOfBattle port = DataPort.kingOfBattle;
		Assert.Equal(1, port.State);
		Assert.Equal(new[] { 3, 5 }, port.OpenNum);
		Assert.Equal("cup", port.Info);
		Assert.Equal(2, port.Num);
		Assert.Equal(600, port.Time);
		Assert.Equal(1, port.Enroll);
		Assert.False(port.KOBReadyData.noEnroll);
		Assert.Empty(port.KOBReadyData.fsServerVo);

		// The qualifying stage keeps what its reply leaves out.
		Before("{\"fs_qualifying\":{\"state\":2,\"myRecord\":4,\"fid\":9,\"records\":[]}}");
		Assert.Equal(2, port.State);
		Assert.Equal(new[] { 3, 5 }, port.OpenNum);
		Assert.Equal(1, port.Enroll);
		Assert.Equal(4, port.KOBQualifyingData.myRecord);
		Assert.Equal(9, port.KOBQualifyingData.fid);
		Assert.Empty(port.KOBQualifyingData.myTeam);

		Before("{\"fsOpen\":1}");
		Assert.Equal(1, port.FsOpen);
		Assert.Equal(2, port.State);
	}

	[Fact]
	public void MonsterCardsAreEnoughWhenOwnedCoverTheUpgradesAhead()
	{
		var groups = new List<Base_monster_group>
		{
			new Base_monster_group { id = 1, chapter = 1, type = 1, lv = 1, monster = "mo_5:1" },
			new Base_monster_group { id = 2, chapter = 1, type = 1, lv = 2, monster = "mo_5:2,mo_6:9" },
			new Base_monster_group { id = 3, chapter = 2, type = 1, lv = 1, monster = "mo_5:9" },
		};
		typeof(Port_monsterCard).GetField("_baseGroup", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(DataPort.monsterC, groups);
		Before("{\"user_monster\":{\"id\":1,\"uid\":7,\"mid\":5,\"num\":2},"
			+ "\"user_monster_copy\":[{\"id\":1,\"cid\":1,\"chapter\":1,\"gid\":\"1:0\"}]}");
		Port_monsterCard port = DataPort.monsterC;
		Assert.Equal(1, port.getLastCopy().chapter);
		// Levels 1 and 2 of chapter 1 are still ahead: 3 of monster 5 are needed.
		Assert.False(port.IsAdequate(5));
		Assert.True(port.IsAdequate(7));

		Before("{\"user_monster\":{\"id\":1,\"uid\":7,\"mid\":5,\"num\":3}}");
		Assert.Equal(3, port.GetMonsterBuyMid(5).num);
		Assert.True(port.IsAdequate(5));
		// Level 1 reached: only level 2 (2 of monster 5) is ahead.
		Before("{\"user_monster\":{\"id\":1,\"uid\":7,\"mid\":5,\"num\":2},\"user_monster_copy\":{\"id\":1,\"gid\":\"1:1\"}}");
		Assert.Single(port.GetCopyAll());
		Assert.True(port.IsAdequate(5));
	}

	static string Maid(int id, int lv, bool train, int et)
	{
		return "{\"id\":" + id + ",\"uid\":7,\"mid\":" + (100 + id) + ",\"lv\":" + lv + ",\"exp\":0,\"goldlv\":0,\"giftlv\":0,\"boxlv\":0,\"train\":" + (train ? "true" : "false")
			+ ",\"ET\":" + et + ",\"status\":0,\"fightST\":0,\"ouid\":0,\"opponent\":\"\"}";
	}

	static string Travel(int id, int num)
	{
		return "{\"id\":" + id + ",\"uid\":7,\"num\":" + num + ",\"allaward\":\"\",\"award\":\"\",\"name\":\"\",\"snatch\":\"\",\"status\":false}";
	}

	[Fact]
	public void MaidReplyLoadsMaidsAndTravels()
	{
		version.maidOpenType = VersionEnum.MaidOpenType.JIUSHU;
		Before("{\"serverTime\":10000,\"user_maid\":[" + Maid(2, 0, false, 0) + "," + Maid(1, 3, true, 20800) + "],"
			+ "\"user_maid_travel\":[" + Travel(1, 5) + "," + Travel(3, 2) + "," + Travel(2, 4) + "]}");
		Port_Maid port = DataPort.maid;
		Assert.Equal(new[] { 1, 2 }, port.GetDataAll().ConvertAll(m => m.id));
		User_maid sent = port.GetCurrMaid();
		Assert.Equal(1, sent.id);
		Assert.Same(sent, port.GetOutMaid());
		Assert.True(port.IsHasLeastOneMaid());
		Assert.Equal(new[] { 3, 2, 1 }, port.GetDataAllTravel().ConvertAll(t => t.id));
		Assert.Equal(3, port.getOneSmallTravel().id);
		Assert.Equal(2, port.getNumTravelOver(4));
		// 10800 s of 6 × 7200 s still to go: 4 slots done.
		Assert.Equal(4, port.getNumTravel(sent));

		Before("{\"user_maid_travelDel\":{\"id\":3},\"user_maid\":" + Maid(1, 3, true, 0) + "}");
		Assert.Equal(new[] { 2, 1 }, port.GetDataAllTravel().ConvertAll(t => t.id));
		Assert.Equal(2, port.GetDataAll().Count);
		// The trip is over and travels remain: every slot counts.
		Assert.Equal(6, port.getNumTravel(sent));
	}
}

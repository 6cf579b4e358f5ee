// Sweep, event stages, gem mine, tower, rune tower, land of despair, treasure bay, world boss,
// arena, King of Battle, monster cards, maid: the server reply handed to the program's own
// SocketController.before, then the port rules their screens use. Each test runs on its own copy of the
// database built from base.sql, with the base_* rows it needs inserted as parameters.
using System.Collections.Generic;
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

	public JobsStagesTests()
	{
		EngineHost.Reset();
		DataPort.Reset();
		// The "db" bundle with the database as "_db", and the DB/DBManager prefab's parts (DatabaseTests).
		dbObject = TestDatabase.Open();
		// The cover scene's VersionInit with the build's switches, and the "God" prefab behind Singleton.Instance.
		EngineHost.RegisterResource("God", EngineHost.CreatePrefab("God", typeof(Singleton)));
		GameObject init = new GameObject("VersionInit");
		init.SetActive(false);
		init.AddComponent<VersionInit>().versionVo = PanelHost.Version();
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
		// No recovery time in the reply: the countdown is kept.
		Assert.Equal(120, raids.recoveryET);
		Assert.Equal(120, DataPort.raids.raidsRefushTime);
	}

	static string CopyActivity(int id, int copyID, int chapter, int isPass, string stars)
	{
		return "{\"id\":" + id + ",\"uid\":7,\"copyID\":" + copyID + ",\"chapter\":" + chapter + ",\"copyType\":1,\"share\":\"0,0\",\"isPass\":" + isPass
			+ ",\"isFirst\":0,\"num\":3,\"resetNum\":0,\"starMissionStatus\":\"" + stars + "\"}";
	}

	[Fact]
	public void EventStagesReplyLoadsStagesPlaysAndOpenTimes()
	{
		// base.sql's 101 (part 1, pass 1) and the part's second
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

		// Open windows of the wild-boar stages (type 4), sorted by start.
		Assert.Equal(new[] { 100, 200 }, port.GetUserCopyActivityShowGroup(4).listShowGroup.ConvertAll(s => s.st));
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
		// The stage rows themselves (User_copyactivity_despair.baseData) are read from base_copyactivity_despair
		// (base.sql's 11, 12, 21).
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
		Assert.Equal(50, port.GetChestOpenMaxNum());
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
		Insert("base_monster_group", "id", 1, "chapter", 1, "type", 1, "lv", 1, "monster", "mo_5:1");
		Insert("base_monster_group", "id", 2, "chapter", 1, "type", 1, "lv", 2, "monster", "mo_5:2,mo_6:9");
		Insert("base_monster_group", "id", 3, "chapter", 2, "type", 1, "lv", 1, "monster", "mo_5:9");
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

	[Fact]
	public void MonsterChapterIsRedWhenAnyOfItsGroupsCanBeActivated()
	{
		Insert("base_monster_group", "id", 1, "chapter", 2, "type", 1, "lv", 1, "monster", "mo_5:9");
		Insert("base_monster_group", "id", 2, "chapter", 2, "type", 2, "lv", 1, "monster", "mo_6:1");
		Before("{\"user_monster\":{\"id\":1,\"uid\":7,\"mid\":6,\"num\":1},"
			+ "\"user_monster_copy\":[{\"id\":1,\"cid\":2,\"chapter\":2,\"gid\":\"1:0,2:0\"}]}");
		// The second group's one monster is held, though the first group's nine are not.
		Assert.True(DataPort.monsterC.HaseActivBuyChapter(2));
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
		Before("{\"serverTime\":10000,\"baseInit\":{\"fb\":\"\",\"actionPro\":\"\",\"maid_max\":6},\"user_maid\":[" + Maid(2, 0, false, 0) + "," + Maid(1, 3, true, 20800) + "],"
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

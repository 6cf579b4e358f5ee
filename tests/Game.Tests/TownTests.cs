// The town: its scenes as the start registers them (start/Town.cs)
// loaded on the engine's frames after the login reply, linked to a zone server of the test's own on the game's wire.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using AssetBundles;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class TownTests : IDisposable
{
	readonly List<Action> undo = new List<Action>();

	public TownTests()
	{
		DataPort.Reset();
		EngineHost.Reset();
		Server.SocketServer.UnInit();
	}

	public void Dispose()
	{
		for (int i = undo.Count - 1; i >= 0; i--) undo[i]();
		Server.SocketServer.UnInit();
		DataPort.Reset();
		EngineHost.RealTime = false;
		EngineHost.Reset();
	}

	/// <summary>What the cover leaves for the town: the database, the version settings, the persistent root (Singleton
	/// with the heartbeat's TimerGlobal), the busy overlay, the floor buttons' loading mark, the SDK, the role's model
	/// (town/person) and the bundles of the download's list "0" loaded by LoadManager as LogoScript loads them (the others
	/// come on demand). What to undo goes to undo.</summary>
	internal static void Cover(List<Action> undo)
	{
		// kept over scene loads as DB.DBManager.CreateDBManager keeps it
		GameObject db = TestDatabase.Open();
		UnityEngine.Object.DontDestroyOnLoad(db);
		undo.Add(() => TestDatabase.Close(db));
		GameObject version = new GameObject("VersionInit");
		version.SetActive(false);
		version.AddComponent<VersionInit>().versionVo = PanelHost.Version();
		version.AddComponent<GameStartConfig>().GameVersion = "1.0.0";
		version.SetActive(true);
		EngineHost.RegisterResource("God", EngineHost.CreatePrefab("God", typeof(Singleton), typeof(TimerGlobal)));
		GameObject busy = EngineHost.CreatePrefab("Loader");
		Kit.Add(busy, "Loader");
		EngineHost.RegisterResource("Load/Loader", busy);
		GameObject loading = EngineHost.CreatePrefab("LoaderUI");
		Kit.Add(loading, "LoaderUI");
		EngineHost.RegisterResource("Load/LoaderUI", loading);
		GameObject sdk = new GameObject("VelvaRaSDK");
		sdk.AddComponent<com.pelsalio.starsdk.SDKConnector>();
		sdk.AddComponent<VelvaRaSDK>();

		var hashes = new Dictionary<string, Hash128>();
		foreach (var b in System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(Root("stubs/GameServer/cdn/Android"))).AsObject())
			hashes[b.Key] = Hash128.Parse((string)b.Value["hash"]);
		AssetBundleManager.AssetBundleManifestObject = EngineHost.CreateManifest(hashes.ToDictionary(h => h.Key, h => new string[0]), hashes);
		AssetBundleManager bundles = AssetBundleManager.CreateInstance();
		foreach (string name in hashes.Keys)
			bundles.SetAssetCaching(name);
		FieldInfo sizes = typeof(AssetBundleUpdate).GetField("assetSizeDict", BindingFlags.NonPublic | BindingFlags.Static);
		sizes.SetValue(null, System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(Root("stubs/GameServer/cdn/assetbundleinfo"))));
		AssetBundleUpdate.BundleRequestList = new BundleRequestListScriptableObject[0];
		PropertyInfo initialized = typeof(AssetBundleUpdate).GetProperty("IsInitialize");
		initialized.SetValue(null, true);
		undo.Add(() =>
		{
			initialized.SetValue(null, false);
			AssetBundleUpdate.BundleRequestList = null;
			sizes.SetValue(null, null);
			AssetBundleManager.ResetAssetBundleManagerInfo();
			foreach (string loads in new[] { "AssetOperationLoad", "groupAssetOperationLoad" })
				((System.Collections.IDictionary)typeof(LoadManager).GetField(loads, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		});
		EngineHost.RegisterAssetBundle("audio/role", new Dictionary<string, UnityEngine.Object>());
		EngineHost.RegisterAssetBundle("town/person", new Dictionary<string, UnityEngine.Object> { ["1001"] = Assets.Person("1001") });
		Town.Bundles(new[] { "1001" });
		bool loaded = false;
		AppLoad.LoadAsset("town/ui", "0", () => loaded = true);
		Assert.True(EngineHost.RunUntil(() => loaded, 10f));
	}

	/// <summary>A zone server of the test's own, linked by SocketController.connectGame: the test reads the client's
	/// calls and answers them.</summary>
	internal static NetworkStream Zone(List<Action> undo)
	{
		EngineHost.RealTime = true;
		TcpListener zone = new TcpListener(IPAddress.Loopback, 0);
		zone.Start();
		undo.Add(zone.Stop);
		int port = GameVO.Port;
		string ip = GameVO.IP;
		undo.Add(() =>
		{
			GameVO.Port = port;
			GameVO.IP = ip;
		});
		GameVO.IP = "127.0.0.1";
		GameVO.Port = ((IPEndPoint)zone.LocalEndpoint).Port;
		bool connected = false;
		SocketController.connectGame(d => connected = true);
		Assert.True(EngineHost.RunUntil(() => connected && zone.Pending(), 10f));
		System.Threading.Thread.Sleep(100);
		TcpClient client = zone.AcceptTcpClient();
		undo.Add(() =>
		{
			client.Close();
			EngineHost.RunUntil(() => !SocketController.connected(), 10f);
		});
		return client.GetStream();
	}

	static string Root(string file)
	{
		for (var dir = new System.IO.DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (System.IO.File.Exists(System.IO.Path.Combine(dir.FullName, file)))
				return System.IO.Path.Combine(dir.FullName, file);
		throw new System.IO.FileNotFoundException(file);
	}

	// After the login reply of a player in town 1 (as the zone stand-in sends it), the town's scenes load as
	// the start registers them: MainController.Awake and Start run to their end (the item cells pooled, the notice
	// panel opened by itself once after login, the data check's timer added), the player's role stands at the town's
	// born place, the walk leaves the old room (W.L) and the heartbeat goes out on its timer. A town scene of another
	// town moves the player there (Main.GotoTown) and sets its NPC stage from the reply; the walk's handlers take the
	// server's pushes.
	[Fact]
	public void TownLoadsWithTheRoleTheFirstPanelAndTheHeartbeat()
	{
		Cover(undo);
		NetworkStream link = Zone(undo);
		int curSence = ControllerMap.curSence;
		string npcCopy = DORVILIO.Walk.LocalRoleCreater.npcCopy;
		PlayerPrefs.DeleteKey("7:guideStrengthen:");
		undo.Add(() =>
		{
			PlayerPrefs.DeleteKey("7:guideStrengthen:");
			ControllerMap.curSence = curSence;
			DORVILIO.Walk.LocalRoleCreater.npcCopy = npcCopy;
			Port_sign.isLand = true;
		});
		// The login reply: the player, its role, the game's settings with the stamina windows, the day's windows,
		// liveness chests, event stage plays, monster book and VIP rewards, and the notices.
		string actionPro = "{\\\"cost\\\":\\\"spar:20\\\",\\\"0\\\":{\\\"timeS\\\":43200,\\\"timeE\\\":50400,\\\"awards\\\":\\\"action:60\\\"}}";
		string plays = string.Join(",", new[] { 1, 2, 3, 4 }.Select(c => "{\"id\":" + c + ",\"uid\":7,\"chapter\":" + c + ",\"num\":2}"));
		Assert.True(TestDatabase.Before("{\"user\":{\"uid\":7,\"name\":\"me\",\"lv\":2,\"roleId\":1001,\"teachID\":3,\"town\":1,\"actGet\":\"3\",\"reds\":\"\"}," +
			"\"user_pet\":[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":2,\"position\":1}],\"dayZero\":1750000000,\"serverTime\":1750000001,\"baseInit\":{\"fb\":\"\",\"actionPro\":\"" + actionPro + "\"}," +
			"\"user_action_get\":{\"id\":7,\"uid\":7,\"status\":\"3\",\"lastTime\":0},\"user_mission_box\":{\"id\":7,\"uid\":7,\"status\":\"0\"},\"user_copyActNum\":[" + plays + "]," +
			"\"user_monster_info\":{\"id\":7,\"uid\":7,\"copyNum\":0,\"ET\":0},\"user_vip\":{\"id\":7,\"uid\":7,\"isGet\":\"\",\"dailyGet\":false}," +
			"\"NoticeActList\":[{\"id\":1,\"pic\":\"notice1\",\"openlv\":1,\"func\":\"\"}],\"user_noticeAct\":{\"uid\":7,\"isAuto\":0,\"datetime\":0}}").success);

		Town.Register();
		SceneManager.LoadScene("scene_1");
		SceneManager.LoadScene("Main", LoadSceneMode.Additive);
		DORVILIO.Walk.LocalRoleCreater creater = null;
		Assert.True(EngineHost.RunUntil(() => (creater = DORVILIO.Walk.LocalRoleCreater.singleton) != null && creater.GetComponentInChildren<PersonModel>() != null, 10f));
		Assert.NotNull(MainController.instance);
		Assert.False(Port_sign.isLand);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<CommonCell>(true));
		Assert.True(UIViewManager.FindPanel("NoticeAct").IsShow);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<midetec.ValidationTimer>());
		// the login came at the day's first second, when the guide's red note (no record of it yet) lights if the
		// team is below base.sql's recommended power for the player's level (a level-2 role's power against 2000).
		Assert.Equal(1, DataPort.redMessage.dicHasRed["guideStrengthen"]);
		Assert.Equal(1, ControllerMap.curSence);
		Assert.Equal("100", DORVILIO.Walk.LocalRoleCreater.npcCopy);
		PersonModel role = creater.GetComponentInChildren<PersonModel>();
		Assert.Equal("1001", role.name.Replace("(Clone)", string.Empty));
		Assert.Same(creater.transform, role.transform.parent);
		Assert.Equal(creater.defaultPos.transform.position, role.transform.position);
		Assert.Equal("1", JobsStartTests.ReadCall(link, "W.L")["1"].ToString());

		// The heartbeat goes out when the server's time reaches a hundred.
		TimerGlobal.SEVER_TIME = 1750000099;
		Assert.Equal("1750000100", JobsStartTests.ReadCall(link, "Main.socket_hold_link")["RSize"].ToString());

		// Town 2's scene: the player is moved there and its NPC stage follows the reply.
		SceneManager.LoadScene("scene_2");
		JsonData go = JobsStartTests.ReadCall(link, "Main.GotoTown");
		Assert.Equal("2", go["town"].ToString());
		JobsStartTests.Send(link, (string)go["sig"], "{\"updateUser\":{\"town\":2}}");
		Assert.True(EngineHost.RunUntil(() => DORVILIO.Walk.LocalRoleCreater.npcCopy == "200", 10f));
		Assert.Equal(2, ControllerMap.curSence);
		Assert.Equal(2, DataPort.user.data.town);

		// The town's walk handlers (the role's creater starts them) take the server's pushes (SR) again once the
		// role stands and its walk is sent (the scene left the old town's room): the treasure times are kept, a town
		// change asks for the current town.
		Assert.True(EngineHost.RunUntil(() => DORVILIO.Walk.LocalRoleCreater.singleton != null && DORVILIO.Walk.LocalRoleCreater.singleton.GetComponentInChildren<PersonModel>() != null, 10f));
		JobsStartTests.Send(link, "SR", "{\"d\":\"E@1234\"}");
		Assert.True(EngineHost.RunUntil(() => DataPort.chest.chestET == 1234, 10f));
		JobsStartTests.Send(link, "SR", "{\"d\":\"C@\"}");
		JsonData again = JobsStartTests.ReadCall(link, "Main.GotoTown");
		Assert.Equal("2", again["town"].ToString());
		JobsStartTests.Send(link, (string)again["sig"], "{\"updateUser\":{\"town\":2}}");
		Assert.True(EngineHost.RunUntil(() => Server.SocketServer.getCurrentAPI() == string.Empty, 10f));
	}

	// The town camera that follows the role (CameraFollowA): held at the end of its x range while the role walks past
	// it, it turns back to the role gradually once the role is inside the range again.
	[Fact]
	public void CameraTurnsBackToTheRoleGraduallyAfterItsLimit()
	{
		GameObject camera = new GameObject("Camera");
		camera.transform.position = new Vector3(0f, 0f, -3f);
		var follow = camera.AddComponent<DORVILIO.Walk.CameraFollowA>();
		follow.xrange = new Vector2(-2f, 2f);
		Transform role = (follow.targetObject = new GameObject("Role").AddComponent<PersonModel>()).transform;
		float Off() => Quaternion.Angle(camera.transform.rotation, Quaternion.LookRotation(role.position - camera.transform.position));
		EngineHost.RunFrames(1);
		role.position = new Vector3(5f, 0f, 0f);
		EngineHost.RunFrames(30);
		Assert.Equal(2f, camera.transform.position.x, 2);
		Assert.True(Quaternion.Angle(camera.transform.rotation, Quaternion.identity) < 1f);
		// back inside: a frame later the camera has turned only a little of the way
		role.position = new Vector3(-1f, 0f, 0f);
		EngineHost.RunFrames(1);
		Assert.True(Off() > 20f, "snapped: " + Off());
		Assert.True(EngineHost.RunUntil(() => Off() < 1f, 10f));
	}
}

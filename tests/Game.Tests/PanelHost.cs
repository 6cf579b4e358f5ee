// What a panel's test stands on: the database (base.sql and the test's rows), the panel prefabs of
// start/Panels.cs, the town's UI root with its front canvas, and the zone link of SocketController to a
// listener of the test's own on this machine. A test opens its panel by name (MainController.OpenUI, as the
// town's button does), reads the call the panel sends off the wire (Sent), and hands the reply to
// SocketServer's dispatcher as the socket does (Reply: the frame into the link's incoming queue, which the
// socket's decoder fills and the "<Net>" pump empties on the next frame). An exception the game's code logs while
// the host stands fails the test as the host goes (Dispose).
using System;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using LitJson;
using UnityEngine;
using Xunit;

public sealed class PanelHost : IDisposable
{
	/// <summary>A main role (base_pet 1001 of base.sql) as the replies list a player's heroes.</summary>
	public const string RolePets = "[{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":1}]";
	/// <summary>The exp row of level 30 (which base.sql lacks), the level of the role the hero, gear and mount pages show.</summary>
	public static readonly object[] Level30 = TestDatabase.Row("INSERT INTO base_exp (id, lv, exp, exp2, pexp, pexp2) VALUES (?, ?, ?, ?, ?, ?)", 30, 30, 2900, 43500, 2900, 43500);

	/// <summary>The build's VersionVo as the cover scene makes it (Scenes.Version) from start/settings.json.</summary>
	public static VersionVo Version()
	{
		StartSettings.Load(BattleTests.Root("start/settings.json"));
		return Scenes.Version();
	}

	/// <summary>What the zone's login reply holds for the town beyond the player uid, as the server stand-in adds it
	/// (stubs/GameServer/Town.cs) from start/settings.json's GameServer.town: the game's settings (baseInit, its stamina
	/// windows as text), the day's stamina windows (none open yet), the liveness chests, the event stages' plays, the
	/// monster book, the VIP rewards (a flag for each VIP level of base.sql's base_vip), the treasure bay (none
	/// reached), the summons' free draws (none cooling down), the new server's activities open from today, the sign
	/// record and the achievements (none), the ways of getting things (no shop's goods); members of a reply's JSON.</summary>
	public static string TownLogin(int uid)
	{
		StartSettings.Load(BattleTests.Root("start/settings.json"));
		var town = JsonNode.Parse(StartSettings.Get("GameServer").GetProperty("town").GetRawText());
		var init = town["baseInit"].AsObject();
		var windows = init["actionPro"].AsObject().Select(w => w.Key).Where(k => char.IsDigit(k[0])).Select(k => "3");
		init["actionPro"] = init["actionPro"].ToJsonString();
		int days = (int)town["newActivityDays"];
		// the land of despair's first stage (its first chapter and layer), as the stand-in reads it
		int despair = int.Parse(TestDatabase.BaseColumn("SELECT id FROM base_copyactivity_despair ORDER BY part, layer").First());
		DateTime today = DateTime.Today;
		JsonObject Record(JsonObject members)
		{
			members["id"] = uid;
			members["uid"] = uid;
			return members;
		}
		JsonNode Row(JsonNode a) => new JsonObject { ["id"] = (int)a["id"], ["sort"] = (int)a["id"], ["name"] = (string)a["name"], ["property"] = (string)a["property"],
			["time_show"] = today.ToString("yyyy-MM-dd HH:mm:ss"), ["time_s"] = today.ToString("yyyy-MM-dd HH:mm:ss"), ["time_e"] = today.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss"),
			["time_close"] = today.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss"), ["openType"] = true, ["days"] = days };
		string login = new JsonObject
		{
			["baseInit"] = init.DeepClone(),
			["user_action_get"] = Record(new JsonObject { ["status"] = string.Join(",", windows), ["lastTime"] = 0 }),
			["user_mission_box"] = Record(new JsonObject { ["status"] = string.Join(",", Enumerable.Repeat("0", (int)town["livelyBoxes"])) }),
			["user_copyActNum"] = new JsonArray(town["copyActivityNum"].AsObject().Select(c => (JsonNode)new JsonObject { ["id"] = int.Parse(c.Key), ["uid"] = uid, ["chapter"] = int.Parse(c.Key), ["num"] = (int)c.Value }).ToArray()),
			["user_maid"] = new JsonArray(TestDatabase.BaseColumn("SELECT id FROM base_maid").Select(m => (JsonNode)new JsonObject { ["id"] = int.Parse(m), ["uid"] = uid, ["mid"] = int.Parse(m), ["lv"] = 0, ["exp"] = 0,
				["goldlv"] = 0, ["giftlv"] = 0, ["boxlv"] = 0, ["train"] = false, ["ET"] = 0, ["status"] = 0, ["fightST"] = 0, ["ouid"] = 0, ["opponent"] = "" }).ToArray()),
			["user_monster_info"] = Record(new JsonObject { ["num"] = 0, ["refreshNum"] = 0, ["copyNum"] = 0, ["ET"] = 0, ["groupNum"] = 0, ["maxNum"] = 0 }),
			["user_raids"] = Record(new JsonObject { ["raidsNum"] = int.Parse(TestDatabase.BaseColumn("SELECT raidsMaxNum FROM base_vip WHERE lv = 0").Single()), ["addRaidsNum"] = 0, ["recoveryET"] = 0 }),
			["user_copyActivity"] = new JsonArray(TestDatabase.BaseColumn("SELECT id FROM base_copyactivity WHERE pass = 1 ORDER BY id").Zip(TestDatabase.BaseColumn("SELECT part FROM base_copyactivity WHERE pass = 1 ORDER BY id"),
				(c, part) => (JsonNode)new JsonObject { ["id"] = int.Parse(c), ["uid"] = uid, ["copyID"] = int.Parse(c), ["chapter"] = int.Parse(part), ["copyType"] = 1, ["share"] = string.Empty, ["isPass"] = 0, ["isFirst"] = 0, ["num"] = 0, ["resetNum"] = 0, ["starMissionStatus"] = "0,0,0" }).ToArray()),
			["user_copyactivity_despair"] = new JsonObject { ["id"] = despair, ["uid"] = uid, ["cid"] = despair,
				["chapter"] = int.Parse(TestDatabase.BaseColumn("SELECT part FROM base_copyactivity_despair ORDER BY part, layer").First()),
				["ispass"] = false, ["num"] = int.Parse(TestDatabase.BaseColumn("SELECT num FROM base_copyactivity_despair ORDER BY part, layer").First()) },
			["user_vip"] = Record(new JsonObject { ["isGet"] = string.Join(",", TestDatabase.BaseColumn("SELECT lv FROM base_vip WHERE lv > 0").Select(l => "0")), ["dailyGet"] = false }),
			["user_chest"] = Record(new JsonObject { ["integral"] = 0, ["oldIntegral"] = 0, ["num"] = 0 }),
			["user_box"] = Record(new JsonObject { ["oneET"] = 0, ["num"] = 0 }),
			["user_box_pump"] = Record(new JsonObject { ["oneET"] = 0, ["num"] = 0, ["limitnum"] = 0 }),
			// the recharge's packs and cards, the first charge's awards, the player's buys of each pack (the login's user
			// member, here as updateUser beside a test's own user) and cards: none
			["base_charge"] = town["charges"].DeepClone(),
			["firstCharge"] = town["firstCharge"].DeepClone(),
			["updateUser"] = new JsonObject { ["chargenum"] = string.Join(",", town["charges"].AsArray().Where(c => (int)c["type"] != 0 && (int)c["type"] != 4).Select(c => "0")) },
			["user_charge_card"] = Record(new JsonObject { ["isBuy"] = false, ["buyTime"] = 0, ["isGet"] = false, ["daysNum"] = 0, ["isBuyExtreme"] = false, ["isGetExtreme"] = false, ["buyExtremeTime"] = 0, ["todayLogin"] = 0 }),
			["user_activity_action"] = Record(new JsonObject { ["status"] = string.Join(",", windows), ["lastTime"] = 0 }),
			["newActivityDays"] = days,
			["banktime"] = (int)new DateTimeOffset(today.AddDays(days)).ToUnixTimeSeconds(),
			["base_activity"] = new JsonArray(town["activities"].AsArray().Select(Row).ToArray()),
			["user_sign"] = Record(new JsonObject { ["weekSignNum"] = 0, ["weekStatus"] = string.Join(",", Enumerable.Repeat("0", 7)), ["weekTime"] = 0 }),
			["user_achieve"] = new JsonArray(),
			["getWays"] = true, ["way_shop"] = new JsonArray(), ["way_guild"] = new JsonArray(),
		}.ToJsonString();
		return login.Substring(1, login.Length - 2);
	}

	/// <summary>The components of this type under the list that are shown.</summary>
	public static T[] Shown<T>(Component list) where T : Component
	{
		return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(list.GetComponentsInChildren<T>(), c => c.gameObject.activeInHierarchy));
	}

	/// <summary>The text of the label at path under the component (a field's child is named as the field).</summary>
	public static string TextOf(Component c, string path)
	{
		Transform t = c.transform.Find(path);
		Assert.True(t != null, path);
		return t.GetComponent<UnityEngine.UI.Text>()?.text ?? t.GetComponent<TMPro.TMP_Text>().text;
	}

	readonly GameObject db, panels;
	readonly TcpListener zone = new TcpListener(IPAddress.Loopback, 0);
	readonly TcpClient client;
	readonly NetworkStream link;
	readonly string ip = GameVO.IP;
	readonly int port = GameVO.Port;
	// The resource update is done in the town: the loads of the panels' bundles (icons) do not start it again.
	static readonly System.Reflection.PropertyInfo updated = typeof(AssetBundles.AssetBundleUpdate).GetProperty("IsInitialize");
	readonly object wasUpdated = updated.GetValue(null);
	string sig;
	readonly System.Collections.Generic.List<string> bundles = new System.Collections.Generic.List<string>();
	readonly I2.Loc.LanguageSourceData texts = new I2.Loc.LanguageSourceData(), terms;

	/// <param name="rows">Rows of the database (TestDatabase.Row) beside base.sql.</param>
	public PanelHost(params object[][] rows)
	{
		EngineHost.Reset();
		DataPort.Reset();
		Server.SocketServer.UnInit();
		Application.logMessageReceived += Watch;
		db = TestDatabase.Open(rows);
		updated.SetValue(null, true);
		// The UI bundle, loaded as the download leaves it (LoadManager holds it for GetBundleAsset).
		Panels.Register();
		AssetBundles.AssetBundleManager.LoadedAssetBundles[UIViewName.BUNDLE_DIR] = new AssetBundles.AssetBundleRef(AssetBundle.LoadFromFile(UIViewName.BUNDLE_DIR));
		LoadManager.GetBundleAsset(UIViewName.BUNDLE_DIR, string.Empty, o => { });
		// The objects the cover and town scenes hold: Singleton's "God", the version, the game version, the SDK,
		// the busy overlay of calls and the loading mark of the floor buttons, the grey material of grey images, and the UI root with its front canvas.
		EngineHost.RegisterResource("God", EngineHost.CreatePrefab("God", typeof(Singleton)));
		// God on the top canvas, as the cover scene holds it (TipPort opens the top dialogs under its parent)
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("God"), new GameObject("CanvasTop", typeof(RectTransform), typeof(Canvas)).transform);
		GameObject version = new GameObject("VersionInit");
		version.SetActive(false);
		version.AddComponent<VersionInit>().versionVo = Version();
		version.SetActive(true);
		new GameObject("GameStartConfig").AddComponent<GameStartConfig>().GameVersion = "1.0.0";
		GameObject sdk = new GameObject("VelvaRaSDK");
		sdk.AddComponent<com.pelsalio.starsdk.SDKConnector>();
		sdk.AddComponent<VelvaRaSDK>();
		GameObject loader = Kit.Prefab("Loader");
		Kit.Add(loader, "Loader");
		EngineHost.RegisterResource("Load/Loader", loader);
		EngineHost.RegisterResource("Materials/DefaultGray", new Material((Shader)null) { name = "DefaultGray" });
		GameObject loaderUI = Kit.Prefab("LoaderUI");
		Kit.Add(loaderUI, "LoaderUI");
		EngineHost.RegisterResource("Load/LoaderUI", loaderUI);
		GameObject front = new GameObject("CanvasFront", typeof(RectTransform), typeof(Canvas));
		front.tag = "CanvasFront";
		// The front panels (ResetHero and the like) open on UIController's own front canvas, apart from the tips
		// (DataPort.tip) on the tagged one, as a panel stays under the dialog it asks through.
		UIController ui = new GameObject("UIController").AddComponent<UIController>();
		ui.canvasFront = new GameObject("Front", typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
		// and its main canvas, where the equipment page opens its panels
		ui.canvasMain = new GameObject("CanvasMain", typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
		// The town's panels open in MainController's containers, apart from the tips too (a tip shown hides the views
		// beside it): without the town, in this one.
		panels = new GameObject("ContainerNormal", typeof(RectTransform), typeof(Canvas));

		I2.Loc.LocalizationManager.AddSource(texts);
		// the start's terms (start/Terms.cs: the load screens' progress ...)
		I2.Loc.LocalizationManager.AddSource(terms = Terms.Source());
		EngineHost.RealTime = true;
		zone.Start();
		GameVO.IP = "127.0.0.1";
		GameVO.Port = ((IPEndPoint)zone.LocalEndpoint).Port;
		bool connected = false;
		SocketController.connectGame(d => connected = true);
		Assert.True(EngineHost.RunUntil(() => connected && SocketController.connected(), 10f), "no link");
		client = zone.AcceptTcpClient();
		link = client.GetStream();
	}

	public void Dispose()
	{
		client.Close();
		zone.Stop();
		EngineHost.RunUntil(() => !SocketController.connected(), 5f);
		Server.SocketServer.UnInit();
		SocketController.Reset();
		GameVO.IP = ip;
		GameVO.Port = port;
		I2.Loc.LocalizationManager.Sources.Remove(texts);
		I2.Loc.LocalizationManager.Sources.Remove(terms);
		// the objects go while the player's data and the database are there, as they do when a panel closes
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>(true))
			if (root != null && root.parent == null && root.gameObject != db) UnityEngine.Object.DestroyImmediate(root.gameObject);
		TestDatabase.Close(db);
		LoadManager.UnloadAssetBundle(UIViewName.BUNDLE_DIR, true);
		foreach (string bundle in bundles) LoadManager.UnloadAssetBundle(bundle, true);
		updated.SetValue(null, wasUpdated);
		OpenFunc.ClearData();
		UICache.ClearCache();
		// a battle that a panel's reply started loading
		GameInfo.isLoadFight = false;
		EngineHost.RealTime = false;
		EngineHost.Reset();
		DataPort.Reset();
		Application.logMessageReceived -= Watch;
		Assert.True(thrown == null, "the game's code threw: " + thrown);
	}

	// The first exception out of the game's code while the host stood (the test's setup, its frames, its teardown).
	string thrown;

	void Watch(string message, string stack, LogType type)
	{
		if (type == LogType.Exception) thrown = thrown ?? stack;
	}

	/// <summary>A server reply through the program's own handling of every reply (data the panel finds loaded).</summary>
	public static void Before(string json)
	{
		Assert.True(TestDatabase.Before(json).success);
	}

	/// <summary>Texts of the language source (I2 terms) that the panel formats: term and text in pairs.</summary>
	public void Texts(params string[] termAndText)
	{
		for (int i = 0; i < termAndText.Length; i += 2) texts.SetTerm("zh-CN", termAndText[i], termAndText[i + 1]);
	}

	/// <summary>An icon bundle (icon/money ...) of blank sprites of these names, loaded as the UI bundle.</summary>
	public void Icons(string bundle, params string[] names)
	{
		var sprites = new System.Collections.Generic.Dictionary<string, UnityEngine.Object>();
		foreach (string name in names) sprites[name] = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
		EngineHost.RegisterAssetBundle(bundle, sprites);
		Load(bundle);
	}

	/// <summary>A registered bundle (start/), loaded as the UI bundle, until the host goes.</summary>
	public void Load(string bundle)
	{
		AssetBundles.AssetBundleManager.LoadedAssetBundles[bundle] = new AssetBundles.AssetBundleRef(AssetBundle.LoadFromFile(bundle));
		LoadManager.GetBundleAsset(bundle, string.Empty, o => { });
		bundles.Add(bundle);
	}

	/// <summary>Opens the view by name as the town's button does; the view, shown.</summary>
	public UIView Open(string view, object data = null)
	{
		MainController.OpenUI(view, MainController.instance ? null : panels, data);
		EngineHost.RunFrames(1);
		UIView shown = UIViewManager.FindPanel(view);
		Assert.True(shown != null && shown.IsShow, view + " is not shown");
		return shown;
	}

	/// <summary>The panel's component of the view.</summary>
	public static T Panel<T>(string view) where T : Component
	{
		return UIViewManager.FindPanel(view).GetComponentInChildren<T>(true);
	}

	/// <summary>The params of the next call of this api the client sends (others before it are passed over, unless it must
	/// be the next call of all).</summary>
	public JsonData Sent(string api, bool next = false)
	{
		while (true)
		{
			Assert.True(EngineHost.RunUntil(() => link.DataAvailable, 10f), api + " not sent");
			byte[] head = Read(8);
			JsonData frame = JsonMapper.ToObject(Encoding.UTF8.GetString(Read((head[4] << 24) | (head[5] << 16) | (head[6] << 8) | head[7])));
			JsonData p = JsonMapper.ToObject(JobsStartTests.Unwrap((string)frame["P"]));
			if (JobsStartTests.Unwrap((string)frame["A"]) != api)
			{
				Assert.False(next, api + " not the next call");
				continue;
			}
			sig = p.ContainsKey("sig") ? (string)p["sig"] : null;
			return p;
		}
	}

	/// <summary>The reply to the call Sent read last, as the socket's decoder hands it on; the frame after it ran.
	/// An exception out of the reply's handler (which SocketServer reports and swallows) fails the test with its own message.</summary>
	public void Reply(string json)
	{
		Exception thrown = null, failed = null;
		int thread = Environment.CurrentManagedThreadId;
		EventHandler<System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs> watch = (s, e) =>
		{
			if (Environment.CurrentManagedThreadId != thread) return;
			string stack = Environment.StackTrace;
			if (stack.Contains("Server.SocketServer.ReportErr")) failed = failed ?? thrown;
			else if (stack.Contains("Server.SocketServer.")) thrown = e.Exception;
		};
		AppDomain.CurrentDomain.FirstChanceException += watch;
		try
		{
			Server.Net.NetChannels.link.inMessages.Enqueue(JsonMapper.ToObject("{\"0\":8,\"SIG\":\"" + sig + "\",\"1\":" + json + "}"));
			EngineHost.RunFrames(2);
		}
		finally { AppDomain.CurrentDomain.FirstChanceException -= watch; }
		Assert.True(failed == null, "the reply's handler threw: " + failed);
	}

	/// <summary>A player's tap on the Button (or Toggle) at path under the component, as a click reaches it; the frame after
	/// it ran. An exception out of the handler fails the test.</summary>
	public static void Tap(Component c, string path = null)
	{
		Transform t = path == null ? c.transform : c.transform.Find(path);
		Assert.True(t != null && t.gameObject.activeInHierarchy, path + " is not shown");
		string thrown = null;
		Application.LogCallback watch = (m, s, type) => { if (type == LogType.Exception) thrown = thrown ?? s; };
		Application.logMessageReceived += watch;
		try
		{
			var click = new UnityEngine.EventSystems.PointerEventData(null) { button = UnityEngine.EventSystems.PointerEventData.InputButton.Left };
			Assert.True(UnityEngine.EventSystems.ExecuteEvents.Execute(t.gameObject, click, UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler), path + " takes no tap");
			EngineHost.RunFrames(1);
		}
		finally { Application.logMessageReceived -= watch; }
		Assert.True(thrown == null, "the tap's handler threw: " + thrown);
	}

	byte[] Read(int n)
	{
		byte[] buf = new byte[n];
		for (int got = 0; got < n;)
		{
			int r = link.Read(buf, got, n - got);
			Assert.True(r > 0, "link closed");
			got += r;
		}
		return buf;
	}
}

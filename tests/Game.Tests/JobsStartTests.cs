// The start of the game through the game's own code: the resource
// update and the account login against the server stand-in (stubs/GameServer, its own process on free ports),
// the rest through the replies handed to SocketController.before and the ports and rules they fill,
// over a copy of the database built from 001_Battle/db/base.sql with the rows each test inserts itself.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using AssetBundles;
using DB;
using LitJson;
using SimpleSQL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestDatabase;

[Collection("Engine")]
public class JobsStartTests : IDisposable
{
	readonly List<string> temp = new List<string>();
	readonly List<Action> undo = new List<Action>();

	public JobsStartTests()
	{
		DataPort.Reset();
		EngineHost.Reset();
		// The socket's message pump is an engine object, gone with the reset: it is set up again when a test links.
		Server.SocketServer.UnInit();
	}

	public void Dispose()
	{
		Exception failed = null;
		for (int i = undo.Count - 1; i >= 0; i--)
		{
			try
			{
				undo[i]();
			}
			catch (Exception e)
			{
				failed = failed ?? e;
			}
		}
		Server.SocketServer.UnInit();
		OpenFunc.ClearData();
		DataPort.Reset();
		EngineHost.RealTime = false;
		EngineHost.Reset();
		foreach (string path in temp)
		{
			try
			{
				if (Directory.Exists(path)) Directory.Delete(path, true);
				else File.Delete(path);
			}
			catch (IOException) { }
		}
		if (failed != null) throw failed;
	}

	static string Root()
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.csproj"))) root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
		return root;
	}

	static JsonData Reply(string json)
	{
		return JsonMapper.ToObject(json);
	}

	/// <summary>The game database as DBManager.InitDB opens it from the downloaded "db" bundle: base.sql and the
	/// rows of the test, inserted with parameters.</summary>
	void Database(params object[][] rows)
	{
		GameObject go = TestDatabase.Open(rows);
		undo.Add(() => TestDatabase.Close(go));
	}

	/// <summary>Starts the server stand-in on free ports with the start's settings and points ServerConfig at it; the
	/// process is ended when the test is disposed.</summary>
	void StartServer()
	{
		string root = Root();
		string project = Path.Combine(root, "stubs", "GameServer");
		string dir = Path.Combine(Path.GetTempPath(), "jobsstart_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		temp.Add(dir);
		string dll = Directory.Exists(Path.Combine(project, "bin")) ? Directory.GetFiles(Path.Combine(project, "bin"), "GameServer.dll", SearchOption.AllDirectories).OrderByDescending(File.GetLastWriteTimeUtc).FirstOrDefault() : null;
		if (dll == null)
		{
			using (Process b = Process.Start(new ProcessStartInfo("dotnet", "build \"" + Path.Combine(project, "GameServer.csproj") + "\" -nologo -v q -o \"" + Path.Combine(dir, "bin") + "\"") { UseShellExecute = false }))
			{
				b.WaitForExit();
			}
			dll = Path.Combine(dir, "bin", "GameServer.dll");
		}
		int[] ports = ServerLinkTests.FreePorts(3);
		int httpPort = ports[0], worldPort = ports[1], zonePort = ports[2];
		JsonNode settings = JsonNode.Parse(File.ReadAllText(Path.Combine(root, "start", "settings.json")));
		JsonNode config = settings["ServerConfig"];
		foreach (string key in new[] { "REQUEST_DOWNLOAD_URL", "authURL", "payURL" })
			config[key] = new UriBuilder((string)config[key]) { Port = httpPort }.Uri.ToString();
		config["WORLD_PORT"] = worldPort;
		settings["GameServer"]["cdn"] = Path.Combine(project, "cdn");
		settings["GameServer"]["tables"] = Path.Combine(root, "001_Battle", "db", "base.sql");
		settings["GameServer"]["updateURL"] = new UriBuilder((string)settings["GameServer"]["updateURL"]) { Port = httpPort }.Uri.ToString();
		settings["GameServer"]["data"] = string.Empty;
		settings["GameServer"]["zones"][0]["port"] = zonePort;
		File.WriteAllText(Path.Combine(dir, "settings.json"), settings.ToJsonString());

		Process server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --settings \"" + Path.Combine(dir, "settings.json") + "\" --seconds 120")
		{
			UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
		});
		undo.Add(() =>
		{
			server.StandardInput.Close();
			if (!server.WaitForExit(5000)) server.Kill();
			server.Dispose();
		});
		string line;
		while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("GameServer ready")) { }
		Assert.NotNull(line);
		System.Threading.Tasks.Task.Run(() => server.StandardOutput.ReadToEnd());

		Version();
		string download = ServerConfig.REQUEST_DOWNLOAD_URL, auth = ServerConfig.authURL;
		PropertyInfo initialized = typeof(AssetBundleUpdate).GetProperty("IsInitialize"), initializing = typeof(AssetBundleUpdate).GetProperty("IsInInitialize", BindingFlags.NonPublic | BindingFlags.Static);
		object wasInitialized = initialized.GetValue(null), wasInitializing = initializing?.GetValue(null);
		undo.Add(() =>
		{
			initialized.SetValue(null, wasInitialized);
			initializing?.SetValue(null, wasInitializing);
		});
		undo.Add(() =>
		{
			ServerConfig.REQUEST_DOWNLOAD_URL = download;
			ServerConfig.authURL = auth;
		});
		ServerConfig.REQUEST_DOWNLOAD_URL = (string)config["REQUEST_DOWNLOAD_URL"];
		ServerConfig.authURL = (string)config["authURL"];
		EngineHost.RealTime = true;
	}

	/// <summary>The cover scene's VersionInit with the start's region (its Awake chooses the hosts by region; this
	/// one keeps those the test sets).</summary>
	void Version()
	{
		FieldInfo versionInit = typeof(VersionInit).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
		object before = versionInit.GetValue(null);
		undo.Add(() => versionInit.SetValue(null, before));
		GameObject version = new GameObject("VersionInit");
		version.SetActive(false);
		version.AddComponent<VersionInit>().versionVo = PanelHost.Version();
		version.SetActive(true);
	}

	/// <summary>The channel id the cover scene reads into GlobalData.I (its asset from Resources).</summary>
	void Channel(int id)
	{
		EngineHost.RegisterResource("Data/GlobalData", ScriptableObject.CreateInstance<GlobalData>());
		FieldInfo instance = typeof(GlobalData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
		object before = instance.GetValue(null);
		instance.SetValue(null, null);
		undo.Add(() => instance.SetValue(null, before));
		GlobalData.I.channelID = id;
	}

	/// <summary>The tip screens TipPort opens by name (TipDialog, TipDialogTop, TipSys): each shows the data it is
	/// given, which the test reads.</summary>
	class Shown : UIViewController<object>
	{
		public static readonly List<object> All = new List<object>();

		public override void UpdateUI()
		{
			All.Add(Data);
		}
	}

	void Tips()
	{
		Shown.All.Clear();
		undo.Add(() => Shown.All.Clear());
		foreach (string name in new[] { "TipDialog", "TipDialogTop", "TipSys" })
			EngineHost.RegisterResource(UIViewName.BUNDLE_DIR + "/" + name, EngineHost.CreatePrefab(name, typeof(UIView), typeof(Shown)));
		EngineHost.RegisterResource("God", EngineHost.CreatePrefab("God", typeof(Singleton)));
		new GameObject("CanvasFront").tag = "CanvasFront";
	}

	/// <summary>Texts of the language source (I2 terms) that the test needs.</summary>
	void Texts(params string[] termAndText)
	{
		I2.Loc.LanguageSourceData source = new I2.Loc.LanguageSourceData();
		for (int i = 0; i < termAndText.Length; i += 2) source.SetTerm("zh-CN", termAndText[i], termAndText[i + 1]);
		I2.Loc.LocalizationManager.AddSource(source);
		undo.Add(() => I2.Loc.LocalizationManager.Sources.Remove(source));
	}

	/// <summary>What the cover scene holds for the socket link: the busy overlay, the version, the SDK; the hosts
	/// are put back after the test.</summary>
	void LinkScene()
	{
		// The link runs on the machine's sockets: the frames follow real time.
		EngineHost.RealTime = true;
		Tips();
		Version();
		// The busy overlay SocketController shows while a call waits (its prefab as the scene holds it).
		GameObject loaderPrefab = EngineHost.CreatePrefab("Loader");
		GameObject busy = new GameObject("loaderObj");
		busy.transform.SetParent(loaderPrefab.transform, false);
		Loader loader = loaderPrefab.AddComponent<Loader>();
		loader.loaderObj = busy;
		typeof(Loader).GetField("txtInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(loader, busy.AddComponent<TMPro.TextMeshProUGUI>());
		EngineHost.RegisterResource("Load/Loader", loaderPrefab);
		new GameObject("GameStartConfig").AddComponent<GameStartConfig>().GameVersion = "1.0.0";
		GameObject sdk = new GameObject("VelvaRaSDK");
		sdk.AddComponent<com.pelsalio.starsdk.SDKConnector>();
		sdk.AddComponent<VelvaRaSDK>();
		int worldPort = ServerConfig.WORLD_PORT, port = GameVO.Port;
		string ip = GameVO.IP;
		undo.Add(() =>
		{
			ServerConfig.WORLD_PORT = worldPort;
			GameVO.Port = port;
			GameVO.IP = ip;
		});
		GameVO.IP = "127.0.0.1";
	}

	/// <summary>The next call of this api the client sends (others are passed over): its params.</summary>
	internal static JsonData ReadCall(NetworkStream s, string api)
	{
		string sent;
		JsonData p;
		do
		{
			p = ReadNext(s, out sent);
		} while (sent != api);
		return p;
	}

	/// <summary>The next call the client sends: its api and params.</summary>
	static JsonData ReadNext(NetworkStream s, out string api)
	{
		Assert.True(EngineHost.RunUntil(() => s.DataAvailable, 10f), "nothing sent");
		byte[] head = new byte[8];
		ReadFully(s, head);
		byte[] body = new byte[(head[4] << 24) | (head[5] << 16) | (head[6] << 8) | head[7]];
		ReadFully(s, body);
		JsonData frame = JsonMapper.ToObject(System.Text.Encoding.UTF8.GetString(body));
		api = Unwrap((string)frame["A"]);
		return JsonMapper.ToObject(Unwrap((string)frame["P"]));
	}

	static void ReadFully(NetworkStream s, byte[] buf)
	{
		for (int got = 0; got < buf.Length;)
		{
			int n = s.Read(buf, got, buf.Length - got);
			Assert.True(n > 0);
			got += n;
		}
	}

	/// <summary>The text inside MsgCoder.encrypt's coding: Base64 of 32 hex digits of the key and the Base64 of the text.
	/// Calls sent by api2 (the walk's W.*) are plain.</summary>
	internal static string Unwrap(string coded)
	{
		try
		{
			string outer = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(coded));
			return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(outer.Substring(32)));
		}
		catch (FormatException)
		{
			return coded;
		}
	}

	/// <summary>A frame to the client: a reply to a call's sig, or a push (any other SIG).</summary>
	internal static void Send(NetworkStream s, string sig, string json)
	{
		byte[] body = System.Text.Encoding.UTF8.GetBytes("{\"0\":8,\"SIG\":\"" + sig + "\",\"1\":" + json + "}");
		byte[] frame = new byte[body.Length + 8];
		frame[3] = 10;
		frame[4] = (byte)(body.Length >> 24);
		frame[5] = (byte)(body.Length >> 16);
		frame[6] = (byte)(body.Length >> 8);
		frame[7] = (byte)body.Length;
		body.CopyTo(frame, 8);
		s.Write(frame, 0, frame.Length);
	}

	// The resource update asks GG.php for the bundles' address with its version; an older client is
	// sent to the new one ("H*"). The served version reads version.txt, fetches the platform manifest and reads
	// the bundle lists, the size list and the version list from the cdn, and is then initialized.
	[Fact]
	public void ResourceUpdateFollowsTheDownloadServer()
	{
		StartServer();
		Channel(1);
		string data = EngineHost.DataRoot;
		RuntimePlatform platform = EngineHost.Platform;
		undo.Add(() =>
		{
			EngineHost.DataRoot = data;
			EngineHost.Platform = platform;
		});
		EngineHost.Platform = RuntimePlatform.Android;
		EngineHost.DataRoot = Path.Combine(Path.GetTempPath(), "jobsstart_" + Guid.NewGuid().ToString("N"));
		temp.Add(EngineHost.DataRoot);
		string url = AssetBundleUpdate.RequestDownloadURL;
		string[] variants = AssetBundleManager.ActiveVariants;
		BundleRequestListScriptableObject[] bundleLists = AssetBundleUpdate.BundleRequestList;
		undo.Add(() =>
		{
			if (AssetBundleManager.IsValid()) AssetBundleManager.ResetAssetBundleManagerInfo();
			AssetBundleManager.ActiveVariants = variants;
			AssetBundleUpdate.BundleRequestList = bundleLists;
			AssetBundleUpdate.RequestDownloadURL = url;
		});
		AssetBundleUpdate.RequestDownloadURL = ServerConfig.REQUEST_DOWNLOAD_URL;
		GameStartConfig config = new GameObject("GameStartConfig").AddComponent<GameStartConfig>();

		config.GameVersion = "0.9.0";
		AssetBundleUpdate update = new GameObject("updateTesting").AddComponent<AssetBundleUpdate>();
		Assert.True(EngineHost.RunUntil(() => !string.IsNullOrEmpty(update.Error), 20f));
		Assert.StartsWith("H*", update.Error);
		Assert.False(AssetBundleUpdate.IsInitialize);

		// What the cdn's bundles hold (the start registers the same): the platform manifest, the bundle lists,
		// the size and the version lists.
		string cdn = Path.Combine(Root(), "stubs", "GameServer", "cdn");
		Dictionary<string, string[]> deps = new Dictionary<string, string[]>();
		Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>();
		foreach (KeyValuePair<string, JsonNode> b in JsonNode.Parse(File.ReadAllText(Path.Combine(cdn, Utility.GetPlatformName()))).AsObject())
		{
			deps[b.Key] = b.Value["deps"].AsArray().Select(d => (string)d).ToArray();
			hashes[b.Key] = Hash128.Parse((string)b.Value["hash"]);
		}
		EngineHost.RegisterAssetBundle(Utility.GetPlatformName(), new Dictionary<string, UnityEngine.Object> { { "AssetBundleManifest", EngineHost.CreateManifest(deps, hashes) } });
		Dictionary<string, UnityEngine.Object> lists = new Dictionary<string, UnityEngine.Object>();
		foreach (JsonNode e in JsonNode.Parse(File.ReadAllText(Path.Combine(cdn, "bundlerequestlist"))).AsArray())
		{
			BundleRequestListScriptableObject l = ScriptableObject.CreateInstance<BundleRequestListScriptableObject>();
			l.name = (string)e["key"];
			l.BundleListInfos = new BundleRequestListScriptableObject.BundleListInfo { key = l.name, bundles = e["bundles"].AsArray().Select(x => (string)x).ToArray() };
			lists[l.name] = l;
		}
		EngineHost.RegisterAssetBundle("bundlerequestlist", lists);
		foreach (string name in new[] { "assetbundleinfo", "newversionlist" })
			EngineHost.RegisterAssetBundle(name, new Dictionary<string, UnityEngine.Object> { { name, new TextAsset(File.ReadAllText(Path.Combine(cdn, name))) { name = name } } });

		// Again, as LogoScript's retry starts it (ResetInit), with the served version.
		config.GameVersion = "1.0.0";
		update.ResetInit(AssetBundleManager.ActiveVariants);
		Assert.True(EngineHost.RunUntil(() => !string.IsNullOrEmpty(update.Error) || AssetBundleUpdate.IsInitialize, 30f));
		Assert.Equal(string.Empty, update.Error);
		Assert.True(AssetBundleUpdate.IsInitialize);
		Assert.Equal(File.ReadAllBytes(Path.Combine(cdn, "Android")), File.ReadAllBytes(Application.persistentDataPath + "/Android"));
		Assert.Equal(new[] { "db", "loadmanager/resources", "shadervariant", "town/person", "audio/role", "audionolang/ui", "fight/ui", "fight/scene", "town/ui", "fight/roleref" }, AssetBundleUpdate.GetBundleList("0"));
		Assert.Equal(new[] { "db", "loadmanager/resources", "shadervariant" }, AssetBundleUpdate.GetBundleList("InitAsset"));
		UnityEngine.Object.DestroyImmediate(update.gameObject);
	}

	// The game's own account login (SDK) against the account server: register, a wrong password
	// refused with its code, the right one answered with the openid and a session key.
	[Fact]
	public void AccountRegistersAndLogsInAndAWrongPasswordIsRefused()
	{
		StartServer();
		Channel(1);
		string name = "job" + Guid.NewGuid().ToString("N").Substring(0, 8);
		FieldInfo instance = typeof(SDK).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
		object before = instance.GetValue(null);
		bool wasLogin = VelvaRaSDK.isLogin;
		undo.Add(() =>
		{
			instance.SetValue(null, before);
			VelvaRaSDK.isLogin = wasLogin;
		});
		instance.SetValue(null, null);
		SDK sdk = SDK.Instance;

		string openid = null, key = null;
		sdk.Register(name, "secret1", string.Empty, (u, s) => { openid = u; key = s; }, d => Assert.Fail("register refused: " + d["err"]));
		Assert.True(EngineHost.RunUntil(() => openid != null, 10f));
		Assert.False(string.IsNullOrEmpty(key));

		Dictionary<string, object> refused = null;
		sdk.Login(name, "wrong11", (u, s) => Assert.Fail("a wrong password logged in"), d => refused = d);
		Assert.True(EngineHost.RunUntil(() => refused != null, 10f));
		Assert.Equal("1002", refused["code"].ToString());

		string loginId = null, loginKey = null;
		sdk.Login(name, "secret1", (u, s) => { loginId = u; loginKey = s; }, d => Assert.Fail("login refused: " + d["err"]));
		Assert.True(EngineHost.RunUntil(() => loginId != null, 10f));
		Assert.Equal(openid, loginId);
		Assert.Equal(openid, sdk.uid);
		Assert.Equal(loginKey, sdk.sessionKey);
		Assert.NotEqual(key, loginKey);
		Assert.Equal(name, sdk.account);
		Assert.False(sdk.isVisitor);
	}

	// The login sends its password in the request's form body, not in its address, which proxies and server logs keep.
	[Fact]
	public void LoginSendsThePasswordInTheBody()
	{
		Version();
		Channel(1);
		EngineHost.RealTime = true;
		HttpListener listener = new HttpListener();
		string host = "http://127.0.0.1:" + ServerLinkTests.FreePorts(1)[0] + "/";
		listener.Prefixes.Add(host);
		listener.Start();
		undo.Add(listener.Close);
		string auth = ServerConfig.authURL;
		undo.Add(() => ServerConfig.authURL = auth);
		ServerConfig.authURL = host + "auth/amfphp/Services/Star.php";

		Dictionary<string, object> refused = null;
		SDK.Instance.Login("player1", "secret1", (u, s) => Assert.Fail("no server answered"), d => refused = d);
		System.Threading.Tasks.Task<HttpListenerContext> sent = listener.GetContextAsync();
		Assert.True(EngineHost.RunUntil(() => sent.IsCompleted, 10f));
		HttpListenerRequest request = sent.Result.Request;
		Assert.DoesNotContain("secret1", request.Url.ToString());
		Assert.Equal("player1", request.QueryString["username"]);
		Assert.Equal("password=secret1", new StreamReader(request.InputStream).ReadToEnd());
		byte[] reply = System.Text.Encoding.UTF8.GetBytes("{\"err\":\"wrong password\",\"code\":\"1002\"}");
		sent.Result.Response.OutputStream.Write(reply, 0, reply.Length);
		sent.Result.Response.Close();
		Assert.True(EngineHost.RunUntil(() => refused != null, 10f));
		Assert.Equal("1002", refused["code"].ToString());
	}

	// The rule ServerLinkTests does not take: a zone server on the world server's port is refused (the
	// game shows a notice) and no link is opened.
	[Fact]
	public void EnterGameRefusesTheWorldServersPort()
	{
		LinkScene();
		TcpListener world = new TcpListener(IPAddress.Loopback, 0);
		world.Start();
		undo.Add(world.Stop);
		GameVO.Port = ServerConfig.WORLD_PORT = ((IPEndPoint)world.LocalEndpoint).Port;

		bool connected = false;
		SocketController.connectGame(d => connected = true);
		EngineHost.RunFrames(30);
		System.Threading.Thread.Sleep(300);
		EngineHost.RunFrames(30);

		Assert.False(world.Pending());
		Assert.False(connected);
		Assert.False(SocketController.connected());
	}

	// On the start's role choice screen (Scene_pick_new, start/Scenes.cs) the player turns to the second role with
	// its arrow and taps the choose button: Main.test goes out with that role's id and its career name.
	[Fact]
	public void ChoosingTheRoleSendsItToTheServer()
	{
		using (PanelHost host = new PanelHost())
		{
			PanelHost.Before("{\"serverTime\":1000}");
			Scenes.Register();
			SceneManager.LoadScene("Scene_pick_new", LoadSceneMode.Additive);
			EngineHost.RunFrames(2);
			ChooseRoleController choose = UnityEngine.Object.FindObjectOfType<ChooseRoleController>();

			PanelHost.Tap(choose, "Button1");
			EngineHost.RunFrames(1);
			PanelHost.Tap(choose, "btnChoose");
			JsonData sent = host.Sent("Main.test");
			Assert.Equal(BaseIDSet.MAIN_ROLE[1].ToString(), sent["roleId"].ToString());
			Assert.Equal(Number2String.CAREER_NAME[1], (string)sent["name"]);
			Assert.Equal("1.0.0", (string)sent["clientVersion"]);
		}
	}

	// A function opens by level, by VIP level, or by the main-line progress (user.mid) as its
	// base_openfunc row says; a function with no row is open.
	[Fact]
	public void FunctionOpensByLevelVipOrProgress()
	{
		Database(
			Row("INSERT INTO base_openfunc (id, typeID, openType, mid, lv, vipLv) VALUES (?, ?, ?, ?, ?, ?)", 1, (int)BtnFuncCellType.d点金手, 1, 0, 10, 3),
			Row("INSERT INTO base_openfunc (id, typeID, openType, mid, lv, vipLv) VALUES (?, ?, ?, ?, ?, ?)", 2, (int)BtnFuncCellType.c充值, 3, 500, 0, 0));
		SocketController sc = SocketController.getInstance();
		Assert.False(OpenFunc.IsOpen(BtnFuncCellType.z装扮));

		sc.before(Reply("{\"user\":{\"lv\":5,\"vip\":0,\"mid\":\"0|400\"}}"));
		int lv;
		Assert.False(OpenFunc.IsOpen(BtnFuncCellType.d点金手, out lv));
		Assert.Equal(10, lv);
		Assert.False(OpenFunc.IsOpen(BtnFuncCellType.c充值));
		Assert.True(OpenFunc.IsOpen(BtnFuncCellType.z装扮));

		sc.before(Reply("{\"updateUser\":{\"vip\":3,\"mid\":\"1|500\"}}"));
		Assert.True(OpenFunc.IsOpen(BtnFuncCellType.d点金手));
		Assert.True(OpenFunc.IsOpen(BtnFuncCellType.c充值));

		sc.before(Reply("{\"updateUser\":{\"lv\":10,\"vip\":0,\"mid\":\"0|500\"}}"));
		Assert.True(OpenFunc.IsOpen(BtnFuncCellType.d点金手));
		Assert.False(OpenFunc.IsOpen(BtnFuncCellType.c充值));
		sc.before(Reply("{\"updateUser\":{\"mid\":\"0|501\"}}"));
		Assert.True(OpenFunc.IsOpen(BtnFuncCellType.c充值));
	}

	// The stages the server sends (user_copy) are kept by stage id with their stars; stages unknown to
	// base_copy are dropped and a later record changes the same stage.
	[Fact]
	public void StageRepliesKeepStagesAndCountStars()
	{
		Database(
			Row("INSERT OR REPLACE INTO base_copy (id, type, part, nextPass) VALUES (?, ?, ?, ?)", 1011, 1, 1, 1012),
			Row("INSERT INTO base_copy (id, type, part, nextPass) VALUES (?, ?, ?, ?)", 1012, 1, 1, 1021),
			Row("INSERT INTO base_copy (id, type, part, nextPass) VALUES (?, ?, ?, ?)", 1021, 1, 2, 0));
		SocketController sc = SocketController.getInstance();
		const string stage = "{{\"id\":{0},\"uid\":7,\"copyID\":{1},\"chapter\":1,\"copyType\":1,\"share\":\"\",\"isPass\":{2},\"isFirst\":0,\"num\":{3},\"resetNum\":0,\"starMissionStatus\":\"{4}\"}}";

		sc.before(Reply("{\"user_copy\":[" + string.Format(stage, 1, 1011, 1, 5, "1,1,0") + "," + string.Format(stage, 2, 1012, 1, 5, "1,0,0")
			+ "," + string.Format(stage, 3, 9999, 1, 5, "1,1,1") + "]}"));
		User_copy first = DataPort.copy.GetSection(1011);
		Assert.Equal(2, DataPort.copy.GetCopyAll().Count);
		Assert.Null(DataPort.copy.GetSection(9999));
		Assert.Equal(2, first.starNum);
		Assert.Equal(3, DataPort.copy.GetAllStar(1, 1));
		Assert.Equal(0, DataPort.copy.GetAllStar(1, 2));
		Assert.False(DataPort.copy.IsLastInPart(1011));
		Assert.True(DataPort.copy.IsLastInPart(1012));
		Assert.True(DataPort.copy.IsLastInPart(1021));

		// The end of a fight answers the stage again (Copy.endFight): same record, new stars and count.
		sc.before(Reply("{\"user_copy\":" + string.Format(stage, 1, 1011, 1, 4, "1,1,1") + "}"));
		Assert.Same(first, DataPort.copy.GetSection(1011));
		Assert.Equal(2, DataPort.copy.GetCopyAll().Count);
		Assert.Equal(3, first.starNum);
		Assert.Equal(4, first.num);
		Assert.Equal(4, DataPort.copy.GetAllStar(1, 1));
	}

	// The check FightEndManager.FightEndApi makes before it sends a fight's end (DataPort.vt.ValidDataOK):
	// a hero of the formation whose stats in memory differ from its base_pet row fails it, and the timer's check
	// (ValidData) reports the failure; with the check switched off (base_game_data vType) it passes.
	[Fact]
	public void FightEndCheckFailsWhenHeroStatsWereChanged()
	{
		Database(
			Row("INSERT OR REPLACE INTO base_pet (id, name, hp, attack, property_up, isshow) VALUES (?, ?, ?, ?, ?, ?)", 1001, "role", 100f, 20f, "{\"hp\":100,\"attack\":20}", 1),
			Row("INSERT INTO base_pet (id, name, hp, attack, property_up, isshow) VALUES (?, ?, ?, ?, ?, ?)", 2001, "hero", 50f, 10f, "{\"hp\":50}", 1));
		Version();
		SocketController.getInstance().before(Reply("{\"user_pet\":[" +
			"{\"id\":1,\"uid\":7,\"pid\":1001,\"lv\":1,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":1}," +
			"{\"id\":2,\"uid\":7,\"pid\":2001,\"lv\":1,\"exp\":0,\"grow\":0,\"skill\":\"1\",\"position\":0}]}"));
		int failed = 0;
		DataPort.vt.OnVaildFail += () => failed++;
		Assert.True(DataPort.vt.ValidDataOK());

		// A hero outside the formation is not checked; the main role in it is.
		DataPort.pet.SelectFirstBase(2001).hp = 5000f;
		Assert.True(DataPort.vt.ValidDataOK());
		DataPort.pet.SelectFirstBase(1001).attack = 20.4f;
		Assert.True(DataPort.vt.ValidDataOK());
		DataPort.pet.SelectFirstBase(1001).attack = 25f;
		Assert.False(DataPort.vt.ValidDataOK());
		DataPort.vt.ValidData();
		Assert.Equal(1, failed);
		DataPort.pet.SelectFirstBase(1001).attack = 20f;
		DataPort.pet.SelectFirstBase(1001).property_up = "{\"hp\":1}";
		Assert.False(DataPort.vt.ValidDataOK());

		DBManager.I.DBH.UpdateDB("base_game_data", new System.Collections.Hashtable { { "data", "0" } }, "name='vType'");
		Assert.True(DataPort.vt.ValidDataOK());
	}
}

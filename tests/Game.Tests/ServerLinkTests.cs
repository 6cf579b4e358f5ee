/*
 * Builds a full client-to-server session against a separately running server process. The
 * constructor walks up to the folder holding Game.csproj and reuses the newest built server dll,
 * or builds one into a per-test temp folder. It then rewrites the start settings onto three free
 * loopback ports, launches the server and blocks until the server prints its ready line. The test
 * fakes the scene objects the socket controller expects, registers an account over HTTP, and
 * connects first to the world port and then to the zone port. Dispose undoes the socket and engine
 * state, stops the process and removes the temp folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using com.pelsalio.starsdk;
using LitJson;
using UnityEngine;
using Xunit;

// The game's own socket link (SocketController → SocketServer → NetChannel) against the server stand-in
// (stubs/GameServer), run as its own process on free ports of this machine.
[Collection("Engine")]
public class ServerLinkTests : IDisposable
{
	readonly Process server;
	readonly string dir = Path.Combine(Path.GetTempPath(), "serverlink_" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// This field is static, so the ports are picked once per process and shared by every instance.
	/// httpPort serves the account, download and pay URLs, worldPort serves the world socket, and
	/// zonePort serves the only zone.
	/// </summary>
	static readonly int[] ports = FreePorts(3);
	readonly int httpPort = ports[0], worldPort = ports[1], zonePort = ports[2];

	public ServerLinkTests()
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.csproj"))) root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
		string project = Path.Combine(root, "stubs", "GameServer");
		// The most recently written GameServer.dll anywhere under bin wins. Only when there is
		// none does Run build the project into this test's own temp folder.
		string dll = Directory.Exists(Path.Combine(project, "bin")) ? Directory.GetFiles(Path.Combine(project, "bin"), "GameServer.dll", SearchOption.AllDirectories).OrderByDescending(File.GetLastWriteTimeUtc).FirstOrDefault() : null;
		if (dll == null)
		{
			Run("dotnet", "build \"" + Path.Combine(project, "GameServer.csproj") + "\" -nologo -v q -o \"" + Path.Combine(dir, "bin") + "\"");
			dll = Path.Combine(dir, "bin", "GameServer.dll");
		}
		// The start's settings, on free ports, with the cdn folder by its full path.
		JsonNode settings = JsonNode.Parse(File.ReadAllText(Path.Combine(root, "start", "settings.json")));
		JsonNode config = settings["ServerConfig"];
		foreach (string key in new[] { "REQUEST_DOWNLOAD_URL", "authURL", "payURL" })
			config[key] = new UriBuilder((string)config[key]) { Port = httpPort }.Uri.ToString();
		config["WORLD_PORT"] = worldPort;
		settings["GameServer"]["cdn"] = Path.Combine(project, "cdn");
		settings["GameServer"]["data"] = string.Empty;
		settings["GameServer"]["zones"][0]["port"] = zonePort;
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "settings.json"), settings.ToJsonString());

		server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --settings \"" + Path.Combine(dir, "settings.json") + "\" --seconds 120")
		{
			UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
		});
		string line;
		// If the process exits before printing the ready line, ReadLine returns null and the
		// assertion below fails instead of the constructor hanging.
		while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("GameServer ready")) { }
		Assert.NotNull(line);
		// Output keeps draining in the background so that, after the ready line, the server never
		// blocks writing to a full pipe.
		System.Threading.Tasks.Task.Run(() => server.StandardOutput.ReadToEnd());
	}

	public void Dispose()
	{
		// Socket state is dropped first and EngineHost is reset last, so the next test in the
		// Engine collection starts from a fresh host.
		SocketController.isServerMode = false;
		Server.SocketServer.UnInit();
		server.StandardInput.Close();
		// After its input is closed, the server gets up to 5 seconds to exit before it is killed.
		if (!server.WaitForExit(5000)) server.Kill();
		server.Dispose();
		EngineHost.RealTime = false;
		EngineHost.Reset();
		// A temp folder that is still in use is left behind rather than failing the test.
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}

	/// <summary>n distinct free ports: every listener stays open until all are chosen.</summary>
	internal static int[] FreePorts(int n)
	{
		TcpListener[] ls = new TcpListener[n];
		for (int i = 0; i < n; i++)
		{
			// Port 0 asks the system for any unused loopback port.
			ls[i] = new TcpListener(IPAddress.Loopback, 0);
			ls[i].Start();
		}
		int[] ports = new int[n];
		for (int i = 0; i < n; i++)
		{
			ports[i] = ((IPEndPoint)ls[i].LocalEndpoint).Port;
			// Once a listener stops, its port is free again, so another process could take it
			// before the server binds to it.
			ls[i].Stop();
		}
		return ports;
	}

	static void Run(string file, string args)
	{
		using (Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }))
		{
			p.WaitForExit();
			// A failed build stops the constructor here, before any server starts.
			Assert.Equal(0, p.ExitCode);
		}
	}

	/// <summary>Registers an account at the account server and answers its openid and sessionkey.</summary>
	JsonData Register(string name)
	{
		using (HttpClient http = new HttpClient())
		{
			// The name goes into the query string unescaped, so it must already be URL-safe, as
			// "link" followed by digits is.
			string url = "http://127.0.0.1:" + httpPort + "/auth/amfphp/Services/Star.php?api=User2.register&username=" + name + "&password=secret1&email=&channelid=1";
			return JsonMapper.ToObject(http.GetStringAsync(url).Result);
		}
	}

	static JsonData Call(string api, JsonData p)
	{
		JsonData reply = null;
		SocketController.api(api, p, d => reply = d);
		// RunUntil waits up to 10 seconds for the callback to set reply. If no reply comes, the
		// message names the api that got none.
		Assert.True(EngineHost.RunUntil(() => reply != null, 10f), api + " got no reply");
		return reply;
	}

	[Fact]
	public void ApiRepliesAreLoadedByBefore()
	{
		EngineHost.Reset();
		// Dispose turns RealTime off and resets the host again, so this setup lasts only for this
		// test.
		EngineHost.RealTime = true;
		EngineHost.RegisterResource("God", EngineHost.CreatePrefab("God", typeof(Singleton)));
		// The busy overlay that SocketController shows while a call waits (its prefab as the scene holds it).
		GameObject loaderPrefab = EngineHost.CreatePrefab("Loader");
		GameObject busy = new GameObject("loaderObj");
		busy.transform.SetParent(loaderPrefab.transform, false);
		Loader loader = loaderPrefab.AddComponent<Loader>();
		loader.loaderObj = busy;
		// txtInfo is non-public, so it is set through reflection to a text component on the busy
		// object.
		typeof(Loader).GetField("txtInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(loader, busy.AddComponent<TMPro.TextMeshProUGUI>());
		EngineHost.RegisterResource("Load/Loader", loaderPrefab);
		GameObject version = new GameObject("VersionInit");
		// The object is inactive when VersionInit is added, so Unity holds back Awake until
		// activation, after versionVo has been set.
		version.SetActive(false);
		version.AddComponent<VersionInit>().versionVo = PanelHost.Version();
		version.SetActive(true);
		new GameObject("GameStartConfig").AddComponent<GameStartConfig>().GameVersion = "1.0.0";
		GameObject sdk = new GameObject("VelvaRaSDK");
		sdk.AddComponent<SDKConnector>();
		sdk.AddComponent<VelvaRaSDK>();

		// Putting the world port in the name gives each run its own account name.
		JsonData account = Register("link" + worldPort);
		UserVO.openid = account["uid"].ToString();
		UserVO.sessionkey = account["sessionkey"].ToString();
		UserVO.channelid = "1";
		GameVO.WorldIP = "127.0.0.1";
		GameVO.WorldPort = ServerConfig.WORLD_PORT = worldPort;
		bool connected = false;
		SocketController.connectWorld(d => connected = true);
		Assert.True(EngineHost.RunUntil(() => connected && SocketController.connected(), 10f));

		JsonData servers = Call("World.servers", null);
		// Singleton already holds the reply's serverTime when Call returns, which shows the reply
		// was applied before the callback received it.
		Assert.Equal((int)servers["serverTime"], Singleton.Instance.curServerTime);
		Assert.Equal(zonePort, (int)servers["servers"][0]["port"]);
		UserVO.dsessionkey = (string)servers["dsessionkey"];
		UserVO.zoneid = (string)servers["lastzone"];
		// enterZone depends on dsessionkey and zoneid, which are set just above from the
		// World.servers reply.
		UserVO.uid = int.Parse(Call("World.enterZone", new JsonData())["uid"].ToString());

		GameVO.IP = (string)servers["servers"][0]["ip"];
		GameVO.Port = zonePort;
		connected = false;
		SocketController.connectGame(d => connected = true);
		Assert.True(EngineHost.RunUntil(() => connected && SocketController.connected(), 10f));
		Assert.True(Call("Main.test", new JsonData()).Contains("newuser"));
		JsonData town = new JsonData();
		town["town"] = "2";
		Call("Main.GotoTown", town);
		// The town is sent as the string "2" but is read back as the integer 2 in the user data.
		Assert.Equal(2, DataPort.user.data.town);

		// An unknown command answers an error, which before() hands to the error callback.
		SocketController.isServerMode = true;
		string error = null;
		SocketController.api("Nothing.here", null, d => { }, (d, e) => error = e);
		Assert.True(EngineHost.RunUntil(() => error != null, 10f));
		Assert.Contains("unknown command", error);
	}
}

// Stand-in for the game's servers (download, account, payment, world and zone), all in one console program on
// this machine, listening at the addresses of the start's settings file (start/settings.json).
// Run: dotnet run --project stubs/GameServer -- [--settings start/settings.json] [--seconds N] [--data DIR]
// It stops on Ctrl-C, when its standard input closes (unless that is /dev/null) or after --seconds N.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		static readonly object logLock = new object();

		public static void Log(string text)
		{
			lock (logLock)
			{
				Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
			}
		}

		public static int Main(string[] args)
		{
			string settingsPath = Arg(args, "--settings") ?? FindSettings();
			if (settingsPath == null || !File.Exists(settingsPath))
			{
				Console.Error.WriteLine("settings file not found (give --settings path/to/settings.json)");
				return 2;
			}
			Settings settings = Settings.Load(settingsPath, Arg(args, "--data"));
			Store store = new Store(settings.DataFile);
			using (CancellationTokenSource stop = new CancellationTokenSource())
			{
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Cancel(); };
				string seconds = Arg(args, "--seconds");
				if (seconds != null)
				{
					stop.CancelAfter(TimeSpan.FromSeconds(double.Parse(seconds, System.Globalization.CultureInfo.InvariantCulture)));
				}
				if (!StdinIsNull())
				{
					new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Cancel(); }) { IsBackground = true }.Start();
				}
				WebServers web = new WebServers(settings, store);
				try
				{
					Accounts accounts = new Accounts(store);
					web.Start(accounts);
					World world = new World(settings, store, accounts);
					new LinkServer("world", settings.WorldPort, world.Handle).Start();
					Zone zone = new Zone(settings, store);
					foreach (ZoneInfo z in settings.Zones)
					{
						new LinkServer("zone " + z.id, z.port, (api, p) => zone.Handle(z, api, p)).Start();
					}
				}
				catch (Exception e) when (e is System.Net.HttpListenerException || e is System.Net.Sockets.SocketException)
				{
					Console.Error.WriteLine("cannot listen: " + e.Message + " (is another server running on these ports?)");
					return 1;
				}
				Log("GameServer ready: settings " + settingsPath + ", data " + (settings.DataFile ?? "in memory"));
				stop.Token.WaitHandle.WaitOne();
				Log("GameServer stopping");
				web.Stop();
			}
			return 0;
		}

		static string Arg(string[] args, string name)
		{
			int i = Array.IndexOf(args, name);
			return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
		}

		/// <summary>start/settings.json in the working folder or one of its parents, else beside the program's parents.</summary>
		static string FindSettings()
		{
			foreach (string from in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(from); d != null; d = d.Parent)
				{
					string f = Path.Combine(d.FullName, "start", "settings.json");
					if (File.Exists(f)) return f;
				}
			}
			return null;
		}

		/// <summary>A background run's standard input is /dev/null: its end says nothing, so it is not watched.</summary>
		static bool StdinIsNull()
		{
			try
			{
				FileSystemInfo target = File.ResolveLinkTarget("/proc/self/fd/0", false);
				return target != null && target.FullName == "/dev/null";
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}

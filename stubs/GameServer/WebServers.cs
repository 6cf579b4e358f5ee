// Stand-in for the game's HTTP servers: the download server (GG.php answers the base address of the bundles,
// and the files of the cdn folder are served below it), the account server (Accounts) and the payment server
// (GenOrder.php makes an order that stays unpaid; ?cporderid= answers its status: nothing was paid). Each reads
// its parameters from the query and from a url-encoded form body alike.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
	public class WebServers
	{
		readonly Settings settings;
		readonly Store store;
		readonly HttpListener listener = new HttpListener();
		Accounts accounts;

		public WebServers(Settings settings, Store store)
		{
			this.settings = settings;
			this.store = store;
		}

		public void Start(Accounts accounts)
		{
			this.accounts = accounts;
			HashSet<string> prefixes = new HashSet<string>();
			foreach (Uri u in new[] { settings.DownloadURL, settings.AuthURL, settings.PayURL })
			{
				prefixes.Add(u.GetLeftPart(UriPartial.Authority) + "/");
			}
			foreach (string p in prefixes)
			{
				listener.Prefixes.Add(p);
				Program.Log("http listening on " + p);
			}
			listener.Start();
			Task.Run(Loop);
		}

		public void Stop()
		{
			listener.Close();
		}

		async Task Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try
				{
					c = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(c));
			}
		}

		void Serve(HttpListenerContext c)
		{
			string path = c.Request.Url.AbsolutePath;
			NameValueCollection q = new NameValueCollection(c.Request.QueryString);
			if (c.Request.HasEntityBody)
			{
				using (StreamReader form = new StreamReader(c.Request.InputStream, c.Request.ContentEncoding))
					q.Add(HttpUtility.ParseQueryString(form.ReadToEnd()));
			}
			int status = 200;
			byte[] body;
			string type = "application/json";
			try
			{
				string cdnBase = new Uri(settings.DownloadURL, "./").AbsolutePath;
				if (path == settings.DownloadURL.AbsolutePath)
				{
					body = Encoding.UTF8.GetBytes(DownloadAddress(q["channelid"], q["version"]));
					type = "text/plain";
				}
				else if (path == settings.AuthURL.AbsolutePath)
				{
					body = Json(accounts.Handle(q));
				}
				else if (path == settings.PayURL.AbsolutePath)
				{
					body = Json(Pay(q));
				}
				else if (path.StartsWith(cdnBase, StringComparison.Ordinal) && File.Exists(CdnFile(path.Substring(cdnBase.Length))))
				{
					body = File.ReadAllBytes(CdnFile(path.Substring(cdnBase.Length)));
					type = "application/octet-stream";
				}
				else
				{
					status = 404;
					body = Encoding.UTF8.GetBytes("not found");
					type = "text/plain";
				}
			}
			catch (Exception e)
			{
				status = 500;
				body = Encoding.UTF8.GetBytes(e.Message);
				type = "text/plain";
			}
			Program.Log("http " + c.Request.HttpMethod + " " + path + " -> " + status + " (" + body.Length + " bytes)");
			try
			{
				c.Response.StatusCode = status;
				c.Response.ContentType = type;
				c.Response.ContentLength64 = body.Length;
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		static byte[] Json(JsonObject o)
		{
			return Encoding.UTF8.GetBytes(o.ToJsonString(LinkServer.Plain));
		}

		/// <summary>A file of the cdn folder by its relative name; names leading out of the folder are not served.</summary>
		string CdnFile(string relative)
		{
			string f = Path.GetFullPath(Path.Combine(settings.CdnDir, Uri.UnescapeDataString(relative)));
			return f.StartsWith(settings.CdnDir + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? f : string.Empty;
		}

		/// <summary>GG.php: the base address of the bundles, or "H*" and the address of the new client when the
		/// client's version is older than the one this server serves (LogoScript opens it and quits).</summary>
		string DownloadAddress(string channelid, string version)
		{
			Version have, serve;
			if (!string.IsNullOrEmpty(settings.ClientVersion) && Version.TryParse(settings.ClientVersion, out serve)
				&& (!Version.TryParse(version ?? string.Empty, out have) || have < serve))
			{
				return "H*" + settings.UpdateURL;
			}
			return new Uri(settings.DownloadURL, "./").ToString();
		}

		JsonObject Pay(NameValueCollection q)
		{
			lock (store.Sync)
			{
				string cporderid = q["cporderid"];
				if (cporderid != null)
				{
					Order o = store.Data.orders.Find(x => x.id == cporderid);
					if (o == null) return new JsonObject { ["err"] = "no such order", ["code"] = "0" };
					return new JsonObject { ["cporderid"] = o.id, ["status"] = o.status.ToString() };
				}
				int uid;
				int.TryParse(q["uid"], out uid);
				Player p = store.Data.players.Find(x => x.uid == uid);
				string dsession;
				if (p == null || !store.Data.worldSessions.TryGetValue(p.openid, out dsession) || dsession != q["sessionkey"])
				{
					return new JsonObject { ["err"] = "not logged in", ["code"] = "0" };
				}
				Order order = new Order { id = (store.Data.nextOrder++).ToString(), uid = uid, fpid = q["fpid"], status = 0 };
				store.Data.orders.Add(order);
				store.Save();
				Program.Log("payment: order " + order.id + " for uid " + uid + " fpid " + order.fpid + " (unpaid)");
				return new JsonObject { ["id"] = order.id };
			}
		}
	}
}

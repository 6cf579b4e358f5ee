// Stand-in for the game's socket servers: the wire of Server/API/ServerCmd and Server/Protocal/JsonCoder.
// A frame is int32 10, int32 length (big-endian) and that many bytes of UTF-8 JSON. A request is {"A": api,
// "P": params as JSON text}, both coded by MsgCoder.encrypt, Base64(md5 hex of key and salt + Base64(text)),
// or plain when sent by api2. A reply is plain JSON {"0": 8, "SIG": the request's sig, "1": result}; calls
// without a sig (api2) or marked no_callback get none.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	public class LinkServer
	{
		/// <summary>Text goes out as UTF-8 as it is (names need no \u escapes).</summary>
		public static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		readonly string name;
		readonly int port;
		readonly Func<string, JsonObject, JsonObject> handler;

		public LinkServer(string name, int port, Func<string, JsonObject, JsonObject> handler)
		{
			this.name = name;
			this.port = port;
			this.handler = handler;
		}

		public void Start()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Program.Log(name + " listening on 127.0.0.1:" + port);
			Task.Run(async () =>
			{
				while (true)
				{
					TcpClient client = await listener.AcceptTcpClientAsync();
					_ = Task.Run(() => Serve(client));
				}
			});
		}

		void Serve(TcpClient client)
		{
			string peer = client.Client.RemoteEndPoint.ToString();
			Program.Log(name + ": " + peer + " connected");
			try
			{
				using (client)
				using (NetworkStream stream = client.GetStream())
				{
					byte[] head = new byte[8];
					while (ReadFully(stream, head))
					{
						int marker = ReadInt(head, 0), length = ReadInt(head, 4);
						if (marker != 10 || length < 0)
						{
							Program.Log(name + ": " + peer + " sent no frame marker, closing");
							return;
						}
						byte[] body = new byte[length];
						if (!ReadFully(stream, body)) break;
						byte[] reply = Answer(Encoding.UTF8.GetString(body));
						if (reply != null)
						{
							stream.Write(reply, 0, reply.Length);
						}
					}
				}
			}
			catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
			{
			}
			Program.Log(name + ": " + peer + " disconnected");
		}

		byte[] Answer(string text)
		{
			JsonObject request = JsonNode.Parse(text).AsObject();
			string api = Decode((string)request["A"]);
			JsonObject p = JsonNode.Parse(Decode((string)request["P"])).AsObject();
			string sig = p.ContainsKey("sig") ? (string)p["sig"] : null;
			JsonObject result;
			try
			{
				result = handler(api, p);
			}
			catch (Exception e)
			{
				result = new JsonObject { ["err"] = api + ": " + e.Message };
			}
			Program.Log(name + ": " + api + " " + Brief(p) + " -> " + (result == null ? "(no reply)" : Brief(result)));
			if (result == null || sig == null || p.ContainsKey("no_callback")) return null;
			JsonObject reply = new JsonObject { ["0"] = 8, ["SIG"] = sig, ["1"] = result };
			byte[] json = Encoding.UTF8.GetBytes(reply.ToJsonString(Plain));
			byte[] frame = new byte[json.Length + 8];
			WriteInt(frame, 0, 10);
			WriteInt(frame, 4, json.Length);
			Buffer.BlockCopy(json, 0, frame, 8, json.Length);
			return frame;
		}

		/// <summary>Undoes MsgCoder.encrypt: the outer Base64 holds 32 hex digits of the key, then the Base64 of
		/// the text. Text that is not coded so (api2) is taken as it is.</summary>
		public static string Decode(string s)
		{
			try
			{
				string outer = Encoding.UTF8.GetString(Convert.FromBase64String(s));
				if (outer.Length >= 32 && IsHex(outer.Substring(0, 32)))
				{
					return Encoding.UTF8.GetString(Convert.FromBase64String(outer.Substring(32)));
				}
			}
			catch (FormatException)
			{
			}
			return s;
		}

		static bool IsHex(string s)
		{
			foreach (char c in s)
			{
				if (!Uri.IsHexDigit(c)) return false;
			}
			return true;
		}

		static string Brief(JsonObject o)
		{
			string s = o.ToJsonString(Plain);
			return s.Length > 300 ? s.Substring(0, 300) + "…" : s;
		}

		static bool ReadFully(Stream s, byte[] buf)
		{
			int got = 0;
			while (got < buf.Length)
			{
				int n = s.Read(buf, got, buf.Length - got);
				if (n <= 0) return false;
				got += n;
			}
			return true;
		}

		static int ReadInt(byte[] b, int at)
		{
			return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}
	}
}

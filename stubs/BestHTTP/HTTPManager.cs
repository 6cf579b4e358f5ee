// Stand-in for BestHTTP's HTTPManager: the timeouts that new requests use.
using System;

namespace BestHTTP
{
	public static class HTTPManager
	{
		public static TimeSpan ConnectTimeout = TimeSpan.FromSeconds(20);
		public static TimeSpan RequestTimeout = TimeSpan.FromSeconds(60);
	}
}

/*
 * Keeps time in milliseconds. Each read of serverTime advances the stored value by the local time
 * elapsed since the last read or set. APICallTimeBegin and APICallTimeEnd bracket a request to
 * estimate latency and resync the server timestamp.
 */
using System;

namespace Server.Tools
{
	public class TimerUtil
	{
		private static long _servertime;

		private static long _lastGetTime;

		private static long calltime;

		/// <summary>
		/// Ticks are 100 ns, so dividing by 10000 gives milliseconds of the local clock.
		/// </summary>
		public static long millisecond => DateTime.Now.Ticks / 10000;

		public static long gameTime { get; set; }

		public static long timeDelay { get; set; }

		public static long serverTime
		{
			get
			{
				_servertime += millisecond - _lastGetTime;
				_lastGetTime = millisecond;
				return _servertime;
			}
			set
			{
				_servertime = value;
				_lastGetTime = millisecond;
			}
		}

		public static void APICallTimeBegin()
		{
			calltime = millisecond;
		}

		public static void APICallTimeEnd(LitJson.JsonData content)
		{
			if (content.Keys.Contains("serverTime"))
			{
				long serverTimestamp = (int)content["serverTime"];
				// Half the round trip. A 300 ms round trip gives 150, and integer division by 1000
				// then makes the stored latency 0.
				long latency = (millisecond - calltime) / 2;
				GameVO.LAST_NETWORK_LATENCY = latency / 1000;
				GameVO.TIME_SERVER_TIMESTAMP = serverTimestamp + GameVO.LAST_NETWORK_LATENCY;
				TimerGlobal.SEVER_TIME = GameVO.TIME_SERVER_TIMESTAMP;
			}
		}
	}
}

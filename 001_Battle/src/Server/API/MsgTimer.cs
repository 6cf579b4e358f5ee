/*
 * Counts outstanding requests and shows a loading indicator while the count is above zero. It
 * reports a timeout when limitTime milliseconds pass after the latest Begin. The most recently
 * constructed timer becomes the static singleton. Begin and End are driven by NetDispatcher's send
 * events, and DoUpdate has to be called regularly for timeouts to fire.
 */
using System;
using UnityEngine;
using Server.Net;
using Server.Protocal;
using LitJson;
using Server.Tools;
using DebugTools;


namespace Server.API
{
	public class MsgTimer
	{
		private long beginTime;
		private long checkTime;
		private long limitTime;
		private bool isTimeout;
		private int counter;
		private int serial;
		private static MsgTimer singleton;
		
		/// <summary>
		/// Changes the limit and also resets the count and the start time, which drops any
		/// outstanding requests.
		/// </summary>
		public void SetLimit(long ms)
		{
			limitTime = ms;
			beginTime = TimerUtil.millisecond;
			counter = 0;
		}

		public MsgTimer(long ms)
		{
			serial = UnityEngine.Random.Range(1,9999);
			counter = 0;
			limitTime = ms;
			// Each new timer replaces the previous singleton.
			singleton = this;
		}

		// 其他类似的获取Instance 的方法别使用。只用这个！
		public static MsgTimer GetInstance()
		{
			return singleton;
		}

		// 强制结束所有Timer!平时不要使用！
		public static void clear()
		{
			// Zeroes the count, so isRun turns false and DoUpdate stops checking. The loading
			// indicator is not hidden here.
			if (singleton != null)
				singleton.counter = 0;
		}
		public bool isRun
		{
			get {
				return counter > 0;
			}
		}

		private static object lockObject = new object();  

		public void DoUpdate()
		{
			if (!isRun)
				return;

			checkTime = TimerUtil.millisecond;
			// For example, beginTime 5000 and limit 12000 time out at 17000. End removes only one
			// request and beginTime is not moved, so with two outstanding the next DoUpdate times
			// out the second as well.
			if (checkTime >= beginTime+limitTime)
			{
				End ();
				NetDispatcher.SendTimeout();
			} 
		}

		public void Begin()
		{
			// Each send moves the start time, so the timeout counts from the newest request.
			beginTime =  TimerUtil.millisecond;
			lock(lockObject) {
				counter ++ ;
			}
			if(counter>0)
				SocketController.showLoading();
		}
		public void End()
		{
			lock(lockObject) {
				counter --;
				// Extra End calls clamp the count at zero instead of letting it go negative.
				if (counter <= 0)
				{ 
					SocketController.hideLoading();
					counter = 0;
				}
			}
		}
	}
}

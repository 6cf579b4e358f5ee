/*
 * Acts as a static event hub between the network code and its listeners: each method raises its
 * event when someone has subscribed and otherwise does nothing. SendBegin and SendEnd feed
 * MsgTimer.Begin and End through NetMessageDispatcher. A SendBegin without a matching SendEnd
 * leaves the loading count raised until a timeout.
 */
using System;
using UnityEngine;
using LitJson;

namespace Server.API
{
	public class NetDispatcher
	{
		public static event Action<JsonData> EvConnect;
		public static event Action<JsonData> EvDisconnect;

		public static event Action  EvSendNoConnection ;
		public static event Action  EvSendTimeout ; 

		public static event Action EvSendBegin ;  // send with 'complete function'
		public static event Action EvSendEnd ;

		public NetDispatcher() {}

		public static void Connect(JsonData jsondata)
		{
			if (EvConnect != null) 
				EvConnect(jsondata);
		}

		public static void Disconnect(JsonData jsondata)
		{
			if (EvDisconnect != null) 
				EvDisconnect(jsondata);
		}

		public static void SendNoConnection() {
			if(EvSendNoConnection != null )
				EvSendNoConnection();	
		}

		public static void SendTimeout() {
			if( EvSendTimeout != null )
				EvSendTimeout();
		}
		public static void SendBegin() {
			if(EvSendBegin != null )
				EvSendBegin();
		} 
		/// <summary>
		/// Each call lowers MsgTimer's outstanding count by one.
		/// </summary>
		public static void SendEnd() {
			if( EvSendEnd != null )
				EvSendEnd();
		}
		 

	}
}

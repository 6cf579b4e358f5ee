/*
 * Runs as a Unity component that owns the request MsgTimer with a 12000 ms limit. Awake subscribes
 * the timer to NetDispatcher's send begin and end events, and FixedUpdate checks for a timeout.
 * Update pumps NetChannels.link, which is taken in Start or Init, once per frame.
 */
using UnityEngine;

using Server.Net;
using Server.API;
using Server.Protocal;
using LitJson;
using DebugTools;

namespace Server.Components {
	public class NetMessageDispatcher : MonoBehaviour {   

		NetMessageDispatcher singleton;  
		/// <summary>
		/// Setting this resets the timer's count as well as its limit.
		/// </summary>
		public long timelimit{ set{msgTimer.SetLimit(value);} }
		NetChannel net;
		bool isRemoved= false;
		MsgTimer msgTimer;

		void Awake() {
			msgTimer = new MsgTimer (12000);
			if (singleton != null) {
				NetDispatcher.EvSendBegin -= singleton.msgTimer.Begin ;
				NetDispatcher.EvSendEnd -= singleton.msgTimer.End ;
				
				singleton.msgTimer = null;
				singleton.isRemoved = true;
				Destroy (singleton);
				singleton = null;
			}
			singleton = this;
			NetDispatcher.EvSendBegin += msgTimer.Begin; 
			NetDispatcher.EvSendEnd += msgTimer.End ;  
		}
		
		void FixedUpdate() {
			// A removed component, or one without a timer, does nothing.
			if ( isRemoved || (msgTimer == null)) return;
			msgTimer.DoUpdate(); 
		}
  

		public void Init() {
			net = NetChannels.link;  
		}

		void Start()
		{
			net = NetChannels.link;
		}
 

		void Update()
		{
			if ( isRemoved || (msgTimer == null)) return;
			// net stays null until Start or Init runs.
			if(net!=null) net.update(); 
		}
 
	}
}

using System;
using Server.Net;
using LitJson;

namespace Server.API
{
	public class ServerAPI
	{
		public ServerAPI() {}

		/**
		 * @args LitJSon.JsonData
		 */ 
		public static void Call(NetChannel channel,String api,JsonData args)
		{
			ServerCmd.CommonAPI(channel,api,args);
		}
		/// <summary>
		/// Call the specified channel, api and args; do not read first byte and convert string
		/// </summary>
		/// <param name="channel">Channel.</param>
		/// <param name="api">API.</param>
		/// <param name="args">Arguments.</param>
		public static void Call2(NetChannel channel, string api, JsonData args) {
			ServerCmd.CommonAPI2(channel,api,args);
		}
	}
}

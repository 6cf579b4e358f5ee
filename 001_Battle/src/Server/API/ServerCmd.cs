/*
 * Frames requests as JSON packets and queues them on a channel's outMessages. Each send first
 * checks the connection and rebuilds the shared msg object, with the API name as "A" and the
 * arguments as "P". Unless the arguments hold "no_callback", it raises SendBegin so the request
 * timer starts. CommonAPI and GameAPI encrypt both fields with MsgCoder.sectionKey, while
 * CommonAPI2 sends them as plain text and never raises SendBegin.
 */
using System;
using UnityEngine;
using System.Text;
using Server.Net;
using Server.Protocal;
using LitJson;
using Server.Tools;


namespace Server.API
{
	public class ServerCmd
	{
		/// <summary>
		/// The msg object is shared by all sends and cleared at the start of each one. GetByteArray
		/// serializes it before the method returns.
		/// </summary>
		private static JsonData msg = new JsonData();
		public ServerCmd() {}

		private static bool CheckConnect(NetChannel channel)
		{
			// When there is no connection, SendEnd and SendNoConnection are raised and false is
			// returned, so nothing is queued.
			if(!channel.connect.connected)
			{
				NetDispatcher.SendEnd();
				NetDispatcher.SendNoConnection();
			}
			return channel.connect.connected;
		}
		public static byte[] GetByteArray(JsonData data) {
			// The layout is an int 10, then the UTF-8 byte length, then the JSON bytes; for
			// example, a 9-byte JSON body fills a 17-byte buffer.
			int len = Encoding.UTF8.GetBytes(data.ToJson()).Length ;
			ByteBuffer buffer = ByteBuffer.Allocate( len+8) ;
			
			buffer.WriteInt( 10 );
			buffer.WriteInt( len );
			buffer.WriteBytes(Encoding.UTF8.GetBytes(data.ToJson()));
			return buffer.ToArray() ;
		}

		public delegate void SendNoConnect();

		/// <summary>
		/// Send Request message
		/// </summary>
		/// <param name="api">API.</param>
		/// <param name="args">Arguments.</param>
		public static void CommonAPI(NetChannel channel,string api, JsonData args)
		{
			if (!CheckConnect(channel)) return ;

			msg.Clear();
			msg["A"] = MsgCoder.encrypt(api,MsgCoder.sectionKey);
			msg["P"] = MsgCoder.encrypt( args.ToJson(),MsgCoder.sectionKey);
 
			// The no_callback key is still sent inside P. It only skips SendBegin, so no loading
			// indicator or timeout follows.
			if(!args.Keys.Contains("no_callback"))
				NetDispatcher.SendBegin();
			channel.outMessages.Enqueue( GetByteArray(msg) ); 
		}
		
		/// <summary>
		/// Send Request message; do not convert string 
		/// </summary>
		/// <param name="api">API.</param>
		/// <param name="args">Arguments.</param>
		public static void CommonAPI2(NetChannel channel,string api, JsonData args)
		{
			if (!CheckConnect(channel)) return ;
			
			msg.Clear();
			msg["A"] = api;
			msg["P"] = args.ToJson();
			
			channel.outMessages.Enqueue( GetByteArray(msg) ); 
		}

		/// <summary>
		/// Send game api requst message
		/// </summary>
		/// <param name="gid">Gameid</param>
		public static void GameAPI(NetChannel channel, string api, JsonData args, string gid)
		{
			if (!CheckConnect(channel)) 
				return ;

			msg.Clear();
			// GameAPI adds fixed fields "0", "1" and "2" and the game id ahead of the encrypted
			// API name and arguments.
			msg["0"] = 53;
			msg["1"] = 0; 
			msg["2"] = 0;
			msg["gameid"] = gid;
			msg["A"] = MsgCoder.encrypt(api,MsgCoder.sectionKey);
			msg["P"] = MsgCoder.encrypt( args.ToJson() ,MsgCoder.sectionKey);
			
			if(!args.Keys.Contains("no_callback"))
				NetDispatcher.SendBegin();
			
			channel.outMessages.Enqueue( GetByteArray(msg) ); 
		}
 
	}
}

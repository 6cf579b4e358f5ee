/*
 * Sends test requests to the server over NetChannels.link. Calls that take a callback draw the
 * next signature from MainDispatcher.dynamicSig, put it into the request as "sig" and store the
 * callback under the same string. MainDispatcher can then run that callback once when a reply with
 * that name arrives.
 */
using System;
using Server.Net;
using Server.API;
using Server.Protocal;
using LitJson;
using DebugTools;
using Server;

namespace OldAPI
{
public class TestAPI
{
	public TestAPI() {}

	public static void CurVisitors(JsonData json, Action<JsonData> callback)
	{
		// CallbackList.Set throws if this signature still has a pending callback, which happens
		// when all 101 values are outstanding and the counter wraps.
		string sig = MainDispatcher.dynamicSig.GetSig().ToString();
		json["sig"] = sig;
		MainDispatcher.callbacks.Set(sig,callback);

		ServerAPI.Call(NetChannels.link,"TestAPI.CurVisitors",json);   
	}

	public static void EnterNode(JsonData json)
	{
		// Uses a fixed sig of 1 and stores no callback.
		json["sig"] = 1;
		ServerAPI.Call(NetChannels.link,"TestAPI.EnterNode",json);
	}

	public static void PrintGameNum(JsonData json,Action<JsonData> callback)
	{
		string sig = MainDispatcher.dynamicSig.GetSig().ToString();
		json["sig"] = sig;
		MainDispatcher.callbacks.Set(sig,callback);
		ServerAPI.Call(NetChannels.link,"MapAPI.PrintGameNum",json);
	}

	public static void NodeUserNum(JsonData json,Action<JsonData> callback)
	{
		int sig = MainDispatcher.dynamicSig.GetSig();
		json["sig"] = sig.ToString();
		MainDispatcher.callbacks.Set(sig.ToString(),callback);
		// Goes through GameAPI with game id 1002 instead of the common call.
		ServerCmd.GameAPI(NetChannels.link,"Common.NodeUserNum",json,"1002");
	}
}
}

/*
 * Sends map-node requests to the socket server: entering a node, fetching all users' state,
 * broadcasting the local user's movement data and leaving. Each request method clears one shared
 * static message, fills it with fields, and hands it to SocketController.api with a reply handler
 * from MapAPIDispatcher or null. InitCallback registers dispatcher handlers under the same four
 * signal names that EnterNode, GetAllUserState, BroadcastPDU and LeaveNode put in "tosig". Because
 * the message object is shared, each request must be fully built and sent before another method
 * starts filling it.
 */
using System;
using System.Globalization;
using UnityEngine;
using Server;
using Server.Tools;
using LitJson;
using DG.Tweening;

public class MapAPI {
	/// <summary>
	/// Shared by every request method; each one clears it first so fields from an earlier request,
	/// such as "p" or "path", are not sent again.
	/// </summary>
	static JsonData msg = new JsonData();

	static Action<JsonData> callbackA;
	static Action<JsonData> callbackB;
	static Action<JsonData> callbackC;
	static Action<JsonData> callbackD;
	static Action<JsonData> callbackE;
	static Action<JsonData> callbackF;
	static Action<JsonData> callbackG;

	//初始化 callback
	public static void InitCallback() {
		Debug.Log("Init Map Callbac");
		// The four names registered here are the same strings the request methods place in
		// "tosig".
		SocketServer.AddHandleOnce("node_enter", MapAPIDispatcher.RecvEnterNode);
		SocketServer.AddHandleOnce("node_getuserdata", MapAPIDispatcher.RecvGetAllUserState);
		SocketServer.AddHandleOnce("node_senduserdata", MapAPIDispatcher.RecvBroadcastPDU);
		SocketServer.AddHandleOnce("node_leave", MapAPIDispatcher.RecvUserLeave);
	}

	/// <summary>
	/// 对服务器时间，按照毫秒
	/// </summary>
    public static void SyncServerTime() {
		TimerUtil.gameTime = TimerUtil.millisecond;

		msg.Clear();
		SocketController.api("MapAPI.SyncServerTime", msg, MapAPIDispatcher.RetSyncServerTime, true);
	}

    #region 地图请求

    //请求 进入节点
    public static void EnterNode(int uid, UserVo userdata) {
		TimerUtil.gameTime = TimerUtil.millisecond;

		msg.Clear();
		// Signal name matching the "node_enter" handler registered in InitCallback.
		msg["tosig"] = "node_enter";
        // Builds the JSON array text from the vector parts and then parses it back. A position of
        // (1, 2, 3) becomes "[1,2,3]". The text uses the invariant culture's number format.
        msg["p"] = JsonMapper.ToObject("[" + userdata.position.x.ToString(CultureInfo.InvariantCulture) + "," + userdata.position.y.ToString(CultureInfo.InvariantCulture) + "," + userdata.position.z.ToString(CultureInfo.InvariantCulture) + "]");
        msg["r"] = JsonMapper.ToObject("[" + userdata.rotation.x.ToString(CultureInfo.InvariantCulture) + "," + userdata.rotation.y.ToString(CultureInfo.InvariantCulture) + "," + userdata.rotation.z.ToString(CultureInfo.InvariantCulture) + "]");
        msg["v"] = JsonMapper.ToObject("[" + userdata.velocity.x.ToString(CultureInfo.InvariantCulture) + "," + userdata.velocity.y.ToString(CultureInfo.InvariantCulture) + "," + userdata.velocity.z.ToString(CultureInfo.InvariantCulture) + "]");
        // The state goes in "s" next to the position "p", rotation "r" and velocity "v" arrays,
        // the same layout BroadcastPDU sends.
        msg["s"] = userdata.state;
        SocketController.api("MapAPI.EnterNode", msg, MapAPIDispatcher.RetEnterNode, true);
    }

    //请求 获取所有用户状态
    public static void GetAllUserState() {
		msg.Clear();
		msg["tosig"] = "node_getuserdata";
		SocketController.api("MapAPI.GetAllUserState", msg, MapAPIDispatcher.RetGetAllUserState, true);
	}

    //广播PDU信息
    public static void BroadcastPDU(int uid, UserVo userdata) {
		msg.Clear();
		msg["tosig"] = "node_senduserdata";
        msg["p"] = JsonMapper.ToObject("[" + userdata.position.x.ToString(CultureInfo.InvariantCulture) + "," + userdata.position.y.ToString(CultureInfo.InvariantCulture) + "," + userdata.position.z.ToString(CultureInfo.InvariantCulture) + "]");
		msg["r"] = JsonMapper.ToObject("[" + userdata.rotation.x.ToString(CultureInfo.InvariantCulture) + "," + userdata.rotation.y.ToString(CultureInfo.InvariantCulture) + "," + userdata.rotation.z.ToString(CultureInfo.InvariantCulture) + "]");
		msg["v"] = JsonMapper.ToObject("[" + userdata.velocity.x.ToString(CultureInfo.InvariantCulture) + "," + userdata.velocity.y.ToString(CultureInfo.InvariantCulture) + "," + userdata.velocity.z.ToString(CultureInfo.InvariantCulture) + "]");
		msg["s"] = userdata.state;
		// The callback is null, so no reply handler runs for this call; incoming
		// "node_senduserdata" messages reach RecvBroadcastPDU through InitCallback instead.
		SocketController.api("MapAPI.BroadcastPDU", msg, null, true);
	}

    //请求离开节点
    public static void LeaveNode(int uid) {
		msg.Clear();
		msg["tosig"] = "node_leave";
		SocketController.api("MapAPI.LeaveNode", msg, null, true);
    }



    //用户进入地图直接返回地图文件
    public static void UserEnterNode(string uid, string path, Action<JsonData> callback)
    {
        

    }
    //用户登录-------需要返回节点路径
    public static void UserLogin(string uid, Action<JsonData> callback)
    {

        msg.Clear();

        SocketController.api("MapAPI.UserLogin", msg, null, true);
        
    }
    //打印用户数量
    public static void PrintNodeUserNum(string path, Action<JsonData> callback)
    {
        msg.Clear();
        // "path" is the only field set; unlike the node requests above, no "tosig" is added.
        msg["path"] = path;

        
        SocketController.api("MapAPI.PrintNodeUserNum", msg, null, true);
        
    }
    #endregion
    
}

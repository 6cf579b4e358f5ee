/*
 * Receives messages from the web page as ASObjects and routes them by the integer code in key "0".
 * Code 8 carries an encoded byte array that APIDispatcher decodes into a numeric name and a JSON
 * content string. Names in the dynamic range are replies for one-shot callbacks stored by TestAPI,
 * and all other names go to MapAPIDispatcher handlers, events or the log. Codes 1, 26, 11, 1001
 * and 1002 call NetDispatcher.SendEnd, which lowers the request count that a send raised.
 */
using DebugTools;
using FluorineFx;
using FluorineFx.AMF3;
using LitJson;
using Server.API;
using Server.Protocal;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine.SceneManagement;

namespace OldAPI
{
/**
 * 网站页面给游戏呼叫API
 */
public class MainDispatcher {

	// 短连接协议优先
	public const int SIG_NULL = 0;
	public const int SIG_ENTER_ROOM = 1;
	public const int SIG_LEAVE_ROOM = 2;
	public const int SIG_GLOBAL_MSG = 3;
	public const int SIG_USERS_MSG = 4;

	// 长连接协议
	public const int SIG_NODE_SYNCTIME= 5 ;
	public const int SIG_NODE_ENTER = 6 ;
	public const int SIG_NODE_GETUSERDATA= 7;
	public const int SIG_NODE_SENDUSERDATA= 8;
	public const int TOSIG_NODE_ENTER = 9;
	public const int TOSIG_NODE_GETUSERDATA = 10;
	public const int TOSIG_NODE_SENDUSERDATA = 11;

	public const int SIG_LOGIN 		= 12;
	public const int SIG_LOGOUT		= 13;

	//---------------------------------------------------------------------

	public static MainDispatcher instance ;

	/// <summary>
	/// Signatures cycle through 100 to 200 inclusive (101 values). HasSig on a reply name decides
	/// whether the reply goes to a stored callback.
	/// </summary>
	public static  Server.API.SigMaker dynamicSig = new Server.API.SigMaker(100,200);
	public static CallbackList callbacks = new CallbackList();

	private MainDispatcher() { }
	
	/// <summary>
	/// 给外部调用的访问口，  Main.SendMessage
	/// </summary>
    public static Action<ASObject> Dispatcher
	{
		// Creates the single instance on first access and hands out its CmdDispatcher as a
		// delegate.
		get {
			if(instance==null)
			{
				instance = new MainDispatcher();
			}
			return instance.CmdDispatcher;
		}
	}
    
	public delegate void MessageHandler(int key, JsonData data);

	public static  event MessageHandler EvGlobalMessage;
	public static  event MessageHandler EvUsersMessage;


	/// <summary>
	/// 分发来自Js的各路消息
	/// </summary>
	/// <param name="asobj">Asobj.</param>
	///   json作为字符串传参进来的，但是到这里已经string被转化为ASOBJECT.
	public void CmdDispatcher(FluorineFx.ASObject asobj)
	{
		// Key "0" must hold a boxed int, or the cast throws. These outer codes differ from the
		// inner API codes: 11 here means a user left, while inner 11 is a broadcast update.
		switch ((int)asobj["0"]) {
			
		case SIG_NODE_SENDUSERDATA:
			APIDispatcher(asobj);
			break;
		case 1: 
			NetDispatcher.SendEnd();
			OutputString.Print("Login server\n");
			break;
		case 26:
			NetDispatcher.SendEnd();
			OutputString.Print("User[" + asobj["1"] + "] Enter Node\n"); 
			break;
		case 11:
			NetDispatcher.SendEnd();
			OutputString.Print("User[" + asobj["1"] + "] Leave Room\n"); 
			// The int uid becomes a JsonData int and reaches the bare-int branch of RecvUserLeave.
			MapAPIDispatcher.RecvUserLeave (System.Convert.ToInt32(asobj ["1"]));
			break;
   		//--------- need API deal ------------
		case 1001: // AMFMsg connect; 
			NetDispatcher.SendEnd();
			OutputString.Print("connect : " + asobj["1"] + "\n");
			// Key "1" holds a JSON string, which is parsed before the connect event is raised.
			NetDispatcher.Connect(JsonMapper.ToObject((string)asobj["1"]));
			break;
		case 1002: // AMFMsg disconnect;
			NetDispatcher.SendEnd();
			OutputString.Print("disconnect : " + asobj["1"] + "\n");
			NetDispatcher.Disconnect(JsonMapper.ToObject((string)asobj["1"]));
			break;
		//---------- default -----------
		case SIG_NULL:
			OutputString.Print("Recv Null CMD\n");
			break;
		default:
			OutputString.Print("unknow msg\n");
			break;
		}
		return;
	}

	private void APIDispatcher(FluorineFx.ASObject asobj)
	{
		// The decoded message is read as a dictionary with a numeric "name" string and a JSON
		// "content" string. A non-numeric name makes Convert.ToInt32 throw.
		ASObject msg = MsgCoder.FromByteArray((ByteArray)asobj["1"]);

		string name_str = (string)((Dictionary<string,object>)msg)["name"];
		int API_CODE = Convert.ToInt32(name_str);
		JsonData data = JsonMapper.ToObject((string)((Dictionary<string,object>)msg)["content"]);

		//------------ dynamic callback function -----------------

		if(dynamicSig.HasSig(API_CODE))
		{
			// The callback is removed before it runs, so each signature fires once and its slot
			// can be reused when the counter wraps. Get throws if nothing was stored under the
			// name, and SendEnd runs only after a non-null callback.
			Action<JsonData> func = callbacks.Get(name_str);
			callbacks.Del(name_str);
			if(func!=null){
				func (data);
				NetDispatcher.SendEnd();
			}
			return;
		}

		//------------ static callback function -----------------

		switch(API_CODE)
		{
		// Codes 9 to 11 are pushes about other users, while 5 to 8 are replies to this client's
		// node requests.
		case 10:  // TOSIG_NODE_GET_USER_DATA
			MapAPIDispatcher.RecvGetAllUserState(data);
			break;
		case 11:  // TOSIG_NODE_SEND_USER_DATA;
			MapAPIDispatcher.RecvBroadcastPDU(data);
			break;
		case 9:  // TOSIG_NODE_ENTER
			MapAPIDispatcher.RecvEnterNode(data);

			break;
			
		case 7:	// SIG_NODE_GET_USER_DATA
			MapAPIDispatcher.RetGetAllUserState(data);
			break;
		case 8:	// SIG_NODE_SEND_USER_DATA;
			MapAPIDispatcher.RetBroadcastPDU(data);
			break;
		case 6: // SIG_NODE_ENTER
			MapAPIDispatcher.RetEnterNode(data);
		
			break;
		case 5:
			MapAPIDispatcher.RetSyncServerTime (data);
			break;
		case SIG_GLOBAL_MSG:
			// Content is parsed again, and its "data" field is itself a JSON string. That field
			// takes a second parse before "key" and "data" are read, and key must be an int.
			JsonData content_1 = JsonMapper.ToObject((string)((Dictionary<string,object>)msg)["content"]);
			JsonData d1 = JsonMapper.ToObject((string)content_1["data"]);
			
			if(EvGlobalMessage!=null)
			{
				EvGlobalMessage((int)d1["key"],d1["data"]);
			}
			break;
			
		case SIG_USERS_MSG:
			JsonData content2 = JsonMapper.ToObject((string)((Dictionary<string,object>)msg)["content"]);
			JsonData d2 = JsonMapper.ToObject((string)content2["data"]);
			
			if(EvUsersMessage!=null)
			{
				EvUsersMessage((int)d2["key"],d2["data"]);
			}
			break;
			
		case SIG_ENTER_ROOM:
			OutputString.Print ("enter room : " + ((Dictionary<string,object>)msg)["content"] + "\n");
			break;
		case SIG_LEAVE_ROOM:
			OutputString.Print ("leave room : " + ((Dictionary<string,object>)msg)["content"] + "\n");
			break;
		case SIG_LOGIN:
			OutputString.Print ("login  : " + ((Dictionary<string,object>)msg)["content"] + "\n");
			break;
		case SIG_LOGOUT:
			OutputString.Print ("Logout : " + ((Dictionary<string,object>)msg)["content"] + "\n");
			break;
		default:
			// Unknown codes are only logged, and nothing calls SendEnd for them.
			OutputString.Print("Not handled API[" + API_CODE + "] called!\n");
			break;
		}
      
        return;
	}
}
}

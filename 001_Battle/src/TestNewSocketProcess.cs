/*
 * Manual test harness: a MonoBehaviour whose OnGUI buttons drive SocketServer step by step. Start
 * registers named handlers. The buttons then run Init, a connect to a fixed local host, a sample
 * call, server listing, zone entry, registration, login, disconnect and UnInit. Each step after
 * the server listing uses values stored by an earlier reply, so the buttons must be pressed in
 * order.
 */
using UnityEngine;
 
using LitJson;
 
using Server;


/// <summary>
/// 测试类
/// </summary>
public class TestNewSocketProcess : MonoBehaviour
{
    private string openid;          //平台openid
    private string uid;             //服务器id

    private string zoneID;
    private string _name;

    private string dsessionkey = string.Empty; //平台验证码

    public const string HOST = "127.0.0.1";
    public const int PORT = 8001;

    void Start()
    {
        Debug.Log("SocketServer.Start ");        
        // Handlers can be added before Init because SocketServer's handler table is static.
        SocketServer.AddHandle("tsc_call", CallbackHandler);
        // SendNotConnectHandler raises "local_notconnect" only when someone listens, so this
        // registration turns failure reports on.
        SocketServer.AddHandle("local_notconnect", SendNoConnect);
        SocketServer.AddHandle("local_timeout", SendTimeout);
      
        GameObject container = new GameObject("Container");
        Debug.Log("SocketServer.Start ");
    }

    private void CallbackConnect(JsonData jsondata)
    {
        Debug.Log(jsondata.ToJson());
        SocketServer.Call("TestAPI.TestServerCall", new JsonData(), CallbackHandler);
    }

    private void CallbackHandler(JsonData jsondata)
    {
        
    }

    //平台选服
    private void onServers(JsonData data)
    {
        // The session key and openid saved here feed the zone-entry, register and login requests.
        dsessionkey = (string)data["dsessionkey"];
        openid = (string)data["openid"];
        Debug.Log(data["servers"][0]["id"]);
        // Only the first listed server is used, and an empty list makes this index throw.
        zoneID = data["servers"][0]["id"].ToString();
    }

    private void onEnterZone(JsonData data)
    {
        Debug.Log(data["uid"]);
        // The register and login buttons need this uid.
        uid = data["uid"].ToString();
    }

    private void SendNoConnect(JsonData jsondata)
    {
        Debug.Log("Send No Connect : " + jsondata.ToJson());
    }

    private void SendTimeout(JsonData jsondata)
    {
        Debug.Log("Send Timeout : " + jsondata.ToJson());
    }

    void OnGUI()
    {
        if (GUILayout.Button("加載網絡組件"))
        {
            // Init must run before Connect; without it CmdDispatcher is not subscribed to the
            // channel, so replies reach no callback.
            SocketServer.Init();
            Debug.Log("SocketServer.Init ");
        }

        if (GUILayout.Button("連接服務器"))
        {
            Debug.Log("SocketServer.Connect " + GameVO.WorldIP + GameVO.WorldPort);
            // CallbackHandler is added to "local_connect" and runs when the connect succeeds.
            SocketServer.Connect(HOST, PORT, this.CallbackHandler);
        }

        if (GUILayout.Button("Hello World"))
        {     
            SocketServer.Call("World.hello", new JsonData(), CallbackHandler);
        }
      
        if (GUILayout.Button("世界選服"))
        {
            JsonData data = new JsonData();
            data["uid"]        = "0";
            data["openid"]     = "1";
            data["channelid"]  = "0";
            data["channelid"]  = "0";
            data["sessionkey"] = "sessionkey";

            SocketServer.Call("World.servers", data, this.onServers);
        }

        if (GUILayout.Button("世界入區"))
        {
            JsonData data = new JsonData();
            data["uid"] = "0";
            // openid is null and dsessionkey empty until the server-list reply has arrived.
            data["openid"] = openid;
            data["dsessionkey"] = dsessionkey;
            data["zoneid"] = zoneID;

            SocketServer.Call("World.enterZone", data, this.onEnterZone);
        }

        if (GUILayout.Button("用戶註冊"))
        {
            JsonData data = new JsonData();
            data["uid"] = uid;
            data["openid"] = openid;
            data["dsessionkey"] = dsessionkey;
            data["name"] = "SamplePlayer";
            SocketServer.Call("Main.register", data, this.CallbackHandler);
        }

        if (GUILayout.Button("用戶登錄"))
        {
            JsonData data       = new JsonData();
            data["uid"]         = uid;
            data["openid"]      = openid;
            data["dsessionkey"] = dsessionkey;
         
            SocketServer.Call("Main.login", data, this.CallbackHandler);
        }
  
        if (GUILayout.Button("退出服務器"))
        {
            // CallbackHandler is registered on "local_disconnect" and runs once the socket's
            // disconnect completes.
            SocketServer.Disconnect(this.CallbackHandler);
        }

        if (GUILayout.Button("刪除網絡組件"))
        {
            SocketServer.UnInit();
        }
    } 
}

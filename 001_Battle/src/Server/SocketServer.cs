/*
 * Static front end for the server link. Init creates a persistent dispatcher object and subscribes
 * CmdDispatcher to NetChannels.link. CmdDispatcher then turns every inbound message into either an
 * API reply, handled by APIDispatcher, or a connection event, routed to the named handlers
 * "local_connect", "local_disconnect" and "local_notconnect". Call stamps each request with a SIG,
 * stores its result and error callbacks under that SIG, and remembers the latest call in
 * currentAPI. When a send times out or the connection fails, ReConnect and ReCallAPI rebuild the
 * link and re-send that call, limited by curTryingTimes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Server.API;
using Server.Components;
using Server.Net;
using Server.Protocal;
using UnityEngine;

namespace Server{
    public static class SocketServer
    {
        private static bool changed = false;
        /// <summary>
        /// Counts consecutive send timeouts: TimeOutHandler increments it, and every inbound
        /// message in CmdDispatcher zeroes it.
        /// </summary>
        public static int reconnectTimes = 0;
  
        /// <summary>
        /// Optional hook; when set, APIDispatcher asks it to accept or reject each reply before any
        /// callback runs.
        /// </summary>
        private static IAPIFlow apiFlow = null;

        /// <summary>
        /// Replaces any earlier hook, and null turns the check off.
        /// </summary>
        public static void setAPIFlow(IAPIFlow fl)
        {
            apiFlow = fl;
        }

        /// <summary>
        /// True between Call and either its time-SIG reply or a timeout.
        /// </summary>
        public static bool IsCalling
        {
            get
            {
                return isCalling;
            }
        }

        /// <summary>
        /// 事件字典挺事件名与回调列表
        /// </summary>
        private static Dictionary<string, EventHandlerObject> handlers = new Dictionary<string, EventHandlerObject>();
        /// <summary>
        /// 结果回调字典挺SIG和回调
        /// </summary>
        private static Dictionary<string, Action<JsonData>> callbacks = new Dictionary<string, Action<JsonData>>();
        /// <summary>
        /// 错误回调字典挺SIG和回调
        /// </summary>
        private static Dictionary<string, Action<JsonData, string>> errorCallBacks = new Dictionary<string, Action<JsonData, string>>();
        /// <summary>
        /// 是否调用过Init函数
        /// </summary>
        private static bool isInit = false;
        /// <summary>
        /// 网络消息调度器
        /// </summary>
        private static NetMessageDispatcher messageloop = null;

        /// <summary>
        /// 当前尝试连接的IP地址
        /// </summary>
        private static string curIP;
        /// <summary>
        /// 当前尝试连接的端口号码
        /// </summary>
        private static int curPort;

        // reconnect times
        private static int tryingTimes = 3;
        /// <summary>
        /// Automatic reconnect attempts so far, compared with tryingTimes in ReConnect and
        /// SendNotConnectHandler. It is zeroed by ensureHost, Reset, OnConnect while connected, any
        /// time-SIG reply and each time a retry prompt is shown.
        /// </summary>
        private static int curTryingTimes = 0;

        //net queue name
        private const string NET_OBJ_NAME = "<Net>";

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init()
        {
            // Repeat calls are ignored, so the dispatcher object and event subscriptions exist
            // once.
            if (isInit) { return; }
            //启动Unity消息轮询器
            GameObject messageloopObj = new GameObject(NET_OBJ_NAME);
            messageloop = messageloopObj.AddComponent<NetMessageDispatcher>();
            messageloop.Init();
            // Keeps the dispatcher alive across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(messageloopObj);

            //注册分发器
            NetChannels.link.EvDispatchMsg += CmdDispatcher;
            // TimeOutHandler and SendNotConnectHandler are driven by NetDispatcher's static
            // events, not by the message queue.
            NetDispatcher.EvSendTimeout += TimeOutHandler;
            NetDispatcher.EvSendNoConnection += SendNotConnectHandler;

            //初始化完毕
            isInit = true;
        }

        /// <summary>
        /// 取消初始化
        /// </summary>
        public static void UnInit()
        {
            if (!isInit) { return; }
            // Found by name, so no other object may be called "<Net>".
            UnityEngine.Object.Destroy(UnityEngine.GameObject.Find(NET_OBJ_NAME));
            // These three removals mirror Init's subscriptions, so calling Init after UnInit does
            // not subscribe twice.
            NetChannels.link.EvDispatchMsg -= CmdDispatcher;
            NetDispatcher.EvSendTimeout -= TimeOutHandler;
            NetDispatcher.EvSendNoConnection -= SendNotConnectHandler;
            messageloop = null;
            isInit = false;
        }

        /// <summary>
        /// 是否已经注册某个处理函数
        /// </summary>
        public static bool Contains(string key)
        {
            // SendNotConnectHandler uses this so that failures are reported only when someone
            // listens on "local_notconnect".
            return handlers.ContainsKey(key);
        }

        //获取当前调用的API
        public static string getCurrentAPI()
        {
            if (currentAPI.api == null)
            {
                return string.Empty;
            }
            // API name and SIG joined; empty when no call is pending.
            return currentAPI.api + currentAPI.sig;
        }

        //获取当前尝试连接的IP地址
        public static string getCurIP()
        {
            return curIP;
        }

        //获取当前尝试连接的端口号码
        public static int getCurPort()
        {
            return curPort;
        }

        /// <summary>
        /// 确认要连接的主机信息
        /// </summary>
        public static void ensureHost(string ip, int port)
        {
            // A new host starts with a fresh attempt count, and a call pending for the old host is
            // never re-sent.
            curTryingTimes = 0;
            curIP = ip;
            curPort = port;
            currentAPI.clear();
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public static void Disconnect()
        {
            UnityEngine.Debug.Log("<< client disconnected!");
            Disconnect(null);
        }

        /// <summary>
        /// 关闭连接，带回调
        /// </summary>
        public static void Disconnect(Action<JsonData> callback)
        {
            UnityEngine.Debug.Log("<< client disconnected!");
            if (callback != null)
            {
                // Removing first keeps the same callback from being registered twice.
                RemoveHandle("local_disconnect", callback);
                AddHandle("local_disconnect", callback);
            }
            // The outcome arrives later: the socket's disconnect callback raises a disconnect
            // event, NetChannel queues command 1002, and CmdDispatcher invokes "local_disconnect"
            // on the next update. With no socket, nothing is queued and the callback never runs.
            NetChannels.link.connect.SocketDisconnect();
        }

        /// <summary>
        /// 增加一个命令处理器
        /// </summary>
        public static void AddHandle(string sig, Action<JsonData> callback)
        {
            // There is no duplicate check, so adding the same callback twice makes it run twice
            // per Invoke.
            if (handlers.ContainsKey(sig))
            {
                handlers[sig].Add(callback);
            }
            else
            {
                handlers.Add(sig, new EventHandlerObject(callback));
            }
        }

        /// <summary>
        /// 增加一个命令处理器，一次性
        /// </summary>
        public static void AddHandleOnce(string sig, Action<JsonData> callback)
        {
            // Remove-then-add means the callback is held at most once under this sig.
            if (handlers.ContainsKey(sig))
            {
                handlers[sig].Remove(callback);
                handlers[sig].Add(callback);
            }
            else
            {
                handlers.Add(sig, new EventHandlerObject(callback));
            }
        }

        /// <summary>
        /// 移除一个命令处理器
        /// </summary>
        public static void RemoveHandle(string sig, Action<JsonData> callback)
        {
            if (handlers.ContainsKey(sig))
            {
                // Removing a callback that was never added does nothing. The entry remains even
                // when emptied, so Contains(sig) stays true.
                handlers[sig].Remove(callback);
            }
        }

        /// <summary>
        /// 根据API名字移除全部回调函数
        /// </summary>
        public static void RemoveAll(string sig)
        {
            if (handlers.ContainsKey(sig))
            {
                handlers[sig].RemoveAll();
                handlers.Remove(sig);
            }
        }

        /// <summary>
        /// 触发某个命令
        /// </summary>
        public static void Invoke(string sig, JsonData jsondata)
        {
            if (handlers.ContainsKey(sig))
            {
                // EventHandlerObject.Invoke skips null data, so a handler is never called with
                // null.
                handlers[sig].Invoke(jsondata);
            }
        }

        /// <summary>
        /// 获取某个命令处理器数量
        /// </summary>
        public static int GetLength(string sig)
        {
            if (handlers.ContainsKey(sig))
            {
                return handlers[sig].Length;
            }
            return 0;
        }

        /// <summary>
        /// 判断当前SOCKET是否连接着
        /// </summary>
        public static bool connected
        {
            get
            {
                // Reads Socket.Connected on the live socket, and is false when there is no socket.
                return NetChannels.link.connect.connected;
            }
        }

        public static bool connecting
        {
            get
            {
                // True from the start of a connect until its callback, a timeout, a failure or the
                // receive loop clears it.
                return NetChannels.link.connect.connecting;
            }
        }

        public static bool isSecret
        {
            get
            {
                // Shared with MsgCoder, so toggling it here switches encrypt and decrypt for every
                // message.
                return MsgCoder.isSecret;
            }
            set
            {
                MsgCoder.isSecret = value;
            }
        }

        public static string secretKey
        {
            get
            {
                // The session key MsgCoder uses when decrypting content; null makes it fall back
                // to MsgCoder.token.
                return MsgCoder.sectionKey;
            }
            set
            {
                MsgCoder.sectionKey = value;
            }
        }

        /// <summary>
        /// 调用命令的时限（超时后就认断线）
        /// </summary>
        public static int sendLimitTime
        {
            set
            {
                // Ignored before Init, when there is no dispatcher.
                if (messageloop != null)
                {
                    messageloop.timelimit = value;
                }
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public static void Reset()
        {
            // Only the reconnect counter is cleared; handlers, callbacks and currentAPI are left
            // as they are.
            curTryingTimes = 0;
        }

        /// <summary>
        /// 连接指定主机
        /// </summary>
        public static void Connect(string host, int port, Action<JsonData> callback)
        {
            // Clears earlier listeners so callbacks from a previous connect do not fire for this
            // one.
            RemoveAll("local_connect");
            // Recorded before connecting, so getCurIP and getCurPort report the target even if the
            // connect fails.
            curIP = host;
            curPort = port;
            AddHandle("local_connect", callback);
            // Registered after the caller's callback, so it runs second. Both fire on each 1001
            // message until the next Connect clears the list.
            AddHandle("local_connect", OnConnect);
            // Paired with SendEnd when the connect-success or connect-failure message (1001 or
            // 1003) arrives.
            NetDispatcher.SendBegin();
            // SocketReConnect resolves the host and waits up to two seconds for the connect to
            // finish, so this call can block its caller that long.
            NetChannels.link.connect.SocketReConnect(host, port);
            UnityEngine.Debug.Log(">> Connect to :" + host + ":" + port);
        }

        /// <summary>
        /// 当朴切换游戏时需要重连
        /// </summary>
        public static void ReConnect(bool swap = false)
        {
            if (connecting)
            {
                return;
            }
            // With tryingTimes at 3, the retry prompt appears once curTryingTimes reaches 2. That
            // allows at most two automatic attempts, and the counter is reset so the player's
            // retry starts fresh.
            if (curTryingTimes >= tryingTimes - 1)
            {
                curTryingTimes = 0;
                DataPort.tip.ViewRetry(LanguageCoverData.GetCover(96), Singleton.Instance.delayConnect);
                return;
            }
            curTryingTimes++;
            // If the socket is still up, the first attempt only re-sends the pending call. The
            // link is torn down and rebuilt only from the second attempt on, or always when
            // swapping.
            if (!swap && connected)
            {
                if(curTryingTimes <= 1)
                {
                    ReCallAPI();
                    return;
                }
            }

            ReConnectE();
        }

        public static void ReConnectE()
        {
            var pingRest = "0";
            if (connected)
            {
                pingRest = "1";
            }
            DeviceInfo device = DeviceInfo.deviceInfo;
            var deviceInfo = "deviceID:" + device.deviceid;
            deviceInfo += "-SystemHardward:" + device.SystemHardward;
            deviceInfo += "-SystemSoftware:" + device.SystemSoftware;
            deviceInfo += "-resolution:" + device.resolution;
            deviceInfo += "-network:" + device.network;
            deviceInfo += "-TelcomOper:" + device.TelcomOper;
            // Link, walk remotes and message timers are cleared so no state from the old socket
            // carries over.
            NetChannels.link.reset();
            DORVILIO.Walk.Net.WalkServerAPI.ClearRemotes();
            MsgTimer.clear();
            // A loopback game address selects the world server; otherwise the game server is used.
            if (!GameVO.IP.Equals("127.0.0.1"))
            {
                // onReconnect removes itself from "local_connect" when it runs, so each
                // registration re-sends the pending call at most once.
                SocketController.connectGame(onReconnect);
            }
            else
            {
                SocketController.connectWorld(onReconnectWorld);
            }
        }

        //当重新连接成功后的回调
        public static void OnConnect(JsonData data)
        {
            // The loading view is left up while a call is still waiting for its reply.
            if (!isCalling)
            {
                SocketController.hideLoading();
            }
            if (connected)
            {
                // The attempt counter resets only when the socket is actually up.
                curTryingTimes = 0;
            }
        }

        //当重连完成后
        public static void onReconnect(JsonData data)
        {
            // Removes itself so each reconnect re-sends the pending call once, and only while in
            // game.
            RemoveHandle("local_connect", onReconnect);
            if (connected && GameVO.status == GameVO.GameStatus.InGame)
            {
                // Only in game; outside a game, ReCallAPI keeps the pending call but does not
                // re-send it.
                ReCallAPI();
            }
        }

        //当重新连接世界服务器后
        public static void onReconnectWorld(JsonData data)
        {
            RemoveHandle("local_connect", onReconnect);
            if (Cover.instance != null)
            {
                Cover.instance.EndConnect(data);
            }
        }

        //当重连接服务器有效后，重新执行API调用
        public static void ReCallAPI()
        {
            if (!currentAPI.isClean && GameVO.status == GameVO.GameStatus.InGame)
            {
                // Not re-sent if its reply already arrived.
                if (!isHandled(currentAPI.sig))
                {
                    // Call runs again with the stored args, which still hold the old SIG, so the
                    // reply matches the callbacks already stored under it.
                    Call(currentAPI.api, currentAPI.args, currentAPI.callback);
                }
            }
            else
            {
                // With nothing to re-send and no connection, the player is offered a manual retry.
                if (!connected)
                {
                    UnityEngine.Debug.Log("ReCallAPI2.!SocketServer.connected>");
                    curTryingTimes = 0;
                    DataPort.tip.ViewRetry(LanguageCoverData.GetCover(96), Singleton.Instance.delayConnect);
                    return;
                }
            }
        }

        private static void TimeOutHandler()
        {
            // Clearing isCalling lets OnConnect hide the loading view on the next successful
            // connect.
            isCalling = false;
            // While still connected, the first three timeouts only show a retry prompt. The next
            // one, or any timeout while disconnected, resets the count and reconnects.
            if (connected && reconnectTimes < 3)
            {
                DataPort.tip.ViewRetry(LanguageCoverData.GetCover(97), Singleton.Instance.delayConnect);
                reconnectTimes++;
            }
            else
            {
                reconnectTimes = 0;
                //重新建立连接
                ReConnect();
            }
             
        }

        /// <summary>
        /// Set by Call and cleared by a time-SIG reply or by TimeOutHandler; OnConnect reads it to
        /// decide whether to keep the loading view.
        /// </summary>
        static bool isCalling = false;
        /// <summary>
        /// The single call kept for re-sending after a reconnect. Each recorded Call overwrites it,
        /// and only its own reply clears it.
        /// </summary>
        static APICMD currentAPI = new APICMD();



        static void doNone()
        {

        }

        public static void SendNotConnectHandler()
        {
            // Keeps reconnecting while attempts remain. "Copy.endFight" always reconnects, however
            // many attempts have been made.
            if (curTryingTimes < tryingTimes - 1 || currentCallingAPI.Equals("Copy.endFight"))
            {
                ReConnect();
            }
            else
            {
                // Failure is reported only when fully offline and someone listens on
                // "local_notconnect". Heartbeat and auto-buy calls fail silently and reset the
                // attempt counter instead.
                if (connected || connecting) return;
                if (!Contains("local_notconnect")) return;
                JsonData err = new JsonData();
                err["msg"] = "not connect";
                if (!currentCallingAPI.Equals("Main.socket_hold_link") 
                    && !currentCallingAPI.Equals("ItemBuy.actionAddAuto")
                    )
                {
                    Invoke("local_notconnect", err);
                }
                else
                    curTryingTimes = 0;
            }
        }

        private static void CmdDispatcher(JsonData asobj)
        {
            // Null becomes an empty object so the default command can be added below.
            if (asobj == null) asobj = new JsonData();
            // A message without a command code is treated as an API reply (code 8).
            if (asobj == null || !((IDictionary)asobj).Contains("0")) asobj["0"] = 8;
            int cmd = (int)asobj["0"];
            // Any incoming message clears the timeout count, so TimeOutHandler only counts
            // timeouts with no traffic in between.
            reconnectTimes = 0;
            // Commands 1001 to 1003 are the synthetic events NetChannel queues for socket state,
            // and any other code except 8 is ignored.
            switch (cmd)
            {
                case 8:
                    APIDispatcher(asobj);
                    break;
                case 1001://连接服务器成功
                    NetDispatcher.SendEnd();
                    // "1" is the JSON string NetChannel built from the connect event, parsed back
                    // so handlers get {"state":true}.
                    Invoke("local_connect", LitJson.JsonMapper.ToObject((string)asobj["1"]));
                    break;
                case 1003://连接服务器失败
                    NetDispatcher.SendEnd();
                    // Command 1003 comes from a failed connect, so it takes the same path as a
                    // send with no connection.
                    SendNotConnectHandler();
                    break;
                case 1002://断开连接
                    // state is true when the link was closed on purpose, by SocketDisconnect or a
                    // new connect, and false when the server closed it.
                    Invoke("local_disconnect", LitJson.JsonMapper.ToObject((string)asobj["1"]));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 当前正在调用的API名称
        /// </summary>
        static string currentCallingAPI = string.Empty;
        /// <summary>
        /// SIG of the latest Call. APIDispatcher reports parse errors only for this SIG, and
        /// ReportErr prefixes it.
        /// </summary>
        static string currentSig = string.Empty;
        public static void Call(string api, JsonData args, Action<JsonData> callback)
        {
            // With no error callback, a reply rejected by apiFlow is simply dropped.
            Call(api, args, callback, null);
        }

        /// <summary>
        /// 调用某个API
        /// </summary>
        /// <param name="api">API名称</param>
        /// <param name="args">参数</param>
        /// <param name="callback">回调函数</param>
        public static void Call(string api, JsonData args, Action<JsonData> callback, Action<JsonData, string> errorCallBack)
        {
            // Recorded for every call, including the ones kept out of currentAPI;
            // SendNotConnectHandler and ReportErr read it.
            currentCallingAPI = api;
            // A missing or empty SIG gets a time SIG. The reply's SIG is the key for both callback
            // dictionaries.
            if (!((IDictionary)args).Contains("sig") || ((string)args["sig"]).Equals(string.Empty))
            {
                // Example: args {"uid":"1"} gains "sig" from SigMaker.SigTime(), and the reply
                // carrying that value under "SIG" finds the callbacks stored below.
                args["sig"] = SigMaker.SigTime();
            }
            // A caller-supplied "sig" must be a string, since it is read back with a string cast.
            var sig = (string)args["sig"];
            currentSig = sig;
            if (callback == null)
            {
                // Tells the server no result callback is expected.
                args["no_callback"] = 1;
            }
            else if (!callbacks.ContainsKey(sig))
            {
                // If a callback is already stored under this SIG, as on a re-send, the stored one
                // is kept.
                callbacks.Add(sig, callback);
            }
            if (errorCallBack != null)
            {
                // As with result callbacks, the first error callback stored for a SIG is the one
                // kept.
                if (!errorCallBacks.ContainsKey(sig))
                {
                    errorCallBacks.Add(sig, errorCallBack);
                }
            }
            // Test, heartbeat and auto-buy calls are never recorded for re-sending. They also do
            // not replace a call that is still pending.
            if (!api.Equals("Main.test") && !api.Equals("W.B") && !api.Equals("Main.socket_hold_link") && !api.Equals("ItemBuy.actionAddAuto"))
                currentAPI.put(api, args, callback, sig);

            // Cleared again by a time-SIG reply or a send timeout.
            isCalling = true;
            // Sent through the one shared channel, and the reply comes back through CmdDispatcher.
            ServerAPI.Call(NetChannels.link, api, args);
            Server.Tools.TimerUtil.APICallTimeBegin();
        }

        public static void Call2(string api, JsonData args, Action<JsonData> callback)
        {
            // Adds no SIG, stores no callback and touches neither currentAPI nor isCalling.
            ServerAPI.Call2(NetChannels.link, api, args);
        }

        /// <summary>
        /// SIGs already answered. 20 is only the initial capacity, and nothing here removes
        /// entries, so an answered SIG is dropped on every later reply.
        /// </summary>
        static Queue sigQ = new Queue(20);
        public static bool isHandled(string sigstr)
        {
            // ReCallAPI uses this to skip re-sending a call whose reply was already processed.
            return sigQ.Contains(sigstr);
        }

        //处理API数据
        private static void APIDispatcher(JsonData asobj)
        {
            var sigstr = String.Empty;
            try{
                // A reply without a result is ignored entirely: no callback runs and none is
                // removed.
                if (!((IDictionary)asobj).Contains("1")) return;
                JsonData apiresult = asobj["1"];
                Server.Tools.TimerUtil.APICallTimeEnd(apiresult);
                // Replies carry the SIG under upper-case "SIG", while requests send it as "sig".
                sigstr = (string)asobj["SIG"];
                // Only time-based SIGs are replies to Call. Any other SIG is a server push, routed
                // to the handlers registered under that name.
                if (SigMaker.IsSigTime(sigstr))  //判断是否为时间SIG
                {

                    isCalling = false;
                    curTryingTimes = 0;

                    NetDispatcher.SendEnd();
                    // A SIG is handled once. A second reply with the same SIG, for example to a
                    // call re-sent after reconnect, is dropped, and isHandled reads the same
                    // queue.
                    if (sigQ.Contains(sigstr)) return;
                    // The SIG is recorded before any callback runs, so a callback that throws
                    // still counts its reply as handled.
                    sigQ.Enqueue(sigstr);
                    Result r = new Result(true, null);
                    if (apiFlow != null)
                    {
                        // apiFlow can veto a reply. On failure the error callback gets r.error and
                        // the result callback is skipped. Both are removed either way, so neither
                        // can fire again for this SIG.
                        r = apiFlow.before(apiresult);
                    }
                    if (errorCallBacks.ContainsKey(sigstr))
                    {
                        if (!r.success && errorCallBacks[sigstr] != null)
                        {
                            // The error callback receives the raw result and the reason string
                            // from apiFlow.
                            errorCallBacks[sigstr].Invoke(apiresult, r.error);
                        }
                        errorCallBacks.Remove(sigstr);
                    }
                    if (callbacks.ContainsKey(sigstr))
                    {
                        if (r.success)
                        {
                            callbacks[sigstr].Invoke(apiresult);
                        }
                        callbacks.Remove(sigstr);
                    }
                    // The pending call is cleared only by its own reply. Replies to other calls
                    // leave it set for re-sending.
                    if (currentAPI.sig == sigstr)
                    {
                        currentAPI.clear();
                    }
                }
                else
                {
                    // For a push, the SIG is the handler name registered with AddHandle.
                    Invoke(sigstr, apiresult);
                }
            } catch (Exception e){
                // Only the reply to the latest Call is reported, and "SR" never is. The JSON body
                // is included only when it is under 512 characters.
                if (sigstr == currentSig)
                {
                    string res = asobj.ToJson();
                    if (!sigstr.Equals("SR") && res.Length < 512)
                    {
                        ReportErr("["+sigstr+"]" + res + e.StackTrace);
                    }
                    else if (!sigstr.Equals("SR"))
                    {
                        ReportErr("[" + sigstr + "]" + e.StackTrace);
                    }
                }
            }
        }

        //errCode
        public static void ReportErr(string msg)
        {
            // Base64 keeps the message free of '|', which separates the log fields below.
            msg = Base64Coder.ToBase64Str("[currentSig:" + currentSig + "]" + msg);
            // Fields are joined with '|' in a fixed order: tag, openid, zone, uid, latest API
            // name, encoded message and version code.
            SDK.Instance.LogErr(UserVO.openid, "Defend2|" + UserVO.openid + "|" + UserVO.zoneid + "|" + UserVO.uid.ToString() + "|" + currentCallingAPI + "|" + msg + "|" + com.pelsalio.starutil.StarUtil.GetVersionCode());
        }
    }
}

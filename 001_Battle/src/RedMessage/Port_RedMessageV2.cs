/*
 * Keeps the red-dot notification state: a tree of Node_Red nodes rooted at topRoot, a set of
 * server-enabled keys, refresh times for each shop, and a refreshed flag for each shop. Init must
 * run once user data is available. It reads the key string given to SetServerRedStatus, restores
 * saved shop flags, builds the tree, subscribes to the points-shop event and starts the timer
 * manager. Data changes are queued with AddCacheUpdate; UpdateDataByCache maps each change key to
 * tree paths and refreshes them. When a timer check fires, OnTimerMangerTimerOnce sets that shop's
 * flag and refreshes "root/shop". Destroy undoes Init so that Init can run again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using System.Globalization;
using Spine.Unity;
using RedMessage.Timer;

namespace RedMessage
{
    public class Port_RedMessageV2 : IPort
    {
        /// <summary>
        /// Root of the red-dot tree; its root field points to itself, and paths such as "root/shop"
        /// are resolved from it by FindNode. It is null before Init and after Destroy, which IsInit
        /// checks.
        /// </summary>
        public Node_Red topRoot;

        /// <summary>
        /// Guards Init so the tree, events and timers are built at most once until Destroy clears
        /// it.
        /// </summary>
        private bool _isInit = false;

        /// <summary>
        /// When false, UpdateAll returns without refreshing; UpdateAllNode for a single path does
        /// not check it.
        /// </summary>
        public bool isOpen = true;
        public bool isAllOpen = true;
        /// <summary>
        /// Server-enabled keys, each mapped to "1"; filled from _serverRed during Init and by
        /// SetServerIDStatus, and read by GetServerIDStatus.
        /// </summary>
        private Dictionary<string, string> _dicServerRed = new Dictionary<string, string>();

        /// <summary>
        /// Raw server key string; it must be set through SetServerRedStatus before Init, because
        /// InitServerData reads it only there.
        /// </summary>
        private string _serverRed = "";
        private string _planRed = "";
        //商店刷新时间
        private Dictionary<TypeShopRefresh, List<int>> _dicRefreshTime = new Dictionary<TypeShopRefresh, List<int>>();


        /// <summary>
        /// Refreshed flag for each shop, 0 or 1: restored from local storage in InitBaseData and
        /// set to 1 when that shop's timer check fires.
        /// </summary>
        public Dictionary<TypeShopRefresh, int> dicShopTypeStatus = new Dictionary<TypeShopRefresh, int>();

        /// <summary>
        /// Runs the RedTimerCheck instances registered in InitTimer, which also attaches this
        /// class's handlers to its events.
        /// </summary>
        RedMessage.Timer.TimerCheckManager timerCheck = new RedMessage.Timer.TimerCheckManager();

        /// <summary>
        /// Pending change keys with optional data; keying by name makes repeats collapse into one
        /// entry until UpdateDataByCache drains them.
        /// </summary>
        private Dictionary<string, string> CacheUpdateValue = new Dictionary<string, string>();

        public Port_RedMessageV2()
        {
        }
        /// <summary>
        /// Virtual so subclasses can extend it. Order matters: server keys first, then saved shop
        /// flags (which need DataPort.user to return a user), then the tree, then events, and
        /// timers last.
        /// </summary>
        public virtual void Init()
        {
            if (_isInit == false)
            {
                Debug.Log("红点系统已经初始化了");
                InitServerData();
                InitBaseData();
                InitNode();
                InitEvents();
                InitTimer();
                _isInit = true;
            }
        }


        /// <summary>
        /// Builds the fixed part of the tree: the root with an actionGet child, and a shop child
        /// holding one refresh node per shop type. Node names become path segments, so "root/shop"
        /// and "root/actionGet", used elsewhere, resolve to these nodes; renaming a node breaks
        /// those lookups.
        /// </summary>
        private void InitNode()
        {
            topRoot = new Node_Red();
            topRoot.name = "root";
            topRoot.root = topRoot;

            RedMessage.Node_ActionGet actionGet = new RedMessage.Node_ActionGet();
            actionGet.name = "actionGet";
            topRoot.AddNode(actionGet);


            RedMessage.Node_Red shopNode = new RedMessage.Node_Red();
            shopNode.name = "shop";
            topRoot.AddNode(shopNode);
            {
                RedMessage.Node_Red shopDetail1 = new RedMessage.Node_ShopCommonNewRefresh();
                shopDetail1.name = "commonNew";
                shopNode.AddNode(shopDetail1);
            }
            {
                RedMessage.Node_Red shopDetail = new RedMessage.Node_ShopGuildRefresh();
                shopDetail.name = "guild";
                shopNode.AddNode(shopDetail);
            }
            {
                RedMessage.Node_Red shopDetail = new RedMessage.Node_ShopFighterRefresh();
                shopDetail.name = "fighter";
                shopNode.AddNode(shopDetail);
            }
            {
                RedMessage.Node_Red shopDetail = new RedMessage.Node_ShopChallengerRefresh();
                shopDetail.name = "challenger";
                shopNode.AddNode(shopDetail);
            }
            {
                RedMessage.Node_Red shopDetail = new RedMessage.Node_ShopExplorerRefresh();
                shopDetail.name = "explorer";
                shopNode.AddNode(shopDetail);
            }
        }

        /// <summary>
        /// Restores each shop's refreshed flag from local storage under "shopRefresh_" plus the
        /// enum value and the user's uid. The loop over 1..13 acts only on the seven listed shop
        /// types. A missing value, or anything other than "0" or "1", is rewritten as "0"; for
        /// example, a saved "1" gives status 1 and a saved "2" is reset to 0.
        /// </summary>
        private void InitBaseData()
        {
            SetShopRefreshTimer();
            // Requires DataPort.user.GetUser() to return a user at this point.
            var uid = DataPort.user.GetUser().uid;
            string saveValue = "";
            for (int i = 1; i <= 13; i++)
            {

                if (i == (int)TypeShopRefresh.ShopChallenger || i == (int)TypeShopRefresh.ShopCommonNew || i == (int)TypeShopRefresh.ShopExplorer || i == (int)TypeShopRefresh.ShopKingOfBattle || i == (int)TypeShopRefresh.ShopGuild || i == (int)TypeShopRefresh.ShopFighter || i == (int)TypeShopRefresh.ShopCallHero)
                {
                    saveValue = RedMessageDataManager.GetFromLocal("shopRefresh_" + i, uid);
                    if (saveValue == "")
                    {
                        RedMessageDataManager.Save2Local("shopRefresh_" + i, "0", uid);
                        SetShopRefreshData((TypeShopRefresh)i, 0);
                    }
                    else
                    {
                        if (saveValue == "0" || saveValue == "1")
                        {
                            SetShopRefreshData((TypeShopRefresh)i, int.Parse(saveValue));
                        }
                        else
                        {
                            RedMessageDataManager.Save2Local("shopRefresh_" + i, "0", uid);
                            SetShopRefreshData((TypeShopRefresh)i, 0);
                        }

                    }
                }
            }
        }

        void SetShopRefreshTimer()
        { 
        
        }

        






        /// <summary>
        /// Adds each entry that the ToArray extension produces from _serverRed (with ',' as
        /// separator) as an enabled key with value "1". Keys already present are left alone, so
        /// repeated entries or repeated calls never add a key twice.
        /// </summary>
        private void InitServerData()
        {
            string[] dataArr = _serverRed.ToArray(',',true);
            for (int i = 0; i < dataArr.Length; i++)
            {
                if (_dicServerRed.ContainsKey(dataArr[i]) == false)
                {
                    _dicServerRed.Add(dataArr[i], "1");
                }
            }
        }

        /// <summary>
        /// Tears down roughly in the reverse order of Init: stops the timer manager, detaches the
        /// points-shop handler, clears the flags, the server keys, every event listener list and
        /// the tree, then clears _isInit so Init can rebuild everything. Refresh times and queued
        /// cache entries are not cleared here.
        /// </summary>
        public void Destroy()
        {
            ReMoveTimer();
            RemoveEvents(); 
            dicShopTypeStatus.Clear();
            _dicServerRed.Clear();
            RedNodeEventManager.RemoveEventAll("all");
            if(topRoot != null)
            topRoot.Clear();
            topRoot = null;
            _isInit = false ;
            Debug.Log("红点系统已经清除了");
        }

        void InitEvents()
        {
            // Subscribes only if DataPort.box exists at Init; otherwise ShopCallHero times are not
            // fed by this event.
            if (DataPort.box != null)
            {
                DataPort.box.onValueChangedPointShopTW += OnPointShopTWChanged;
            }
        }
        /// <summary>
        /// 添加到缓存队列处理
        /// </summary>
        /// <param name="name"></param>
        /// <param name="data"></param>
        public void AddCacheUpdate(string name,string data="")
        {
            // Only the first data given for a name is kept; later calls with the same name are
            // ignored until the cache is drained.
            if (!CacheUpdateValue.ContainsKey(name))
            {
                CacheUpdateValue.Add(name, data);
            }
        }
        /// <summary>
        /// 清空队列数据
        /// </summary>
        public void RemoveCache()
        {
            CacheUpdateValue.Clear();
        }
        public void SetNewNodes(string name, object data)
        { 
        
        }
        void RemoveEvents()
        {
             // Must mirror InitEvents so the box event stops calling this instance after Destroy.
             if (DataPort.box != null)
            {
                DataPort.box.onValueChangedPointShopTW -= OnPointShopTWChanged;
            }
        }
        /// <summary>
        /// 通过缓存计算数据
        /// 使用缓存作为数据添加
        /// </summary>
        public void UpdateDataByCache()
        {
            if (CacheUpdateValue.Count > 0)
            {
                // Before Init the queued keys are still discarded below, so changes queued then
                // are dropped, not replayed.
                if (IsInit)
                {
                    UpdateByValueChanged(CacheUpdateValue);
                }
                RemoveCache();
            }
           
        }


        /// <summary>
        /// Turns change keys into the set of tree paths to refresh. Each key adds its paths only
        /// once, so overlapping keys collapse: {"item","equip"} yields root/ride, root/equip and
        /// root/role with no repeats. "all" discards everything collected so far, adds only "root"
        /// and stops the scan. Unknown keys add nothing.
        /// </summary>
        void UpdateByValueChanged(Dictionary<string, string> data)
        {
            if (IsInit)
            {
                List<string> listUpdate = new List<string>();
                foreach(var k in data.Keys)
                {
                    if (k == "all")
                    {
                        listUpdate.Clear();
                        listUpdate.Add("root");
                        break;
                    }
                    else if (k == "MonthCard")
                    {
                        if (!listUpdate.Contains("root/monthCard"))
                        {
                            listUpdate.Add("root/monthCard");
                        }
                    }
                    else if (k == "item")
                    {
                        if (!listUpdate.Contains("root/ride"))
                        {
                            listUpdate.Add("root/ride");
                        }
                        if (!listUpdate.Contains("root/equip"))
                        {
                            listUpdate.Add("root/equip");
                        }
                        if (!listUpdate.Contains("root/role"))
                        {
                            listUpdate.Add("root/role");
                        }
                    }
                    else if (k == "mission")
                    {
                        if (!listUpdate.Contains("root/mission"))
                        {
                            listUpdate.Add("root/mission");
                        }
                    }
                    else if (k == "ride")
                    {
                        if (!listUpdate.Contains("root/ride"))
                        {
                            listUpdate.Add("root/ride");
                        }
                    }
                    else if (k == "petStar")
                    {
                        if (!listUpdate.Contains("root/petStar"))
                        {
                            listUpdate.Add("root/petStar");
                        }
                    }
                    else if (k == "book")
                    {
                        if (!listUpdate.Contains("root/book"))
                        {
                            listUpdate.Add("root/book");
                        }
                    }
                    else if (k == "social")
                    {
                        if (!listUpdate.Contains("root/social"))
                        {
                            listUpdate.Add("root/social");
                        }
                    }
                    else if (k == "copy")
                    {
                        if (!listUpdate.Contains("root/copy"))
                        {
                            listUpdate.Add("root/copy");
                        }
                    }
                    else if (k == "mail")
                    {
                        if (!listUpdate.Contains("root/mail"))
                        {
                            listUpdate.Add("root/mail");
                        }
                    }
                    else if (k == "guild")
                    {
                        if (!listUpdate.Contains("root/guild"))
                        {
                            listUpdate.Add("root/guild");
                        }
                    }
                    else if (k == "outcast")
                    {
                        if (!listUpdate.Contains("root/strengthen"))
                        {
                            listUpdate.Add("root/strengthen");
                        }
                    }
                    else if (k == "ladderCompetition")
                    {
                        if (!listUpdate.Contains("root/strengthen"))
                        {
                            listUpdate.Add("root/strengthen");
                        }
                    }
                    else if (k == "newRank")
                    {
                        if (!listUpdate.Contains("root/activity"))
                        {
                            listUpdate.Add("root/activity");
                        }
                    }
                     else if (k == "bank")
                    {
                        if (!listUpdate.Contains("root/activity"))
                        {
                            listUpdate.Add("root/activity");
                        }
                    }
                    else if (k == "equip")
                    {
                        if (!listUpdate.Contains("root/equip"))
                        {
                            listUpdate.Add("root/equip");
                        }
                        if (!listUpdate.Contains("root/role"))
                        {
                            listUpdate.Add("root/role");
                        }
                    }
                    else if (k == "dress")
                    {
                        if (!listUpdate.Contains("root/role"))
                        {
                            listUpdate.Add("root/role");
                        }
                    } else if (k == "role")
                    {
                        if (!listUpdate.Contains("root/role"))
                        {
                            listUpdate.Add("root/role");
                        }
                    }
                    else if (k == "plan")
                    {
                        if (!listUpdate.Contains("root/plan"))
                        {
                            listUpdate.Add("root/plan");
                        }
                    }
                    else if (k == "actionGet")
                    {
                        if (!listUpdate.Contains("root/actionGet"))
                        {
                            listUpdate.Add("root/actionGet");
                        }
                    }

                    else if (k == "hero")
                    {
                        if (!listUpdate.Contains("root/hero"))
                        {
                            listUpdate.Add("root/hero");
                        }
                    }
                    else if (k == "rankingCompetition")
                    {
                        if (!listUpdate.Contains("root/strengthen"))
                        {
                            listUpdate.Add("root/strengthen");
                        }
                    }
                }
                // Each path is looked up and refreshed on its own; a path that does not resolve to
                // a Node_Red is skipped inside UpdateAllNode.
                foreach(var update in listUpdate)
                {
                    UpdateAllNode(update);
                }
            }
         
        }

        /// <summary>
        /// 移除一个红点节点并返回
        /// </summary>
        /// <param name="name"></param>
        public Node RemoveRedNode(string name, bool needClearAll = true)
        {
            // Passes "" as RemoveNode's second argument and needClearAll as given; returns null
            // when no tree exists.
            if (topRoot != null)
            {
                return topRoot.RemoveNode(name, "", needClearAll);
            }
            return null;
        }
        /// <summary>
        /// 清除一个节点上的数据
        /// </summary>
        /// <param name="name"></param>
        public void ClearRedNode(string name)
        {
            if (topRoot != null)
            {
                // The cast yields null for a node that is not a Node_Red, and such a node is left
                // untouched.
                var node = topRoot.FindNode(name) as Node_Red;
                if (node != null)
                {
                    node.Clear();
                }
            }
        }

        /// <summary>
        /// True only between a completed Init and Destroy while a tree exists; most public queries
        /// check this rather than _isInit alone.
        /// </summary>
        public  bool IsInit
        {
            get
            {
                return _isInit && topRoot != null;
            }
        }
        /// <summary>
        /// 获取红点状态  根据協議取數據
        /// </summary>
        /// <param name="type"></param>
        public bool GetRedStatus(RedType type)
        {
            // Reads the server-sent flag list directly, indexed by the RedType value: type 3 reads
            // ListReds[3]. No user, an index past the end, or a value of 0 or below all give
            // false.
            var user = DataPort.user.GetUser();
            if (user != null)
            {
                int id = (int)type;
                if ( id < user.ListReds.Count)
                {
                    if (user.ListReds[id] <= 0)
                    {
                        return false;
                    }
                    else { return true; }
                }
            }
            return false;
        }
        /// <summary>
        /// 根据路径从父节点中获取节点
        /// </summary>
        /// <param name="path"></param>
        public Node_Red GetNodeRedFromRoot(string path)
        {
            // Returns null before Init instead of calling GetTopRoot, which would log an error.
            if (IsInit)
            {
                return GetTopRoot().FindNode(path) as Node_Red;
            }
            return null;
        }
        /// <summary>
        /// 获取最顶層的Root節點
        /// </summary>
        /// <returns></returns>
        public Node_Red GetTopRoot()
        {
            // Only logs when called before Init; it still returns topRoot, which is null then, so
            // callers should check IsInit first.
            if (!_isInit)
            {
                Debug.LogError("未初始化TopRoot东西，请告知程序猿");
            }
            return topRoot;
        }
        /// <summary>
        /// 设置服务器红点状态，所有红点获取时的默认值
        /// </summary>
        /// <param name="value"></param>
        public void SetServerRedStatus(string value)
        {
            // Only stored here; the value takes effect at the next Init through InitServerData.
            _serverRed = value;
        }

        /// <summary>
        /// 用node名字获取红点状态
        /// </summary>
        /// <param name="nodeName"></param>
        public bool GetRed(string nodeName)
        {
            // Before Init every node reads as not red, and the requested name is logged.
            if (!IsInit)
            {
                Debug.Log("nodeName:" + nodeName);
                return false;
            }
            var node = GetTopRoot().FindNode(nodeName) as Node_Red;
            // A missing path, or a node that is not a Node_Red, also reads as not red.
            return node != null && node.GetCurRed();
        }

        /// <summary>
        /// 手动更新全局红点
        /// </summary>
        public void UpdateAll()
        {
            if (IsInit)
            {
                // With isOpen false the global refresh is skipped, but single-path refreshes
                // through UpdateAllNode still run.
                if (!isOpen)
                {
                    return;
                }
                Node_Red node = GetTopRoot();
                // Same call pair as the single-path overload, applied to the whole tree:
                // UpdateAllNode before UpdateAllRed.
                node.UpdateAllNode();
                node.UpdateAllRed();
            }

        }
        /// <summary>
        /// 更新指定节点
        /// </summary>
        /// <param name="s"></param>
        public void UpdateAllNode(string s) {
            // The path is resolved from the root, e.g. "root/shop". Nothing happens before Init,
            // or when the path does not resolve to a Node_Red.
            if (IsInit)
            {
                var node = GetTopRoot().FindNode(s) as Node_Red;
                if (node != null)
                {
                    node.UpdateAllNode();
                    node.UpdateAllRed();
                }
            }          
        }

        public void SetOpen(bool value)
        {
            isOpen = value;
        }
        /// <summary>
        /// 用于和外部通讯的接口方法
        /// </summary>
        /// <param name="key"></param>
        /// <param name="action"></param>
        /// <param name="param"></param>
        public virtual void CMD(string key, string action, object[] param)
        {
       
        }

        /// <summary>
        /// 积分商店到混沌时空商店刷新
        /// </summary>
        /// <param name="ubps"></param>
        void OnPointShopTWChanged(User_box_points_shop ubps)
        {
            // The box's otime and rtime become the ShopCallHero refresh list, sorted ascending,
            // replacing the stored list. TimerCheck_ShopCallHero compares these against
            // curServerTime directly, so they are absolute server times, unlike the day offsets
            // the other shops use.
            if (ubps != null)
            {
                List<int> refeshTimes = new List<int>() {
                    ubps.otime,ubps.rtime
                    };
                refeshTimes.Sort();
                LoadShopRefresh(TypeShopRefresh.ShopCallHero, refeshTimes);
            }
        }

        /// <summary>
        ///  从服务器把时间拿过来
        /// </summary>
        public void LoadShopRefresh(LitJson.JsonData jd) 
        {
            // Expects an array of objects, each with a "type" string and a "data" array. Each
            // recognised type replaces one shop's list with the sorted integers from its data.
            // Unrecognised types are skipped, and a non-array jd loads nothing.
            Debug.Log("ShopRefresh:" + jd.ToJson());
            if (jd.IsArray)
            {
                for (int i = 0; i < jd.Count; i++)
                {
                    string type = jd[i]["type"].ToString();
                    if (type.Equals("OrdRefresTime"))
                    {
                        LoadShopRefresh(TypeShopRefresh.ShopCommonNew, JsonArray2StrArr(jd[i]["data"]));
                    }
                    if (type.Equals("LadderRefreshTime"))
                    {
                        LoadShopRefresh(TypeShopRefresh.ShopFighter, JsonArray2StrArr(jd[i]["data"]));
                    }
                    if (type.Equals("GuildRefreshTime"))
                    {
                        LoadShopRefresh(TypeShopRefresh.ShopGuild, JsonArray2StrArr(jd[i]["data"]));
                    }
                    if (type.Equals("ExplorerRefreshTime"))
                    {
                        LoadShopRefresh(TypeShopRefresh.ShopExplorer, JsonArray2StrArr(jd[i]["data"]));
                    }
                    if (type.Equals("ChallengerRefreshTime"))
                    {
                        LoadShopRefresh(TypeShopRefresh.ShopChallenger, JsonArray2StrArr(jd[i]["data"]));
                    }
                    if (type.Equals("FSRefreshTime"))
                    {
                        LoadShopRefresh(TypeShopRefresh.ShopKingOfBattle, JsonArray2StrArr(jd[i]["data"]));
                    }
                    
                }
            } 
        }
        /// <summary>
        /// 将商店刷新数据变成列表
        /// </summary>
        /// <param name="jd"></param>

        List<int> JsonArray2StrArr(LitJson.JsonData jd)
        {
            // Non-array input gives an empty list; values are sorted ascending, so [7200, 3600]
            // becomes [3600, 7200].
            List<int> times = new List<int>();
            if (jd.IsArray)
            {
                for (int i = 0; i < jd.Count; i++)
                {
                    times.Add((int)jd[i]);
                }
            }
            times.Sort();
            return times;
        }
        /// <summary>
        /// 添加商店刷新时刻 
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        public void LoadShopRefresh(TypeShopRefresh type,LitJson.JsonData data)
        {
            // Unlike the List overload, this refills the existing stored list in place, so a list
            // obtained earlier from GetShopRefresh sees the new values.
            if (_dicRefreshTime.ContainsKey(type) == false)
            {
                _dicRefreshTime.Add(type, new List<int>());
            }

            List<int> times = _dicRefreshTime[type];
            times.Clear();
            if (data.IsArray)
            {
                for (int i = 0; i < data.Count; i++)
                {

                    // Each entry must be an hour:minute string that fits the format; "05:30", for
                    // example, parses as 1970-01-01 05:30:00 before Func.DateTimeToStamp converts
                    // it. ParseExact throws on any other form. Because the list was cleared first,
                    // a throw leaves it holding only the entries parsed before the failure.
                    int time = Func.DateTimeToStamp(DateTime.ParseExact("1970-01-01 " + data[i].ToString() + ":00", "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    times.Add(time);
                }
            }
        }
        /// <summary>
        /// 载入数据根据类型数据值
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        public void LoadShopRefresh(TypeShopRefresh type, int[] data)
        {
            if (_dicRefreshTime.ContainsKey(type) == false)
            {
                _dicRefreshTime.Add(type, new List<int>());
            }

            List<int> times = _dicRefreshTime[type];
            times.Clear();
            // Copies the array's values into the stored list, so later changes to the array do not
            // reach it.
            for (int i = 0; i < data.Length; i++)
            {
                times.Add(data[i]);
            }
        }
        /// <summary>
        /// 加载当类型的该天的易神明的int数据列表从服务器发送过来
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        public void LoadShopRefresh(TypeShopRefresh type, List<int> data)
        {
            if (_dicRefreshTime.ContainsKey(type) == false)
            {
                _dicRefreshTime.Add(type, new List<int>());
            }
            // Stores the caller's list itself instead of copying it, so the caller and
            // GetShopRefresh share that list from now on. The empty list added just above is
            // replaced at once.
            _dicRefreshTime[type] = data;
        }

        void ReMoveTimer()
        {
            // Stops the manager before destroying it.
            timerCheck.Stop();
            timerCheck.Destroy();
        }

        /// <summary>
        /// Registers one check per timed shop under a fixed name. Each name must match a case in
        /// OnTimerMangerTimerOnce, or the check can fire without setting any shop flag.
        /// </summary>
        void InitTimer()
        {
            RedTimerCheck timerCheck_ShopCommonNew = new TimerCheck_ShopCommonNew();
            timerCheck_ShopCommonNew.name = "shopCommonNewRefresh";
            timerCheck.AddTimerData(timerCheck_ShopCommonNew.name, timerCheck_ShopCommonNew);

            RedTimerCheck timerCheck_ShopGuild = new TimerCheck_ShopGuild();
            timerCheck_ShopGuild.name = "shopGuildRefresh";
            timerCheck.AddTimerData(timerCheck_ShopGuild.name, timerCheck_ShopGuild);

            RedTimerCheck timerCheck_ShopFighter = new TimerCheck_ShopFighter();
            timerCheck_ShopFighter.name = "shopFighterRefresh";
            timerCheck.AddTimerData(timerCheck_ShopFighter.name, timerCheck_ShopFighter);

            RedTimerCheck timerCheck_ShopChallenger = new TimerCheck_ShopChallenger();
            timerCheck_ShopChallenger.name = "shopChallengerRefresh";
            timerCheck.AddTimerData(timerCheck_ShopChallenger.name, timerCheck_ShopChallenger);

            RedTimerCheck timerCheck_ShopExplorer = new TimerCheck_ShopExplorer();
            timerCheck_ShopExplorer.name = "shopExplorerRefresh";
            timerCheck.AddTimerData(timerCheck_ShopExplorer.name, timerCheck_ShopExplorer);

            RedTimerCheck timerCheck_ShopKing = new TimerCheck_ShopKing();
            timerCheck_ShopKing.name = "shopKingRefresh";
            timerCheck.AddTimerData(timerCheck_ShopKing.name, timerCheck_ShopKing);

            RedTimerCheck timerCheck_ShopCallHero = new TimerCheck_ShopCallHero();
            timerCheck_ShopCallHero.name = "shopCallHeroRefresh";
            timerCheck.AddTimerData(timerCheck_ShopCallHero.name, timerCheck_ShopCallHero);



            timerCheck.OnTimerOnce += OnTimerMangerTimerOnce;
            timerCheck.OnTimerEnter += OnTimerMangerTimerEnter;
            timerCheck.Start();
            
        }



        void OnTimerMangerTimerEnter(Dictionary<string, RedTimerCheck> rtc)
        {

        }
        /// <summary>
        /// Receives the checks that fired, keyed by their registered names. For each known name it
        /// sets that shop's flag to 1 both in local storage under "shopRefresh_" plus the enum
        /// value and in memory through DataPort.redV2, then refreshes the "root/shop" subtree.
        /// </summary>
        void OnTimerMangerTimerOnce(Dictionary<string, RedTimerCheck> rtc)
        {
            //商店红点状态是否需要更新
           bool isShopRefresh = false;
            foreach(var k in rtc.Keys)
            {
                //是否需要设置刷新状态
                bool isNeedSetData = false;
                // Default only; it is used only when a case below sets isNeedSetData.
                TypeShopRefresh type = TypeShopRefresh.ShopCommonNew;
                switch (k)
                {
                    case "shopCommonNewRefresh":
                        isShopRefresh = true;
                        type = TypeShopRefresh.ShopCommonNew;
                        isNeedSetData = true;
                        break;
                    case "shopGuildRefresh":
                        isShopRefresh = true;
                         type = TypeShopRefresh.ShopGuild;
                         isNeedSetData = true;
                         break;
                     case "shopFighterRefresh":
                        isShopRefresh = true;
                         type = TypeShopRefresh.ShopFighter;
                         isNeedSetData = true;
                         break;
                     case "shopExplorerRefresh":
                        isShopRefresh = true;
                         type = TypeShopRefresh.ShopExplorer;
                         isNeedSetData = true;
                         break;
                     case "shopChallengerRefresh":
                         type = TypeShopRefresh.ShopChallenger;
                         isNeedSetData = true;
                        isShopRefresh = true;
                         break;
                    case "shopKingRefresh":
                        isShopRefresh = true;
                        type = TypeShopRefresh.ShopKingOfBattle;
                        isNeedSetData = true;
                        break;
                    // This key matches "shopCallHeroRefresh", the name InitTimer registers the
                    // call-hero check under.
                    case "shopCallHeroRefresh":
                        isShopRefresh = true;
                        type = TypeShopRefresh.ShopCallHero;
                        isNeedSetData = true;
                        break;
                }
                if (isNeedSetData)
                {
                    RedMessageDataManager.Save2Local("shopRefresh_"+(int)type, "1",-1);
                    DataPort.redV2.SetShopRefreshData(type, 1); 
                }
                if (isShopRefresh)
                {
                    UpdateAllNode("root/shop");
                }
            }
        }



        /// <summary>
        /// 通过key獲取服務器是否打開
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public string GetServerIDStatus(string s)
        {
            // Returns "1" for enabled keys and "" otherwise, because "1" is the only value ever
            // stored.
            if (_dicServerRed.ContainsKey(s))
            {
                return _dicServerRed[s];

            }
            return "";
        }

        /// <summary>
        /// 獲取商店刷新列表列表
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<int> GetShopRefresh(TypeShopRefresh type)
        {
            // Returns the stored list itself, not a copy. A shop with no loaded times gets a
            // shared static empty list, so callers must not add to it, or every such shop would
            // see the additions.
            if (_dicRefreshTime.ContainsKey(type))
            {
                return _dicRefreshTime[type];
            }
            return ENPTY_REFRESH_TIME;
        }
        /// <summary>
        /// 查詢節點類型是否開啟
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetServerIDStatus(RedNodeType type)
        {
            // The key is the enum's numeric value as text: a type with value 12 looks up "12".
            return GetServerIDStatus(((int)type).ToString());
        }
        /// <summary>
        /// 設置一個節點
        /// </summary>
        /// <param name="type"></param>
        public void SetServerIDStatus(RedNodeType type)
        {
            string key = ((int)type).ToString();
            // Adds the key as enabled; a key already present is left as it is.
            if (_dicServerRed.ContainsKey(key) == false)
            {
                _dicServerRed.Add(key, "1");
            }
        }
        /// <summary>
        ///  移除一個節點
        /// </summary>
        /// <param name="type"></param>
        public void RemoveServerData(RedNodeType type)
        {
            RemoveServerData(((int)type).ToString());
        }
        /// <summary>
        ///  移除一個節點
        /// </summary>
        /// <param name="value"></param>
        public void RemoveServerData(string value)
        {
            // Null or empty keys are ignored, and removing an absent key does nothing.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            if (_dicServerRed.ContainsKey(value))
            {
                _dicServerRed.Remove(value);
            }
        }

        /// <summary>
        /// 设置商店红点状态
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        public void SetShopRefreshData(TypeShopRefresh type,int value)
        {
            // Creates the entry on first use, then overwrites it with the given value.
            if (dicShopTypeStatus.ContainsKey(type) == false)
            {
                dicShopTypeStatus.Add(type, 0);
            }

            dicShopTypeStatus[type] = value;
        }
        public int GetShopRefreshData(TypeShopRefresh type)
        {
            // Reading also creates a 0 entry for an unknown shop, so the first read of any type
            // returns 0.
            if (!dicShopTypeStatus.ContainsKey(type))
            {
                dicShopTypeStatus.Add(type, 0);
            }

            return dicShopTypeStatus[type];
        }
        static List<int> ENPTY_REFRESH_TIME = new List<int>();
    }
}

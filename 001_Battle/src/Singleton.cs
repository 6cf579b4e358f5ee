/*
 * Persistent game-wide component that the rest of the code reaches through Instance. It owns the
 * database handle, a running server clock, a global event bus and the app-focus pause. On first
 * use, Instance loads and instantiates the "God" prefab. Awake keeps only the first copy alive
 * across scene loads and creates the layer, effect and role-effect managers if they don't exist
 * yet. InitDB must run before DBH is used, and the event methods need init_globalEvent to have
 * assigned globalEvent first.
 */
using UnityEngine;
using System.Collections;
using M.Effect;
using UnityEngine.UI;
using DB;
using System;
using M;
using SimpleSQL;
using static Role;
using LitJson;
using Server;

public class Singleton : MonoBehaviour
{
    public Function2UI func = new Function2UI();
    private DBHandle _db = new DBHandle();

    private static Singleton _instance;

    private GameObject Tip;

    private GlobalEvent globalEvent;

    public Transform canvas;

    #region 数据库
    public bool changeWorkingName;
    public string workingName;
    public bool overwriteIfExists;
    public bool debugTrace;

    public SimpleSQLManager sqlManager;

    /// <summary>
    /// 是不是初始化过数据库了
    /// </summary>
    bool isInitDB;

    //计算服务器时间戳输出的东西
    public int dayZero;//加载游戏已经 的天数
    /// <summary>
    /// Server time as last assigned through curServerTime, -1 until then; the getter adds local
    /// seconds to it.
    /// </summary>
    int _curServerTime = -1;
    /// <summary>
    /// Whole seconds of local realtime captured when _curServerTime was set, so the getter can add
    /// the time elapsed since.
    /// </summary>
    int _realtimeSinceStartup;

    //计时器
    GlobalTimer _globalTimer;

    //因为手机系统事件把游戏暂停，非游戏暂停，会发送一个bug：因为手机系统切换，是timescale致为0，然后引发了各个计时全部失效
    bool isAppPause = false;
    /// <summary>
    /// Time scale saved by Puase so Resume can restore the value that was active before focus was
    /// lost.
    /// </summary>
    float _timeScale = 1;
    #endregion

    public static Singleton Instance
    {
        get
        {
            // Unity's overloaded null check, so a destroyed instance also counts as missing and a
            // fresh prefab copy is made; its Awake already assigns _instance during Instantiate.
            if (!_instance)
            {
                GameObject obj = Resources.Load<GameObject>("God");

                _instance = Instantiate(obj).GetComponent<Singleton>();
            }
            return _instance;
        }
    }
    
    public static bool isValue
    {
        get
        {
            return _instance != null;
        }
    }

    public DBHandle DBH
    {
        get
        {
            return _db;
        }
    }

    private void Awake()
    {
        // A second copy destroys itself and returns before touching the shared managers, so only
        // one survives.
        if (_instance != null && _instance != this)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(this.gameObject);

        if (!LayerM.LayerManager.valid)
        {
           new LayerM.LayerManager();
        }

        if (!EffectManager.IsValid())
        {
            EffectManager.CreateInstance(true);
        }
        if (!RoleEffPreb.IsValid())
        {
            RoleEffPreb.CreateInstance(true);
        }
    }

    public void delayConnect()
    {
        // Invoke finds the method by name, so renaming ReConnect silently breaks this delayed
        // reconnect.
        Invoke("ReConnect", 0.2f);
    }

    private void ReConnect()
    {
        Debug.Log("Singleton.ReConnect");
        SocketServer.ReConnectE();
    }

    /// <summary>
    /// 初始化数据库
    /// </summary>
    /// <param name="editor">editor模式下要传该值，用于兼容editor</param>
    public void InitDB(bool editor = false)
    {
        // Repeated calls return at once; the flag is set only after the manager has been handed to
        // _db.
        if (isInitDB)
        {
            return;
        }
        TextAsset t = null;
        string bundlePath;
        t = AssetBundles.AssetBundleManager.GetLoadedAssetBundle("db", out bundlePath).m_AssetBundle.LoadAsset<TextAsset>("_db");
        // Inspector settings are copied to the SQL manager before its GameObject is activated, so
        // they are in place when it starts up.
        sqlManager.changeWorkingName = changeWorkingName;
        sqlManager.workingName = workingName;
        sqlManager.overwriteIfExists = overwriteIfExists;
        sqlManager.debugTrace = debugTrace;
        sqlManager.databaseFile = t;
        sqlManager.gameObject.SetActive(true);
        _db.Init(this.sqlManager);
        isInitDB = true;

        UICache.ShowPrefab();
    }

    void SetTargetFrameRate()
    {
    }
 
    void init_net()
    {
        SocketServer.Init();
    }

    /// <summary>
    /// 当前服务器下发的时间
    /// </summary>
    /// <value>The current server time.</value>
    public int curServerTime
    {
        get
        {
            // Example: set to 1000 when realtimeSinceStartup is 50.7, which stores 50; at 80.2 the
            // getter returns 1000 + 80 - 50 = 1030.
            return _curServerTime + (int)Time.realtimeSinceStartup - _realtimeSinceStartup;
        }
        set
        {
            _realtimeSinceStartup = (int)Time.realtimeSinceStartup;
            _curServerTime = value;
        }
    }

    private void init_globalEvent()
    {
        globalEvent = new GlobalEvent();
    }

    /// <summary>
    /// 全局计时器
    /// </summary>
    /// <value>The global timer.</value>
    public GlobalTimer globalTimer
    {
        get
        {
            // Finds the object by the name Unity gives an instantiated "God" prefab and adds a
            // GlobalTimer to it on first access.
            if (GameObject.Find("God(Clone)").GetComponent<GlobalTimer>() == null)
            {
                GameObject.Find("God(Clone)").AddComponent<GlobalTimer>();
                _globalTimer=GameObject.Find("God(Clone)").GetComponent<GlobalTimer>();
            }

            return _globalTimer;
        
        }
    }

    public void AddEvent(GameEventType type, Action<JsonData> action)
    {
        globalEvent.AddEvent(type, action);
    }

    public void RemoveEvent(GameEventType type, Action<JsonData> action)
    {
        globalEvent.RemoveEvent(type, action);
    }

    public void SendEvent(GameEventType type, JsonData data)
    {
        globalEvent.SendEvent(type, data);
    }

    void OnApplicationQuit()
    {
        DBH.Clear();
    }

    /// <summary>
    /// 游戏暂停 调用系统控制
    /// </summary>
    /// <param name="focusStatus"></param>
    void OnApplicationFocus(bool focusStatus)
    {
        // Focus changes during a fight are ignored, so this handler does not pause battles.
        if (!GameInfo.isStartFight)
        {
            if (!focusStatus)
            {
                Puase();
            }
            else
            {
                Resume();
            }
        }
    }

    void Puase()
    {
        isAppPause = true;
        _timeScale = Time.timeScale;
        // Kept just above zero rather than 0, the value the isAppPause note ties to every timer
        // failing.
        Time.timeScale = 0.000001f;
    }

    void Resume()
    {
        isAppPause = false;
        Time.timeScale = _timeScale;
    }

    public IEnumerator LoadBattleScene(FightStartPve data)
    {
        LoadManager.SetLoadUISetActive(true, 0);
        // The load UI is switched on before this wait; WaitForSeconds follows Time.timeScale, so
        // the delay stretches greatly while the focus pause is active.
        yield return new UnityEngine.WaitForSeconds(0.1f);
        GameInfo.LoadBattleScene(true, data);
        yield break;
    }
}

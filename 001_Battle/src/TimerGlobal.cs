/*
 * Provides a persistent once-per-second tick and an estimate of server time. SEVER_TIME is the
 * last server timestamp set plus the whole seconds of Time.realtimeSinceStartup since then.
 * settime runs every second through InvokeRepeating and calls onTimerSecond. It sends a socket
 * keep-alive when the estimate is a multiple of 100 and increments LeaveTimeRun. COINLEAVE_TIME
 * keeps a per-user value in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

using LitJson;

public class TimerGlobal : MonoBehaviour
{
    public delegate void OnTimerEvent(UnityEngine.Object obj = null);
    public OnTimerEvent onTimerSecond;

    public static long COINLEAVE_TIME
    {
        get
        {
            if (DataPort.user != null && DataPort.user.data != null)
            {
                // Stored as text under a key suffixed with the uid; Int64.Parse throws if that
                // text is not a number.
                return System.Int64.Parse(PlayerPrefs.GetString("coinLeaveTime" + DataPort.user.data.uid, "0"));
            }

            return 0;
        }
        set
        {
            if (DataPort.user != null && DataPort.user.data != null)
            {
                PlayerPrefs.SetString("coinLeaveTime" + DataPort.user.data.uid, value.ToString());
            }
        }
    }
    public static long LeaveTimeRun = 0;

    private static long _curServerTime = -1;
    public static long SEVER_TIME {
        // Both parts are cut to whole seconds. Example: set to 1000 at 12.7 s and read at 15.2 s
        // gives 1000 + 15 - 12 = 1003.
        get { return _curServerTime + (int)Time.realtimeSinceStartup - _realtimeSinceStartup; }
        set {
            _realtimeSinceStartup = (int)Time.realtimeSinceStartup;
            _curServerTime = value;
        }
    }
    private static long _realtimeSinceStartup;

    public static TimerGlobal single;


    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        this.gameObject.SetActive(true);
        LeaveTimeRun = (int)Time.realtimeSinceStartup;
        single = this;   
    }

    // Use this for initialization
    void Start()
    {
        // The string must match the method name settime; the first call is immediate, then one per
        // second.
        InvokeRepeating("settime", 0, 1);
    }

    private static bool isFocus = false;

    void OnApplicationFocus()
    {
        isFocus = !isFocus;
    }

    private int actionUpdataTime = 900;      //随服务器的actionUpdataTime变化
    void settime()
    {
        if (onTimerSecond != null)
        {
            onTimerSecond(null);
        }

        // Keyed on the estimate, so the keep-alive rhythm follows server time, not a local
        // counter.
        if (SEVER_TIME % 100 == 0)//代替定时socket心跳
        {
            JsonData jd = new JsonData();
            SocketController.api("Main.socket_hold_link", jd);
        }

        LeaveTimeRun++;
        
    }

    void actionFunc()
    {
        if (DataPort.user != null && DataPort.user.data != null)
        {
            int action = DataPort.user.data.action;
            // toAddAction blocks a second request until cbSever clears it or stopDelay ends 8 s
            // later.
            if (action < 10 && !toAddAction)
            {
                long actionTime = DataPort.user.data.actionTime;
                // Integer division on longs. Example with actionUpdataTime 900: actionTime 1000
                // and SEVER_TIME 1001 give (1001 - 100) / 900 = 1 > 0, so the request is sent.
                if (SEVER_TIME - actionTime > 0 &&
                   ((SEVER_TIME - (actionTime - actionUpdataTime))/actionUpdataTime) > 0)
                {
                    print("访问后台加体力");
                    toAddAction = true;
                    StartCoroutine("stopDelay");
                    addAction();
                }
            }
        }
    }
    bool toAddAction = false;
    IEnumerator stopDelay()
    {
        yield return new WaitForSeconds(8f);
        toAddAction = false;
    }
    void addAction()
    {
        JsonData jd = new JsonData();
        SocketController.api("ItemBuy.actionAddAuto", jd, cbSever, false);
    }

    void cbSever(JsonData p = null)
    {
        // On a null reply, stopDelay is left to clear toAddAction.
        if (p == null)
        {
            return;
        }

        try
        {
            StopCoroutine("stopDelay");
        }
        catch (System.Exception)
        { }

        toAddAction = false;
    }


    void OnDestroy()
    {
    }
}

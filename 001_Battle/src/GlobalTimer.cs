/*
 * Runs named countdown and count-up timers from one MonoBehaviour. Each TimerClass registers
 * itself under a string key in both HandlerList and KeyList of the GlobalTimer reached through
 * Singleton.Instance.globalTimer. GlobalTimer.Update then walks the list and calls each timer's
 * update once per frame. A timer advances only after at least dValue real seconds since lastTime,
 * moves time by the elapsed seconds times sign, clamps it to [0, _max], and reports it to
 * perHandler. On reaching either bound it fires TimeEndEvent, unregisters itself and fires
 * TimeAfterEndEvent. The list and dictionary must change together, and curNum is refreshed after
 * every change.
 */
using UnityEngine;
using System.Collections.Generic;
public class TimerClass
{
    public System.Action<float> _perSecondHandler;
    public System.Action _finishCallBackFunction;

    private float lastTime;

    /// <summary>
    /// Minimum real-time gap in seconds between two advances; update compares it with
    /// Time.realtimeSinceStartup - lastTime.
    /// </summary>
    public float dValue = 1;//频率间隔

    public float _time;
    private float _dValue;

    public float time;

    public float sign = -1;           //-1减,1加
    public System.Action<float, string> perHandler;

    public bool timeEndClear = true;

    private string key;
    private float _max;

    public event System.EventHandler TimeEndEvent;
    public event System.EventHandler TimeAfterEndEvent;

    public string Key
    {
        get { return key; }
    }

    /// <summary>
    /// Setting Max also switches the timer to counting up, which is why AddTimer restores the
    /// previous sign when it only means to move the bound.
    /// </summary>
    public float Max
    {
        set { _max = value; sign = 1; }
    }

    /// <summary>
    /// Stores values in _time and _dValue, and also in time and dValue, which update reads.
    /// </summary>
    public TimerClass(float time, float dValue,
        System.Action<float> perSecondHandler = null, System.Action finishCallBackFunction = null)
    {
        this._max = time;
        this._time = time;
        this._dValue = dValue;
        this.time = time;
        this.dValue = dValue;
        this._perSecondHandler = perSecondHandler;
        this._finishCallBackFunction = finishCallBackFunction;
    }

    /// <summary>
    /// Leaves dValue at 1 and sign at -1, so by default it counts time down to 0, with _max equal
    /// to the starting time.
    /// </summary>
    public TimerClass(float time, System.Action<float, string> perHandler)
    {
        this.time = time;
        _max = time;
        this.perHandler = perHandler;
    }


    /// <summary>
    /// Registers only when _key is free; returns false when it registered and true when the key was
    /// already taken, the opposite sense to cancel.
    /// </summary>
    public bool start(string _key)
    {
        bool status = true;
        if (!Singleton.Instance.globalTimer.KeyList.ContainsKey(_key))
        {
            Start(_key);
            status = false;
        }
        return status;
    }

    public void Start(string _key)
    {
        this.key = _key;
        // lastTime is reset so the first advance waits a full dValue from registration.
        this.lastTime = Time.realtimeSinceStartup;
        Singleton.Instance.globalTimer.HandlerList.Add(this);

        // Dictionary.Add throws if _key is already present; start checks for that before calling
        // here.
        Singleton.Instance.globalTimer.KeyList.Add(_key, this);
        Singleton.Instance.globalTimer.curNum = Singleton.Instance.globalTimer.HandlerList.Count;
    }

    public void reset(string _key)
    {
        lastTime = Time.realtimeSinceStartup;

        // Whichever timer held _key is removed from both collections before this one is added, so
        // the key ends up mapped to this instance.
        if (Singleton.Instance.globalTimer.KeyList.ContainsKey(_key))
        {
            Singleton.Instance.globalTimer.HandlerList.Remove(Singleton.Instance.globalTimer.KeyList[_key]);
            Singleton.Instance.globalTimer.KeyList.Remove(_key);
        }

        this.key = _key;
        Singleton.Instance.globalTimer.HandlerList.Add(this);
        Singleton.Instance.globalTimer.KeyList.Add(key, this);
        Singleton.Instance.globalTimer.curNum = Singleton.Instance.globalTimer.HandlerList.Count;
    }

    public bool cancel(string _key)
    {
        bool status = false;
        if (Singleton.Instance.globalTimer.KeyList.ContainsKey(_key))
        {
            Cancel(_key);
            status = true;
        }
        return status;
    }

    public void Cancel(string _key)
    {
        // The instance is removed from the list but the key from the dictionary, so _key must be
        // the key this timer was registered with; clearing TimeEndEvent drops every end
        // subscriber.
        Singleton.Instance.globalTimer.HandlerList.Remove(this);
        Singleton.Instance.globalTimer.KeyList.Remove(_key);
        Singleton.Instance.globalTimer.curNum = Singleton.Instance.globalTimer.HandlerList.Count;
        TimeEndEvent = null;
    }

    public void update()    // 每一帧数一次
    {
        // Example: dValue 1, sign -1, time 5; after 1.02 s the check passes and time becomes 3.98,
        // and a later step that would go below 0 is clamped to exactly 0.
        if (Time.realtimeSinceStartup - lastTime >= dValue)
        {
            // The whole span since lastTime is applied, so a long frame hitch moves the timer by
            // the full gap in one step.
            time += (Time.realtimeSinceStartup - lastTime) * sign;
            if (time <= 0)
            {
                time = 0;
            }

            if (time >= _max)
            {
                time = _max;
            }

            if (perHandler != null)
            {
                perHandler(time, key);
            }

            // After clamping, exact equality with a bound marks the end; TimeEndEvent runs while
            // the timer is still registered, TimeAfterEndEvent after it has been removed.
            if (time == 0 || time == _max)
            {
                if (TimeEndEvent != null)
                {
                    TimeEndEvent(this, System.EventArgs.Empty);
                }
                cancel(key);

                if (TimeAfterEndEvent != null)
                {
                    TimeAfterEndEvent(this, System.EventArgs.Empty);
                }
            }
            else
            {
                // Only a step that does not finish moves lastTime forward, so elapsed time is not
                // counted twice.
                lastTime = Time.realtimeSinceStartup;
            }
        }
    }
}

/// <summary>
/// Owns the shared timer collections; TimerClass reads and changes them directly.
/// </summary>
public class GlobalTimer : MonoBehaviour
{
    [HideInInspector]
    public int curNum;      //手动计数，Dictionary不是按顺序调用的，而HandlerList里面存着数据也需要移除

    public List<TimerClass> HandlerList = new List<TimerClass>();
    public Dictionary<string, TimerClass> KeyList = new Dictionary<string, TimerClass>();


    /// <summary>
    /// An existing key keeps its timer: time and handler are overwritten and true is returned; for
    /// a counting-down timer the bound is also raised to the new time. Example: _max 10,
    /// AddTimer(key, 20) gives _max 20, time 20, sign still -1. A new key creates and starts a
    /// timer and returns false.
    /// </summary>
    public bool AddTimer(string key, float time, System.Action<float, string> perHandler)
    {
        bool status = false;
        if (KeyList.ContainsKey(key))
        {
            if (KeyList[key].sign < 0)
            {
                float prevSign = KeyList[key].sign;
                KeyList[key].Max = time;
                KeyList[key].sign = prevSign;
            }
            KeyList[key].time = time;
            KeyList[key].perHandler = perHandler;
            status = true;
        }
        else
        {
            TimerClass timer = new TimerClass(time, perHandler);
            timer.Start(key);
        }
        return status;
    }

    public TimerClass GetTimer(string key)
    {
        if (KeyList.ContainsKey(key))
        {
            return KeyList[key];
        }

        return null;
    }

    public void CancelTimer(string key)
    {
        if (KeyList.ContainsKey(key))
        {
            KeyList[key].Cancel(key);
        }
    }

    /// <summary>
    /// Loops to curNum but rechecks HandlerList.Count, because a timer's update can cancel itself
    /// and shrink the list during the loop.
    /// </summary>
    private void Update()
    {
        if (curNum == 0) return;
        for (var i = 0; i < curNum; i++)
        {
            if (i < HandlerList.Count)
            {
                HandlerList[i].update();
            }
        }
    }

    /// <summary>
    /// After this the collections are null, so no timer may be started or updated through this
    /// instance.
    /// </summary>
    private void OnDestroy()
    {
        HandlerList.Clear();
        KeyList.Clear();
        HandlerList = null;
        KeyList = null;
    }
}

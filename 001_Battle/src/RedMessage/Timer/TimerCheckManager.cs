/*
 * Holds a named set of RedTimerCheck instances. On a global timer it sorts them into those whose
 * IsTimeOnce is true and those whose IsTimerEnter is true, then hands each non-empty set to its
 * callback. Start runs one pass at once and schedules the timer for the seconds left until the
 * next point in totalRefresh. When that timer ends, the same routine runs again and reschedules.
 * Stop cancels the timer; Destroy also drops all checks and callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RedMessage.Timer;

namespace RedMessage.Timer
{
  /// <summary>
  /// 功能:外部检查红点时间用.
  /// </summary>
  public class TimerCheckManager : IPort
  {
    /// <summary>
    /// The global timer uses this name when adding, looking up and cancelling this manager's timer.
    /// </summary>
    static string TIMER = "TimerCheck_timer";

    // 刷新时间点
    int[] totalRefresh = { 1 };

    // 所有检查实例Dic
    Dictionary<string, RedTimerCheck> _dicTimerCheck = new Dictionary<string, RedTimerCheck>();

    // 只是闪一次Dic
    Dictionary<string, RedTimerCheck> dicOnce = new Dictionary<string, RedTimerCheck>();

    // 倒计时时间Dic
    Dictionary<string, RedTimerCheck> dicTimer = new Dictionary<string, RedTimerCheck>();

    bool isStart = false;
    public bool IsRunning()
    {
      return isStart;
    }

    // 闪一次的回调
    public Action<Dictionary<string, RedTimerCheck>> OnTimerOnce = null;
    // 倒计时时间回调
    public Action<Dictionary<string, RedTimerCheck>> OnTimerEnter = null;

    public void Start()
    {
      if (isStart == false)
      {
        AddTimer();
        isStart = true;
      }
    }

    /// <summary>
    /// 根据时间刷新所有的红点
    /// </summary>
    void initAllUpdateTimerData(System.Object p1, System.Object p2)
    {
      TimerUpdateAll(0, TIMER);
      // 获得一个最小的刷新时间间隔用来定时
      int time = GetLeasetTargetTime(totalRefresh);

      // If AddTimer returns false, the handler is removed and then re-added on the timer's end
      // event, so repeated calls do not stack duplicate handlers.
      if (!Singleton.Instance.globalTimer.AddTimer(TIMER, time, TimerUpdateAll))
      {
        Singleton.Instance.globalTimer.GetTimer(TIMER).TimeAfterEndEvent -= initAllUpdateTimerData;
        Singleton.Instance.globalTimer.GetTimer(TIMER).TimeAfterEndEvent += initAllUpdateTimerData;
      }
    }

    /// <summary>
    /// 获取最小时间间隔
    /// </summary>
    /// <returns>The lease target time.</returns>
    /// <param name="times">Times.</param>
    int GetLeasetTargetTime(int[] times)
    {
      //一天开始的秒数
      int dayZeroTime = Singleton.Instance.dayZero;
      int secondInDay = 86400;
      //当前时间
      int currentTime = Singleton.Instance.curServerTime;
      int target = 0;

      // Times are seconds since dayZero, expected in ascending order. With {1} at 3600 s into the
      // day, 3600 is not before 1 and is past the last point, so gap is 3599 and target is 1 +
      // 86400 - 1 - 3599 = 82801, which is the wait until second 1 of the next day.
      for (int i = 0; i < times.Length; i++)
      {
        int curTimeInDay = currentTime - dayZeroTime;
        if (curTimeInDay < times[i])
        {
          target = times[i] - curTimeInDay;
          break;
        }
        else
        {
          int lastIndex = times.Length - 1;
          if (curTimeInDay > times[lastIndex])
          {
            int gap = Math.Abs(times[lastIndex] - (currentTime - dayZeroTime));
            target = times[0] + secondInDay - times[lastIndex] - gap;
            break;
          }
        }
      }
      // If times is empty, or the current second equals the last point, no branch sets target and
      // 0 is returned.
      return target;
    }

    void TimerUpdateAll(float arg1, string arg2)
    {
      UpdateTime();
    }

    public void Stop()
    {
      if (isStart)
      {
        RemoveTimer();
        isStart = false;
      }
    }
    /// <summary>
    /// 添加对应需要TipsCheck的实例
    /// </summary>
    public void AddTimerData(string name, RedTimerCheck rtc)
    {
      // Duplicate names are ignored, so the first instance registered under a name stays.
      if (!_dicTimerCheck.ContainsKey(name))
      {
        _dicTimerCheck.Add(name, rtc);
      }
    }

    /// <summary>
    /// 根据name移除指定TimerCheck实例.
    /// </summary>
    public RedTimerCheck RemoveTimerData(string name)
    {
      if (_dicTimerCheck.ContainsKey(name))
      {
        RedTimerCheck mRedTimerCheck = _dicTimerCheck[name];
        _dicTimerCheck.Remove(name);

        return mRedTimerCheck;
      }
      return null;
    }

    /// <summary>
    /// 更新倒计时.
    /// </summary>
    public void UpdateTime()
    {
      // Both result dictionaries are reused and emptied here, so callbacks see their contents only
      // until the next UpdateTime.
      dicOnce.Clear();
      dicTimer.Clear();

      foreach (var k in _dicTimerCheck.Keys)
      {
        var data = _dicTimerCheck[k];

        // The two tests are independent, so one check can land in both dictionaries.
        if (data.IsTimeOnce())
        {
          dicOnce.Add(k, data);
        }

        if (data.IsTimerEnter())
        {
          dicTimer.Add(k, data);
        }
      }

      // OnTimerEnter fires before OnTimerOnce, and each fires only when it has entries and a
      // subscriber.
      if (dicTimer.Count > 0 && OnTimerEnter != null)
      {
        OnTimerEnter(dicTimer);
      }

      if (dicOnce.Count > 0 && OnTimerOnce != null)
      {
        OnTimerOnce(dicOnce);
      }
    }

    /// <summary>
    /// 清除数据.
    /// </summary>
    public void Clear()
    {
      // Clear does not cancel the global timer; Destroy calls RemoveTimer before it.
      isStart = false;
      _dicTimerCheck.Clear();
      dicTimer.Clear();
      OnTimerOnce = null;
      OnTimerEnter = null;
    }

    public void AddTimer()
    {
      initAllUpdateTimerData(null, null);
    }

    void RemoveTimer()
    {
      if (Singleton.Instance != null && Singleton.Instance.globalTimer != null)
      {
        Singleton.Instance.globalTimer.CancelTimer(TIMER);
      }
    }

    public void Destroy()
    {
      RemoveTimer();
      Clear();
    }

  }
}

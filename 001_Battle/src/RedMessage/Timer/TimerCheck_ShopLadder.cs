/*
 * Reports a one-time trigger for ShopLadder only when that function is open and the server's
 * second of the day is within one second of a configured refresh time.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using RedMessage.Timer;

namespace RedMessage.Timer
{
  public class TimerCheck_ShopLadder : RedTimerCheck
  {
    public override bool IsTimeOnce()
    {
      // 检查功能是否开启
      if (OpenFunc.IsOpen(BtnFuncCellType.j竞技商店) == false)
      {
        return false;
      }
      // 获取配置刷新时间
      List<int> refreshList = DataPort.redV2.GetShopRefresh(TypeShopRefresh.ShopLadder);

      for (int i = 0; i < refreshList.Count; i++)
      {
        // 刷新时间(当前时间-当天0点)
        int dt = Singleton.Instance.curServerTime - Singleton.Instance.dayZero;

        // 刷新配置的时间点,与当前时间误差不超过1秒判定为刷新
        int mt = refreshList[i];

        // For example, refresh point 43200 and dt 43201 differ by 1, which gives true.
        if (Math.Abs(dt - mt) <= 1)
        {
          return true;
        }
      }
      return false;
    }
  }
}

/*
 * Reports true when the server time's offset from dayZero is within one second of any Explorer
 * refresh time, and false while the function check shared with the Challenger shop fails. For
 * example, an offset of 7201 against a stored 7200 fires.
 */
using System;
using System.Collections.Generic;

namespace RedMessage.Timer
{
    public class TimerCheck_ShopExplorer : RedTimerCheck
    {
        public override bool IsTimeOnce()
        {
            //商店顯示否
            if (!OpenFunc.IsOpen(BtnFuncCellType.t挑战者商店))
            {
                return false;
            }
            List<int> timeList = DataPort.redV2.GetShopRefresh(TypeShopRefresh.ShopExplorer);
            for (int i = 0; i < timeList.Count; i++)
            {
                var time = Singleton.Instance.curServerTime;
                var dayzero = Singleton.Instance.dayZero;
                var times =  timeList[i];
                if (Math.Abs(time-dayzero - times) <= 1)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

/*
 * Reports true when the server time's offset from dayZero is within one second of any Challenger
 * refresh time, and false while the checked function is closed. For example, dayZero 86400,
 * curServerTime 104401 and a stored 18000 differ by 1, which fires.
 */
using System;
using System.Collections.Generic;

namespace RedMessage.Timer
{
    public class TimerCheck_ShopChallenger : RedTimerCheck
    {
        public override bool IsTimeOnce()
        {
            //商店顯示否
            if (!OpenFunc.IsOpen(BtnFuncCellType.t挑战者商店))
            {
                return false;
            }
            List<int> timeList = DataPort.redV2.GetShopRefresh(TypeShopRefresh.ShopChallenger);
            for (int i = 0; i < timeList.Count; i++)
            {
                var time = Singleton.Instance.curServerTime;
                var dayzero = Singleton.Instance.dayZero;
                var times = timeList[i];
                if (Math.Abs(time- dayzero - times) <= 1)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

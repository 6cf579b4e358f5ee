/*
 * Reports true when the server time's offset from dayZero is within one second of any ShopCommon
 * refresh time, and false while the shop function is closed. For example, dayZero 0, curServerTime
 * 3599 and a stored 3600 give an absolute difference of 1, which fires.
 */
using System;
using System.Collections.Generic;

namespace RedMessage.Timer
{
    public class TimerCheck_ShopCommon : RedTimerCheck
    {
        public override bool IsTimeOnce()
        {

           
            //商店顯示否
            if (!OpenFunc.IsOpen(BtnFuncCellType.s商店))
            {
                return false;
            }
            List<int> timeList = DataPort.redV2.GetShopRefresh(TypeShopRefresh.ShopCommon);//易神灵
            for (int i = 0; i < timeList.Count; i++)
            {
                var time = Singleton.Instance.curServerTime;
                var dayzero = Singleton.Instance.dayZero;
                var times = timeList[i];
                if (Math.Abs(time - dayzero - times) <= 1)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

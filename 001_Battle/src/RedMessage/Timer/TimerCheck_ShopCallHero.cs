/*
 * Reports true when the current server time is within one second of any ShopCallHero refresh time,
 * compared as absolute times. It returns false while the shop function is closed or
 * DataPort.box.InBoxLimitShop is false. For example, time 1000 against a stored 999 differs by 1
 * and fires.
 */
using System;
using System.Collections.Generic;

namespace RedMessage.Timer
{
    public class TimerCheck_ShopCallHero : RedTimerCheck
    {
        public override bool IsTimeOnce()
        {
            //商店顯示否
            if (!OpenFunc.IsOpen(BtnFuncCellType.s商店))
            {
                return false;
            }
            if (!DataPort.box.InBoxLimitShop)
            {
                return false;
            }
            List<int> timeList = DataPort.redV2.GetShopRefresh(TypeShopRefresh.ShopCallHero);//易神灵
            for (int i = 0; i < timeList.Count; i++)
            {
                var time = Singleton.Instance.curServerTime;
                
                var times = timeList[i];
                if (Math.Abs(time - times) <= 1)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

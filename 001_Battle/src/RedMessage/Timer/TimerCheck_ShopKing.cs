/*
 * Reports true when the server time's offset from dayZero is within one second of any
 * ShopKingOfBattle refresh time, and false while that function is closed. For example, an offset
 * of 64800 against a stored 64800 differs by 0 and fires.
 */
using System;
using System.Collections.Generic;

namespace RedMessage.Timer
{
    public class TimerCheck_ShopKing : RedTimerCheck
    {
        public override bool IsTimeOnce()
        {
            //商店顯示否
            if (!OpenFunc.IsOpen(BtnFuncCellType.w王者之战))
            {
                return false;
            }
            List<int> timeList = DataPort.redV2.GetShopRefresh(TypeShopRefresh.ShopKingOfBattle);//王者之战刷新时间请求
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

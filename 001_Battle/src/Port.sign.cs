/*
 * Keeps the player's sign-in records from the server and reads the base_sign table to decide which
 * sign-in rewards are available. Load merges records by id, keeping their list positions in keys,
 * and notifies listeners after each record. BaseListBuyType filters the table by reward type and
 * by the version's sign-day mode. HasSignBuyMth and HasSignBuyServerOrDay combine feature checks
 * with the first record and the server clock to tell whether something is pending.
 */
using GM;
using UnityEngine;
using System;
using System.Collections.Generic;
using DB;
using M;

public class Port_sign
{
    public Action<User_sign> onValueChanged;

    //服务器签到列表
    private List<User_sign> queue = new List<User_sign>();
    /// <summary>
    /// Maps a record id to its index in queue; entries are only ever added, so stored indices stay
    /// valid.
    /// </summary>
    private Dictionary<int, int> keys = new Dictionary<int, int>();

    private List<Base_sign> _baseSign;
    public static bool isLand=true;
    public Port_sign()
    {
    }
    ~Port_sign()
    {
        onValueChanged = null;
    }

    //从服务器取动态变化数据
    public void Load(LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                AddUserData(jsonData[i]);
            }
        }
        else
        {
            AddUserData(jsonData);
        }
    }

    private void AddUserData(LitJson.JsonData jsonData)
    {
        // Existing ids are updated in place. Listeners get null after each record, so an array of
        // n records notifies n times.
        int section = (int)jsonData["id"];
        if (keys.ContainsKey(section))
        {
            User_sign us=queue[keys[section]];
            us.SetData(jsonData);
        }
        else
        {
            keys.Add(section, queue.Count);
            queue.Add(new User_sign(jsonData));
        }
        if (onValueChanged != null)
        {
            onValueChanged(null);
        }
    }

    /// <summary>
    /// 获取签到服务器信息
    /// </summary>
    /// <returns></returns>
    public List<User_sign> GetDataAll()
    {
        return queue;
    }

    /// <summary>
    /// 获取签到服务器信息
    /// </summary>
    public User_sign data
    {
        get
        {
            // The first record is the one the availability checks below read.
            if (queue.Count > 0)
            {
                return queue[0];
            }
            return null;
        }
    }

    //月卡
    public List<Base_sign> BaseSignMthBox
    {
        get
        {
            return BaseListBuyType((int)VersionEnum.SignType.BUYMTH);
        }
    }

    //静态签到列表
    public List<Base_sign> BaseSignList
    {
        get
        {
            if (_baseSign == null)
            {
                // The whole table is loaded once, ordered by day.
                _baseSign = DBManager.I.DBH.SelectDB<Base_sign>("base_sign", "1 ORDER BY day", string.Empty);
            }
            return _baseSign;
        }
    }

    //按类型取签到静态表
    public List<Base_sign> BaseListBuyType(int type)
    {
        List<Base_sign> list = new List<Base_sign>();
        // A sign-day mode other than the two handled here returns an empty list.
        switch (VersionInit.Instance.versionVo.signDayType)
        {
            case VersionEnum.SignDayType.UnlimitedSign:
                list = BaseSignList.FindAll(p => p.type == type);
                break;
            case VersionEnum.SignDayType.WeekSign:
                if (type == (int)VersionEnum.SignType.SIGN)
                {
                    // In week mode, daily sign rows are limited to the month of the server's day
                    // start and to days that exist in that month; e.g. in a 30-day month, rows for
                    // day 31 are dropped.
                    int zero = Singleton.Instance.dayZero;
                    DateTime time = Func.GetDateTime(zero);
                    int month = time.Month;
                    int dayHave = DateTime.DaysInMonth(time.Year, time.Month);
                    list = BaseSignList.FindAll(p => p.type == type && p.month == month && p.day <= dayHave);
                }
                else
                {
                    list = BaseSignList.FindAll(p => p.type == type);
                }
                break;
        }
        return list;
    }
    /// <summary>
    /// 取得服务器签到信息
    /// </summary>
    /// <param name="section"></param>
    /// <returns></returns>
    public User_sign GetSection(int section)
    {
        // An id never loaded throws KeyNotFoundException.
        return queue[keys[section]];
    }

    public bool HasSignBuyMth()
    {
        if (TeachStepManage.IsTeach())
        {
            return false;
        }
        if (!DataPort.activity.inSignActivity)
        {
            return false;
        }
        if (!OpenFunc.IsOpen(BtnFuncCellType.y运营计划))
        {
            return false;
        }
		if(!OpenFunc.IsOpen(BtnFuncCellType.h活动总按钮)){
			return false;
		}
        // Needs at least one record. Today is encoded as a yyyyMMdd number with month and day
        // padded to two digits, so month 3 day 7 becomes the year digits followed by 0307. The
        // result is true when the stored daysTime is earlier than today.
        int daysTime = data.daysTime;
        DateTime dt = Func.GetTime(GameVO.TIME_SERVER_TIMESTAMP.ToString());
        string strM = dt.Month.ToString().Length == 1 ? "0" + dt.Month : dt.Month.ToString();
        string strD = dt.Day.ToString().Length == 1 ? "0" + dt.Day : dt.Day.ToString();
        int currTime = int.Parse(dt.Year.ToString() + strM + strD);
        bool isTime = daysTime >= currTime ? true : false;
        if (isTime == false)
        {
            return true;
        }
        return false;
    }

    public bool HasSignBuyServerOrDay(int type)
    {
        if (TeachStepManage.IsTeach())
        {
            return false;
        }
        if (!OpenFunc.IsOpen(BtnFuncCellType.t特惠))
        {
            return false;
        }
        if (!OpenFunc.IsOpen(BtnFuncCellType.h活动总按钮))
        {
            return false;
        }
        // For type 0, the sign activity must exist and not have ended.
        if (type == 0)
        {
            Base_activity bas = DataPort.activity.baseActivList.Find(p => p.id == (int)ActivityType.SIGN);
            if (bas == null || bas.IsEnd)
            {
                return false;
            }
        }
        List<Base_sign> listbs = BaseListBuyType(type);
        foreach (Base_sign item in listbs)
        {
            int day = item.day;
            // Rows of type 0 read the week fields of the first record; other rows read the days
            // fields. Each row's day picks its entry in the status array; e.g. day 3 reads index
            // 2.
            bool isDays = (item.type == 0) ? true : false;
            string[] prize = item.prize.ToArray(',');
            string[] daysStatus = isDays ? DataPort.sign.GetDataAll()[0].weekStatus : DataPort.sign.GetDataAll()[0].daysStatus;
            int daysTime = isDays ? DataPort.sign.GetDataAll()[0].weekTime : DataPort.sign.GetDataAll()[0].daysTime;
            int daySignNum = isDays ? DataPort.sign.GetDataAll()[0].weekSignNum : DataPort.sign.GetDataAll()[0].daysSignNum;
            string statusD = daysStatus[day - 1];
            int status = int.Parse(statusD);
            ///计算天数
            if (status == 0)
            {
                DateTime dt = Func.GetTime(GameVO.TIME_SERVER_TIMESTAMP.ToString());
                string strM = dt.Month.ToString().Length == 1 ? "0" + dt.Month : dt.Month.ToString();
                string strD = dt.Day.ToString().Length == 1 ? "0" + dt.Day : dt.Day.ToString();
                int maxTime = daysTime;
                int currMaxTime = int.Parse(dt.Year.ToString() + strM + strD);
                // An unclaimed day counts when the stored time is before today, the row is the day
                // after the signed count (2 signed means day 3), and fewer than 7 days are signed.
                if (maxTime < currMaxTime && daySignNum + 1 == day && status == 0 && daySignNum < 7)
                {
                    return true;
                }
            }
            else if (status == 3)
            {
                // Status 3 counts as pending right away, with no date check.
                return true;
            }            
        }
        return false;
    }  
    /// <summary>
    /// Returns the position within the filtered list for the type, not the row id; -1 when no prize
    /// holds the award's whole id.
    /// </summary>
    public int IsHaveItem(int type, string award)
    {
        List<Base_sign> listbs = BaseListBuyType(type);
        for (int i = 0; i < listbs.Count; i++)
        {
            // The leading comma lets the first prize match; e.g. award 101 matches prize
            // "5:1,101:2" through ",101:", but does not match "1101:2".
            if (("," + listbs[i].prize).Contains("," + award + ":"))
            {
                return i;
            }
        }
        return -1;
    }
}

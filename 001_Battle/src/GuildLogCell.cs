/*
 * Shows one guild log entry: the info text is coloured by log type, and the timestamp is formatted
 * as year-month-day hour:minute.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildLogCell : MonoBehaviour
{
    [SerializeField] Text txtName;
    [SerializeField] Text txtTime;
    User_guild_log userGuildLog;

    public void SetContent(User_guild_log _user_guild_log)
    {
        userGuildLog = _user_guild_log;

        SetName();
        // Only hour and minute are padded to two digits. For example, 9 hours and 5 minutes show
        // as 09:05, while month 3 stays 3.
        var dt = Func.GetTime(userGuildLog.time.ToString());
        var h = dt.Hour.ToString();
        var s = dt.Minute.ToString();
        if (dt.Hour < 10)
            h = "0" + dt.Hour;
        if (dt.Minute < 10)
            s = "0" + dt.Minute;
        txtTime.text = dt.Year + "-" + dt.Month + "-" + dt.Day + "  " + h + ":" + s;
    }

    void SetName()
    {
        string info = string.Empty;
        // Types 0 and 2 to 4 get colour tags. Type 1 and any other value show the plain info text.
        switch(userGuildLog.type)
        {
            case 0: //创建
                info = "<color=#8b4f20>" + userGuildLog.info + "</color>"; break;
            case 1: //加入
                info = userGuildLog.info; break;
            case 2: //任命
            case 3: //转交
            case 4: //任命
                info = "<color=#65b375>" + userGuildLog.info + "</color>"; break;
            default: //退出
                info = userGuildLog.info; break;
        }
        txtName.text = info;
    }
}

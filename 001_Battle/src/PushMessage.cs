/*
 * Schedules local notifications when the app is paused and cancels all of them on resume, doing
 * nothing while isPaying is set. With user data present, it queues an action-refill notice, seven
 * daily reminders, two timed activity reminders when that activity's status is 2, and a three-day
 * reminder. Each notification uses its own id.
 */
using com.pelsalio.starutil;
using static VelvaRaSDK;
using UnityEngine;

public class PushMessage : MonoBehaviour
{
    [HideInInspector]
    public float curIdleTime;
    [HideInInspector]
    public float idleTime = 10;
    // Use this for initialization
    void Awake()
    {

    }

    void OnApplicationPause(bool paused)
    {
        if (isPaying)
        {
            return;
        }
        if (paused)
        {
            if (DataPort.user != null && DataPort.user.data != null)
            {
                // 手动推送,action增长的提示
                long time;
                if (DataPort.user.data.action < DataPort.BaseInit.actionMax)
                {
                    // The delay is the missing action points times the per-point renew time; e.g.
                    // max 100, current 94 and renew 300 give 6 × 300 = 1800.
                    int wareLength = DataPort.BaseInit.actionMax - DataPort.user.data.action;
                    time = DataPort.BaseInit.renewActionTime*wareLength;
                    StarUtil.SetNotification(1, time, SDKConnect.gameName, LanguageCoverData.GetCover(88), "app_icon", "star_smallicon", "#ff0000");
                }
                long timeStamp = Func.GetServerUnixTimestamp();
                long spentTimeStamp = Singleton.Instance.curServerTime - timeStamp;
                long maxTimeStamp = ((24) * 3600) - spentTimeStamp;
                for (int i = 0; i < 7; i++)
                {
                    // Ids 20 to 26. Past 12 hours (43200), the first fires at maxTimeStamp plus
                    // 43200; otherwise it fires at 43200 minus spentTimeStamp. Each later one is
                    // 86400 after the previous; e.g. spentTimeStamp 36000 gives 7200, then 93600.
                    time = spentTimeStamp > 12 * 3600 ? maxTimeStamp + (12 + i * 24) * 3600 : 12 * 3600 - spentTimeStamp + i * 24 * 3600;
                    StarUtil.SetNotification(20 + i, time, SDKConnect.gameName, LanguageCoverData.GetCover(89), "app_icon", "star_smallicon", "#ff0000");
                }
                // status[0] is parsed with int.Parse, so a non-numeric first entry throws.
                if (DataPort.activity.userActivityAction != null && int.Parse(DataPort.activity.userActivityAction.status[0]) == 2)
                {
                    // Each reminder is scheduled only while its 17- or 21-hour mark is still
                    // ahead; e.g. a spentTimeStamp of 18 hours schedules only id 4, at 3 × 3600 =
                    // 10800.
                    if (spentTimeStamp < 17 * 3600)
                    {
                        time = 17 * 3600 - spentTimeStamp;
                        StarUtil.SetNotification(3, time, SDKConnect.gameName, LanguageCoverData.GetCover(90), "app_icon", "star_smallicon", "#ff0000");
                    }
                    if (spentTimeStamp < 21 * 3600)
                    {
                        time = 21 * 3600 - spentTimeStamp;
                        StarUtil.SetNotification(4, time, SDKConnect.gameName, LanguageCoverData.GetCover(91), "app_icon", "star_smallicon", "#ff0000");
                    }
                }
                time = 3 * 86400;
                StarUtil.SetNotification(5, time, SDKConnect.gameName, LanguageCoverData.GetCover(92), "app_icon", "star_smallicon", "#ff0000");
            }
            // idleTime is overwritten with the realtime clock at pause, so it holds a timestamp
            // instead of its initial 10.
            idleTime = Time.realtimeSinceStartup;
        }
        else
        {
            // Resuming clears every pending notification, and the next pause rebuilds them.
            StarUtil.CancelAllNotification();
        }
    }
}

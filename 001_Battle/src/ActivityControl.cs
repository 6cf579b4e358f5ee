/*
 * Decides whether one activity tab is shown. On Awake it looks up the activity whose id equals the
 * serialized voID, and it hides its own GameObject when none exists or a closing rule applies.
 * Activity reads the data field to order the tabs and checks activeSelf on this object to decide
 * which tab can open.
 */
using GM;
using UnityEngine.EventSystems;
public class ActivityControl:UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private ActivityType voID;
    public Base_activity data;
    private long timeShow;
    private long timeStart;
    private long timeEnd;
    private long timeHide;

    void Awake()
    {
        init();
    }

    public void init()
    {
        // A value assigned before init runs is kept, and the lookup is skipped.
        if (data == null)
        {
            data = DataPort.activity.baseActivList.Find(p => p.id == (int)voID);
        }

        if (data == null)
        {
            // 隐藏 |
            gameObject.SetActive(false);
            return;
        }

        if (isCloseOther())
        {
            // 隐藏 |
            gameObject.SetActive(false);
            return;
        }
    }

    private bool isCloseOther()
    {
        // Rules are tried in order and the first match hides the tab; SignDays always matches.
        if (voID == ActivityType.SignDays)
        {
            return true;
        }

        // Every tab hides once CreateDay exceeds newActivDays; equal values still show.
        if ((DataPort.user.data.CreateDay>DataPort.activity.newActivDays))
        {
            return true;
        }

        if (data != null)
        {
            // Only activities with a positive days count can be hidden by ending.
            if (data.days > 0)
            {
                if (data.IsEnd)
                {
                    return true;
                }
            }
        }

        if (voID == ActivityType.MoneyBasin)
        {
            User_activityTreasure treasure = DataPort.activityTreasure.GetUserOne();

            if (treasure == null)
            {
                return true;
            }
            else
            {
                System.Collections.Generic.List<Base_activityTreasure> listBase = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_activityTreasure>("base_activity_treasure", "1", string.Empty);
                // Example: base rows with num 3, 5 and 4 give maxNum 5, so a user treasure num of
                // 5 or more hides the tab. An empty table gives 0, which always hides it.
                int maxNum = 0;
                for (int i = 0; i < listBase.Count; i++)
                {
                    if (listBase[i].num > maxNum)
                    {
                        maxNum = listBase[i].num;
                    }
                }
                if (maxNum <= treasure.num)
                {
                    return true;
                }
            }
        }
        else if (voID == ActivityType.SignWeek)
        {
            if (DataPort.sign.GetDataAll().Count > 0)
            {
                // Hidden when there is no sign data or the first record's weekSignNum reaches 7.
                int idx = DataPort.sign.GetDataAll()[0].weekSignNum;
                if (idx >= 7)
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
        else if (voID == ActivityType.Bank) {
            if (DataPort.activity.bankTime == 0) {
                return true;
            }
        }

        return false;

    }

    private void updataUI()
    {
        // Hides outside the show window; curServerTime exactly equal to timeShow or timeHide stays
        // visible.
        if (Singleton.Instance.curServerTime < timeShow)
        {
            // 隐藏 |
            gameObject.SetActive(false);
            return;
        }

        if (Singleton.Instance.curServerTime > timeHide)
        {
            // 隐藏 |
            gameObject.SetActive(false);
            return;
        }
    }

    public bool isStart()
    {
        // Both comparisons are strict, so the exact start or end time counts as not started.
        if (Singleton.Instance.curServerTime > timeStart && Singleton.Instance.curServerTime < timeEnd)
        {
            return true;
        }
        return false;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
    }
    
    void OnDestroy()
    {
    }
}

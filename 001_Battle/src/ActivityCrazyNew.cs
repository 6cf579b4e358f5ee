/*
 * Hosts two tabs, seven-day login and rank. For the chosen tab it instantiates a prefab into
 * ObjPanel and destroys the previous one. It also shows a per-second countdown to the activity
 * end.
 */
using System;
using UnityEngine;

public class ActivityCrazyNew : MonoBehaviour
{
    [SerializeField]
    private GameObject ActivityCrazySevenLogin, ActivityCrazyRank;
    [SerializeField]
    private GameObject ObjPanel;
    [SerializeField]
    private LanguageLabel txtTime;

    private GameObject curPanel;

    private int timeEnd;

    public void OnBeforeShowT()
    {
        OnSelectTab(0);
        InvokeRepeating("ActivityTime", 0f, 1f);
    }
    private void ActivityTime()
    {
        // After the end time the label is not updated and keeps its last value.
        if (DataPort.seven.sevenActEndTime >= Singleton.Instance.curServerTime)
        {
            timeEnd = DataPort.seven.sevenActEndTime - Singleton.Instance.curServerTime;
            txtTime.text = Language.Get(34067) + (timeEnd > 86400 ? Func.dateFormatDay(timeEnd) : Func.dateFormat("h:m:s", timeEnd));
        }
    }
    public void OnSelectTab(int _selectIndex)
    {
        if (curPanel != null)
        {
            // Destroying first keeps at most one tab panel alive. An index other than 0 or 1
            // leaves the area empty.
            Destroy(curPanel);
            curPanel = null;
        }
        switch (_selectIndex)
        {
            case 0:
                curPanel = Instantiate(ActivityCrazySevenLogin);
                // Passing false keeps the prefab's local layout instead of its world position.
                curPanel.transform.SetParent(ObjPanel.transform, false);
                curPanel.GetComponent<ActivityCrazySevenLogin>().SetContent();
                break;
            case 1:
                curPanel = Instantiate(ActivityCrazyRank);
                curPanel.transform.SetParent(ObjPanel.transform, false);
                curPanel.GetComponent<ActivityCrazyRank>().SetContent();
                break;
            default:
                break;
        }
    }

    public void OnClickCloseUI()
    {
        MainController.CloseUI("ActivityCrazyNew");
    }

    private void OnDestroy()
    {
        CancelInvoke();
    }
}

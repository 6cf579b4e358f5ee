/*
 * Displays one plan row. SetContent compares the server time with the plan's start and end times
 * to pick a not-started or running state, then shows the prizes, a countdown and the matching
 * state markers and red marker. PlanShowtime recomputes the countdown text, and when the server
 * time equals the start time it reruns SetContent so the row switches state. Clicks are passed on
 * through OnClickPanelCB only once the row has left the not-started state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

public class ActivityYYCell : MonoBehaviour
{
    [SerializeField] private Text txtTitle;
    [SerializeField] private Text txtTime;
    [SerializeField] private Text txtTimeNum;
    [SerializeField] private CellItemList cellItemlist;
    [SerializeField] private GameObject tipStart;
    [SerializeField] private GameObject tipNo;
    [SerializeField] private GameObject red;
    /// <summary>
    /// ActivityYYController assigns its OnClickPanel here; it receives basePlan when a started row
    /// is clicked.
    /// </summary>
    public Action<Base_plan> OnClickPanelCB;

    Base_plan basePlan;
    private int timeEnd;
    /// <summary>
    /// Set to 0 before time_s and to 1 between time_s and time_e; it drives both markers and
    /// whether clicks go through.
    /// </summary>
    private int imgIndex;

    void UpdateRedMessage()
    {
        try
        {
            bool isver = false;

            // The red marker shows only for status 1. An exception, such as basePlan not yet being
            // set, leaves the marker unchanged.
            isver = basePlan.status == 1;
            red.SetActive(isver);
        }
        catch (Exception ex)
        {

        }
    }

    private void Start()
    {
    }

    private void Enable()
    {
        // Runs PlanShowtime at once and then every second.
        InvokeRepeating("PlanShowtime", 0, 1);
    }

    private void Disable()
    {
        CancelInvoke("PlanShowtime");
    }

    public void SetContent(Base_plan _basePlan)
    {
        basePlan = _basePlan;
        txtTitle.text = basePlan.name;
        cellItemlist.setData(basePlan.prize, ',', true, true, true);
        txtTime.text = Language.Get(48003);
        if (Singleton.Instance.curServerTime < int.Parse(basePlan.time_s))
        {
            imgIndex = 0;
            timeEnd = int.Parse(basePlan.time_s) - Singleton.Instance.curServerTime;
            // A timeEnd of 90000 exceeds 86400, so dateFormatDay is used; a timeEnd of 3600 goes
            // through the "h:m:s" format instead.
            txtTimeNum.text = timeEnd > 86400 ? Func.dateFormatDay(timeEnd) : Func.dateFormat("h:m:s", timeEnd);
        }
        else if (Singleton.Instance.curServerTime >= int.Parse(basePlan.time_s) && Singleton.Instance.curServerTime < int.Parse(basePlan.time_e))
        {
            imgIndex = 1;
            timeEnd = int.Parse(basePlan.time_e) - Singleton.Instance.curServerTime;
            // Above 43200000 the label is blanked and a fixed text replaces the countdown.
            if (timeEnd > 43200000)
            {
                txtTime.text = string.Empty;
                txtTimeNum.text = Language.Get(48004);
            }
            else
            {
                txtTimeNum.text = timeEnd > 86400 ? Func.dateFormatDay(timeEnd) : Func.dateFormat("h:m:s", timeEnd);
            }

        }
        // If the server time is already at or past time_e, neither branch ran, so imgIndex keeps
        // its previous value (0 on a fresh cell).
        tipStart.gameObject.SetActive(imgIndex == 1);
        tipNo.gameObject.SetActive(imgIndex == 0);
        UpdateRedMessage();
    }

    private void PlanShowtime()
    {
        if (Singleton.Instance.curServerTime < int.Parse(basePlan.time_s))
        {
            timeEnd = int.Parse(basePlan.time_s) - Singleton.Instance.curServerTime;
            txtTimeNum.text = timeEnd > 86400 ? Func.dateFormatDay(timeEnd) : Func.dateFormat("h:m:s", timeEnd);
        }
        else if (Singleton.Instance.curServerTime == int.Parse(basePlan.time_s))
        {
            // At exactly the start time the full SetContent reruns; when time_e is later, this
            // moves imgIndex to 1 and swaps the markers.
            SetContent(basePlan);
        }
        else if (Singleton.Instance.curServerTime > int.Parse(basePlan.time_s) && Singleton.Instance.curServerTime < int.Parse(basePlan.time_e))
        {
            timeEnd = int.Parse(basePlan.time_e) - Singleton.Instance.curServerTime;
            if (timeEnd > 43200000)
            {
                txtTime.text = string.Empty;
                txtTimeNum.text = Language.Get(48004);
            }
            else
            {
                txtTimeNum.text = timeEnd > 86400 ? Func.dateFormatDay(timeEnd) : Func.dateFormat("h:m:s", timeEnd);
            }
        }
    }

    public void OnClickPanel()
    {
        if (imgIndex == 0)
        {
            return;
        }
        if (OnClickPanelCB != null)
        {
            OnClickPanelCB(basePlan);
        }
    }

    void OnDestroy()
    {
        CancelInvoke();
    }
}

/*
 * Runs the seven-day activity window. On show it asks the server to open the activity, then
 * enables day buttons up to the opened day and fills the tab titles for the chosen day. Each tab
 * shows one of two panels. Day buttons call SelectDay and tab clicks call OnClickSelectTab; both
 * end in SelectTab, which also refreshes the red dots. A one-second repeating timer drives the
 * countdown, and the reward slider is redrawn on user data changes and after claims. The static
 * instances field lets panels read openDay; OnDestroy clears it and unhooks the events.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActivityCrazyController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no window exists.
    /// </summary>
    public static ActivityCrazyController instances;
    [SerializeField] private TabController tabController;
    [SerializeField] private SliderBoxsController sliderBoxsController;
    [SerializeField] private ActivityCrazyDayBtn[] activityCrazyDayBtns;
    [SerializeField] private ActivityCrazyPanelO activityCrazyPanelO;
    [SerializeField] private ActivityCrazyPanelT activityCrazyPanelT;
    [SerializeField] private Text txtFlock;
    [SerializeField] private Text txtTime;
    [SerializeField] GameObject[] objTip;
    private int selectDayIndex = 1;
    private int selectTabIndex;

    public int openDay;
    private List<Base_seven> listSeven = new List<Base_seven>();
    /// <summary>
    /// Static, so it survives closing and reopening the window. While true, the next open request
    /// carries isFirst=1, and it is set true again only after a day has passed since curZeroTime.
    /// </summary>
    private static bool isFirst = true;
    private int timeEnd;

    private static long curZeroTime;

    private void Awake()
    {
        instances = this;
        if (curZeroTime == 0) SetCurZeroTime();
        // For example, a stamp taken at 1000 is renewed once server time exceeds 87400, which
        // re-arms the first-open flag.
        if (Singleton.Instance.curServerTime - curZeroTime > 86400)
        {
            isFirst = true;
            SetCurZeroTime();
        }
    }
    private void SetCurZeroTime()
    {
        curZeroTime = Func.GetServerUnixTimestamp();
    }

    public void OnBeforeShowT()
    {
        GetData();
        // OnDestroy removes this handler, so the slider tracks user data changes only while the
        // window lives.
        DataPort.user.OnValueChanged += OnValueChanged;
    }

    private void OnValueChanged(User arg1, JsonData arg2)
    {
        SetSlider();
    }

    private void GetData()
    {
        DataPort.loader.Open();
        // A 20-second fallback closes the loader if no reply comes. CancelInvoke first drops any
        // close still pending from an earlier request.
        CancelInvoke("closeLoad");
        Invoke("closeLoad", 20f);

        JsonData data = new JsonData();
        if (isFirst)
        {
            isFirst = false;
            data["isFirst"] = 1;
        }
        SocketController.api("SevenAct.open", data, delegate (JsonData d)
        {
            DataPort.loader.Close();

            // The reply may arrive after the window is destroyed. Touching gameObject then throws,
            // and the exception is swallowed here.
            try
            {
                if (this.gameObject)
                {
                    CancelInvoke("closeLoad");
                    Invoke("closeLoad", 1f);
                }
            }
            catch (Exception) { }

            InitUI();
        });
    }
    private void InitUI()
    {
        // Four base entries per opened day, so 12 entries give openDay 3. Integer division drops
        // any remainder.
        openDay = DataPort.seven.listBaseSeven.Count / 4;
        bool isGuideStep = false;
        // True only while the guide's seven-day step is at step 2; in that case day 1 is
        // preselected instead of the latest open day.
        if (WeakTip.instances != null && WeakTip.instances.STEP_VO != null && WeakTip.instances.STEP_VO.GetType() == typeof(Weak.Step.WeakTip_Step7DayActiv) && WeakTip.instances.CurrStep == 2)
            isGuideStep = true;
        {
            for (int i = 0, imax = activityCrazyDayBtns.Length; i < imax; i++)
            {
                // Buttons whose position is below openDay are enabled; for example, openDay 3
                // enables the first three.
                activityCrazyDayBtns[i].SetStatus(openDay > i);
                activityCrazyDayBtns[i].activityCrazyController = this;
                if (isGuideStep)//开启七日活动引导
                {
                    if (i == 0) activityCrazyDayBtns[i].SetToggle(); //默认选第一天
                }
                else //平常开启七日活动
                {
                    if (openDay == i + 1) activityCrazyDayBtns[i].SetToggle(); //平常选前端显示最大天开启
                }
            }
        }
        sliderBoxsController.OnClickCallback += OnClickCallback;
        // Kept in step with the toggled button, so the tabs and red dots show the same day.
        selectDayIndex = isGuideStep ? 1 : openDay;
        SetSlider();
        SelectDay(selectDayIndex);

        // If the award deadline has already passed, the finished text is set at once.
        if (DataPort.seven.sevenActAwardTime <= Singleton.Instance.curServerTime)
        {
            txtTime.text = Language.Get(16001);
        }
        InvokeRepeating("ActivityTime", 0f, 1f);
    }

    public void closeLoad()
    {
        try
        {
            DataPort.loader.Close();
            CancelInvoke("closeLoad");
        }
        catch (Exception) { }
    }
    private void ActivityTime()
    {
        // Two phases. Before sevenActEndTime the label counts down to the end; after it, the label
        // counts down to sevenActAwardTime. Spans over 86400 seconds use the day format, shorter
        // ones h:m:s.
        if (DataPort.seven.sevenActEndTime >= Singleton.Instance.curServerTime)
        {
            timeEnd = DataPort.seven.sevenActEndTime - Singleton.Instance.curServerTime;
            txtTime.text = Language.Get(34067) + (timeEnd > 86400 ? Func.dateFormatDay(timeEnd) : Func.dateFormat("h:m:s", timeEnd));
        }
        // timeEnd > 0 allows one more pass after the award time: a leftover timeEnd of 1 is
        // clamped to 0 and the finished text is shown. After that neither branch runs.
        if (DataPort.seven.sevenActEndTime < Singleton.Instance.curServerTime && (DataPort.seven.sevenActAwardTime >= Singleton.Instance.curServerTime || timeEnd > 0))
        {
            timeEnd = Mathf.Max(0, DataPort.seven.sevenActAwardTime - Singleton.Instance.curServerTime);
            txtTime.text = Language.Get(16002) + (timeEnd > 86400 ? Func.dateFormatDay(timeEnd) : Func.dateFormat("h:m:s", timeEnd));
            if (timeEnd == 0)
            {
                txtTime.text = Language.Get(16001);
            }
        }
    }
    private void OnClickCallback(int obj)
    {
        // obj is the index of the slider box the player clicked; any addWards in the reply are
        // shown before the slider is redrawn.
        JsonData data = new JsonData();
        data["index"] = obj;
        SocketController.api("SevenAct.getFlockAward", data, delegate (JsonData d)
        {
            if (d.Keys.Contains("addWards"))
            {
                string s = d["addWards"].ToString();
                DataPort.tip.ViewAwardList(s);
            }
            SetSlider();
        });
    }

    public void SelectDay(int _selectIndex)
    {
        // -1 keeps the current day, so a caller can refresh the tabs without changing day.
        if (_selectIndex != -1) selectDayIndex = _selectIndex;
        listSeven = DataPort.seven.listBaseSeven.FindAll(d => d.days == selectDayIndex);
        // Tab i shows the entry with the i-th smallest paging, so listSeven needs at least as many
        // entries as there are tab titles.
        listSeven.Sort((x, y) => x.paging.CompareTo(y.paging));
        //活动数据、设置TAB按钮显示文案、TAB面板对应的数据
        int objLength = objTip.Length;
        for (int i = 0, iMax = tabController.txtBtnTitle.Length; i < iMax; i++)
        {
            tabController.txtBtnTitle[i].text = listSeven[i].name;
            if (objLength> i)
            {
                objTip[i].SetActive( listSeven[i].property.Contains("flock"));
            }
        }
        // The tab index is kept, so switching day shows the same tab position for the new day.
        SelectTab(selectTabIndex);
    }
    private void SelectTab(int _selectIndex)
    {
        selectTabIndex = _selectIndex;
        // Both panels are hidden first so only one is visible. Tabs 0 to 2 use the list panel and
        // higher tabs use the purchase panel.
        activityCrazyPanelO.gameObject.SetActive(false);
        activityCrazyPanelT.gameObject.SetActive(false);

        //TAB类型，1，2，3为类型1的TAB，4., 5.为类型2的TAB
        if (selectTabIndex < 3)
        {
            activityCrazyPanelO.gameObject.SetActive(true);
            activityCrazyPanelO.SetContent(listSeven[selectTabIndex]);
        }
        else
        {
            activityCrazyPanelT.gameObject.SetActive(true);
            activityCrazyPanelT.SetContent(listSeven[selectTabIndex]);
        }
        UpdateRedMessage();
    }
    private void SetSlider()
    {//奖励
        // Pairs FlockData's awards and thresholds with the player's claim state and current flock
        // count.
        sliderBoxsController.SetData(DataPort.seven.FlockData.awards, DataPort.seven.FlockData.flockNum, DataPort.user.data.sevenGet, DataPort.user.data.flock);
        txtFlock.text = DataPort.user.data.flock.ToString();
    }

    public void OnClickSelectTab(int _selectTab)
    {
        SelectTab(_selectTab);
    }
    public void OnClickCloseUI()
    {
        MainController.CloseUI("ActivityCrazy");
    }
    private void OnDestroy()
    {
        CancelInvoke();
        DataPort.user.OnValueChanged -= OnValueChanged;
        if (sliderBoxsController != null) sliderBoxsController.OnClickCallback -= OnClickCallback;
        sliderBoxsController = null;
        instances = null;
    }
    public void UpdateRedMessage()
    {
        // Days 1 to 7 map to redDays[0] to redDays[6], and the selected day's first three tabs map
        // to redContent. Any exception, such as from a short array, is swallowed and stops the
        // remaining updates.
        DataPort.redMessage.UpdateMessageByName("actSeven");
        //加载对应的红点
        try
        {
            for (int i = 1; i <= 7; i++)
            {
                if (DataPort.seven.IsCanGetDay(i))
                {
                    redDays[i - 1].SetActive(true);
                }
                else
                {
                    redDays[i - 1].SetActive(false);
                }
            }
            for (int i = 0; i < 3; i++)
            {
                if (DataPort.seven.IsCanGetDayTab(selectDayIndex, i))
                {
                    redContent[i].SetActive(true);
                }
                else
                {
                    redContent[i].SetActive(false);
                }
            }
        }
        catch { }
    }
    [SerializeField] GameObject[] redDays;
    [SerializeField] GameObject[] redContent;
}

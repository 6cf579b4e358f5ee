/*
 * Runs the lucky-draw activity screen. SetData stores the plan and asks the server for its state
 * with "Plan.get". The reply fills the draw costs, free-draw count, total, logs and the award
 * board. The single-draw and ten-draw handlers check the end time and the balance, then call
 * "Plan.getWheelPrize" and block input. They pass the returned slot indices to
 * LuckyGameAwardsController. After the animation, the reply opens an awards popup and is parsed
 * again to refresh the counters and record tables. A ten-draw plays one marker run per index, one
 * second apart, unless skipping is on. The skip choice is stored per user in PlayerPrefs, and
 * incoming log entries feed the scrolling message banner.
 */
using LitJson;
using M.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LuckyGameController : MonoBehaviour
{
    [SerializeField]
    private Text txt_time;

    [SerializeField]
    private Text txt_awards;

    [SerializeField]
    private Text txt_info;

    [SerializeField]
    private TextMeshProUGUI txt_free;

    [SerializeField]
    private Button button_free;
    [SerializeField]
    private Button button_play;

    [SerializeField]
    TableView tableView_myRecord;
    [SerializeField]
    TableView tableView_allRecord;

    // cell
    List<CommonCell> listCells;
    /// <summary>
    /// Row height shared by both record tables; Awake raises it to 50 for Indonesian.
    /// </summary>
    int cellHeight = 34;

    [SerializeField]
    private LuckyGameAwardsController awardsController;

    [SerializeField]
    LuckyGameDataRecord pref;
    [SerializeField]
    LuckyGameDataRecordAll prefAll;

    [SerializeField]
    private GameObject obj_Mask;

    Base_plan basePlan;
    /// <summary>
    /// Activity end time, compared against Singleton.Instance.curServerTime. It stays -1 until the
    /// first server reply sets it from basePlan.time_e.
    /// </summary>
    int endTime = -1;

    private JsonData JsonDataOne;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; UpdateView and the test handlers send banner lines
    /// through it.
    /// </summary>
    public static LuckyGameController Instance;

    [SerializeField]
    public LuckyGameRunningMessageController runningMessageController;

    private void OnEnable()
    {
        // Plain assignment replaces any handler already attached to OnInsertData, so new log
        // entries reach only this screen while it is enabled.
        DataPort.activityYY.planLuckGameLog.OnInsertData = UpdateView;
    }

    private void OnDisable()
    {
        DataPort.activityYY.planLuckGameLog.OnInsertData -= UpdateView;
        // Clearing the shared log store means the logs are rebuilt from the next "Plan.get" reply.
        DataPort.activityYY.planLuckGameLog.ClearData();
    }

    /// <summary>
    /// For each new entry, builds a banner line from its name and data with text 48044 and queues
    /// it on the banner. The all-players table is reloaded only if at least one entry arrived. A
    /// null list does nothing.
    /// </summary>
    private void UpdateView(List<GetLuckyGameAwardsVo> list)
    {
        if (list != null)
        {
            List<LuckyGameRunningMessageVo> tListData = new List<LuckyGameRunningMessageVo>();
            for (int i = 0; i < list.Count; i++)
            {
                LuckyGameRunningMessageVo vo = new LuckyGameRunningMessageVo();

                vo.content = Language.Get(48044, new string[] { list[i].name, list[i].data }, '*');
                tListData.Add(vo);
            }

            if (list.Count > 0)
            {
                tableView_allRecord.ReloadData(-2, false);
            }

            Instance.runningMessageController.InsertData(tListData);
        }
    }

    private void Awake()
    {
        VersionEnum.LanguageType languageType = VersionInit.Instance.versionVo.languageType;
        switch (languageType)
        {
            case VersionEnum.LanguageType.KLanguageIndonesia:
                {
                    //印度尼西亚语
                    cellHeight = 50;
                }
                break;
        }

        Instance = this;

        // Every table delegate queries the log store by basePlan.id on each call, so basePlan must
        // be set through SetData before any reload.
        tableView_myRecord.delegateNumberOfCells = (t) =>
        {
            return DataPort.activityYY.planLuckGameLog.GetListUserLog(basePlan.id, LuckGameLogType.MY).Count;
        };
        tableView_myRecord.delegateSizeOfIndex = (t, i) =>
        {
            return cellHeight;
        };
        tableView_myRecord.delegateTransformOfIndex = (t, i) =>
        {
            // Reuses a pooled row when the table offers one; otherwise it instantiates the prefab.
            RectTransform recordObj = t.DequeueReusabelCell(i);
            if (recordObj == null)
            {
                recordObj = Instantiate(pref).gameObject.GetComponent<RectTransform>();
            }

            LuckyGameDataRecord cell = recordObj.gameObject.GetComponent<LuckyGameDataRecord>();
            cell.Data = DataPort.activityYY.planLuckGameLog.GetListUserLog(basePlan.id, LuckGameLogType.MY)[i];
            return recordObj;
        };

        tableView_allRecord.delegateNumberOfCells = (t) =>
        {
            return DataPort.activityYY.planLuckGameLog.GetListUserLog(basePlan.id, LuckGameLogType.ALL).Count;
        };
        tableView_allRecord.delegateSizeOfIndex = (t, i) =>
        {
            return cellHeight;
        };
        tableView_allRecord.delegateTransformOfIndex = (t, i) =>
        {
            RectTransform recordObj = t.DequeueReusabelCell(i);
            if (recordObj == null)
            {
                recordObj = Instantiate(prefAll).gameObject.GetComponent<RectTransform>();
            }

            LuckyGameDataRecordAll cell = recordObj.gameObject.GetComponent<LuckyGameDataRecordAll>();
            cell.Data = DataPort.activityYY.planLuckGameLog.GetListUserLog(basePlan.id, LuckGameLogType.ALL)[i];
            return recordObj;
        };

        // Action passed to the awards popup: 0 starts a single draw and 1 starts a ten-draw.
        OnClickAction = OnClickOnceAgain;

        // The banner gets default playback settings; nothing scrolls until lines are inserted.
        LuckyGameRunningMessagePlayVo playVo = new LuckyGameRunningMessagePlayVo();
        runningMessageController.SetData(playVo);
    }
    /// <summary>
    /// Shows the newest all-players entry, or text 48046 when that log is empty.
    /// </summary>
    private void UpdateTextInfo()
    {
        List<User_wheel_log> log = DataPort.activityYY.planLuckGameLog.GetListUserLog(basePlan.id, LuckGameLogType.ALL);
        if (log.Count > 0)
        {
            User_wheel_log vo = log[0];
            txt_info.text = Language.Get(48045, new string[] { vo.name, vo.content }, '*');
        }
        else
        {
            txt_info.text = Language.Get(48046, null, '#');
        }
    }
    void Start()
    {
        obj_Mask.SetActive(false);
    }

    public void SetData(Base_plan basePlan)
    {
        this.basePlan = basePlan;

        JsonData jd = new JsonData();
        jd["pid"] = basePlan.id;
        // Applies the stored skip choice before the request, so the first draw already honours it.
        SetSkipStatus();
        SocketController.api("Plan.get", jd, DataCallBack);
    }

    /// <summary>
    /// handlerData must run first, because it fills the counts, costs and logs that the following
    /// steps display.
    /// </summary>
    void DataCallBack(JsonData obj)
    {
        handlerData(obj);

        tableView_myRecord.ReloadData(-2, false);
        // basePlan.property is split on '#', and its second field is normalised and used to fill
        // the board.
        awardsController.SetAwardsData(HandlerAwards(basePlan.property.ToArray('#')[1]));//-將獎勵組合成單串String
        TimerAdd();
        UpdateTotal();
        UpdateCountButton();

        UpdateTableView();
    }

    /// <summary>
    /// Normalises each comma-separated entry to two colon parts. A bare "x" becomes "x:1", "x:y"
    /// stays as it is, and "x:y:z" drops its third part, so "a,b:5,c:2:9" gives "a:1,b:5,c:2".
    /// Entries with more than three parts add nothing. If no entry adds text, Substring gets a
    /// length of -1 and throws ArgumentOutOfRangeException.
    /// </summary>
    string HandlerAwards(string data)
    {
        string str = string.Empty;
        string[] tempData = data.ToArray(',');
        for (int i = 0; i < tempData.Length; i++)
        {
            string tempStr = string.Empty;
            string[] awards = tempData[i].ToArray(':');
            switch (awards.Length)
            {
                case 1:
                    tempStr = awards[0] + ":1" + ",";
                    break;
                case 2:
                    tempStr = awards[0] + ":" + awards[1] + ",";
                    break;
                case 3:
                    tempStr = awards[0] + ":" + awards[1] + ",";
                    break;
            }
            str += tempStr;
        }

        str = str.Substring(0, str.Length - 1);
        return str;
    }


    void UpdateTotal()
    {
        txt_awards.text = totalSpar.Obj2StringNumber();
    }

    void UpdateTableView()
    {
        tableView_allRecord.ReloadData(-2, false);
        tableView_myRecord.ReloadData(-2, false);
    }

    /// <summary>
    /// Free draws left: field 3 of the user plan minus tUser.sum, never below 0.
    /// </summary>
    public int freeCount { get; private set; }

    void UpdateCountButton()
    {
        if (freeCount > 0)
        {
            button_free.gameObject.SetActive(true);
            button_play.gameObject.SetActive(false);

            //免費抽獎次數：x
            txt_free.text = Language.Get(48047, new string[] { freeCount.ToString() }, '#');
        }
        else
        {
            button_free.gameObject.SetActive(false);
            button_play.gameObject.SetActive(true);
        }
    }

    int freeTimes;
    int totalSpar;
    /// <summary>
    /// Parses both the "Plan.get" reply and each draw reply. The user plan property is split on
    /// '#'. Field 3 is freeTimes, and fields 4 and 5 are colon pairs whose second part is the
    /// single-draw cost and the ten-draw cost. For example, freeTimes 3 with tUser.sum 5 gives
    /// freeCount 0.
    /// </summary>
    void handlerData(JsonData obj)
    {
        User_plan tUser = DataPort.activity.GetUserPlan(basePlan.id);
        string[] planProperty = tUser.property.ToArray('#');

        freeTimes = int.Parse(planProperty[3]);

        int tCount = freeTimes - tUser.sum;

        freeCount = tCount > 0 ? tCount : 0;

        totalSpar = (int)obj["total"];

        endTime = int.Parse(basePlan.time_e);

        costOne = int.Parse(planProperty[4].ToArray(':')[1]);
        costTen = int.Parse(planProperty[5].ToArray(':')[1]);
        // Any exception while loading the logs is swallowed; the counters set above are kept
        // either way.
        try
        {
            if (obj.Contains("myLog"))
            {
                DataPort.activityYY.planLuckGameLog.Load(obj["myLog"], LuckGameLogType.MY);
            }
            if (obj.Contains("luckLog"))
            {
                DataPort.activityYY.planLuckGameLog.Load(obj["luckLog"], LuckGameLogType.ALL);
            }
            if (obj.Contains("specialLog"))
            {
                DataPort.activityYY.planLuckGameLog.LoadSpecialLog(obj["specialLog"]);
            }
        }
        catch (Exception)
        {
        }
        return;
    }
    void TimerAdd()
    {
        // The guard stops repeated SetData calls from stacking a second one-second timer.
        if (!IsInvoking("TimerUpdate"))
        {
            InvokeRepeating("TimerUpdate", 1f, 1f);
        }
    }

    /// <summary>
    /// Remaining time is clamped at 0, so the countdown stops at zero after the end instead of
    /// going negative.
    /// </summary>
    void TimerUpdate()
    {
        int diffTime = endTime - Singleton.Instance.curServerTime;
        diffTime = diffTime > 0 ? diffTime : 0;

        //活動倒計時：x
        txt_time.text = Language.Get(48048, new string[] { Func.dateFormat("d/h/m/s", diffTime) }, '#');
    }

    void UpdateAwards(string awards, int index = -1)
    {
        awardsController.SetAwardsData(awards, index);
    }


    int i = 0;
    void Update()
    {
    }

    #region 
    [SerializeField]
    GameObject btnSkipOn;
    [SerializeField]
    GameObject btnSkipOff;

    /// <summary>
    /// Turns skipping off: saves 0, clears IsSkip and swaps which skip button is visible.
    /// </summary>
    public void OnClickBtnSkipOn()
    {
        SetSkipValue(false);
        awardsController.IsSkip = false;

        SetSkip();
    }

    /// <summary>
    /// The key is the user's uid plus ":LuckyGame". A stored 0 turns skipping off and a stored 1
    /// turns it on. A missing value (-1) turns skipping on and then stores 0.
    /// </summary>
    private void SetSkipStatus()
    {
        int value = PlayerPrefs.GetInt(DataPort.user.GetUser().uid + ":LuckyGame", -1);
        switch (value)
        {
            case 0:
                {
                    OnClickBtnSkipOn();
                }
                break;
            case 1:
                {
                    OnClickBtnSkipOff();
                }
                break;
            case -1:
                {
                    OnClickBtnSkipOff();
                    // Init
                    PlayerPrefs.SetInt(DataPort.user.GetUser().uid + ":LuckyGame", 0);
                }
                break;
        }
    }

    private void SetSkipValue(bool value)
    {
        PlayerPrefs.SetInt(DataPort.user.GetUser().uid + ":LuckyGame", value ? 1 : 0);
    }

    /// <summary>
    /// Turns skipping on: saves 1, sets IsSkip and swaps which skip button is visible.
    /// </summary>
    public void OnClickBtnSkipOff()
    {
        SetSkipValue(true);
        awardsController.IsSkip = true;

        SetSkip();
    }
    /// <summary>
    /// btnSkipOn is shown while skipping is on, and btnSkipOff while it is off.
    /// </summary>
    private void SetSkip()
    {
        btnSkipOn.SetActive(awardsController.IsSkip);
        btnSkipOff.SetActive(!awardsController.IsSkip);
    }
    #endregion

    public int costOne { get; private set; }
    public int costTen { get; private set; }
    public void OnClickBtnOneTime()
    {
        // A past end time stops the draw and shows text 48049.
        if (endTime - Singleton.Instance.curServerTime < 0)
        {
            // 活動未開始或已結束
            DataPort.tip.ViewSys(Language.Get(48049, null, '#'), false);
            return;
        }

        if (freeCount > 0)
        {
            CallForOneTime();
        }
        else
        {
            // 很遺憾~ 沒有免費次數囉！
            string msg = Language.Get(48050, new string[] { costOne.Obj2StringNumber() }, '#');
            // Without free draws, the player first confirms the shown cost; the spar balance is
            // checked only after they confirm.
            DataPort.tip.ViewAnswer(msg, () =>
            {
                if (DataPort.user.data.spar >= costOne)
                {
                    CallForOneTime();
                }
                else
                {
                    //钻石不够
                    DataPort.tip.ViewSys(Language.Get(48051, null, '#'), false);
                }
            }, null);
        }
    }

    /// <summary>
    /// A single draw animates only the first index in "nums". The completion callback releases the
    /// input block set when the reply arrived.
    /// </summary>
    public void AwardsControllerOnePlayAnimation(JsonData data)
    {
        string tempData = (string)data["nums"];
        string[] results = tempData.ToArray(',');

        awardsController.Run(int.Parse(results[0]), () =>
        {
            DataPort.tip.ViewUnblock();
            OnAnimationComplete(data);
        });
    }

    /// <summary>
    /// Shared finish for single draws and ten-draws. It shows the awards, parses the reply again to
    /// refresh free count, total and logs, then updates the buttons and both tables.
    /// </summary>
    public void OnAnimationComplete(JsonData data)
    {
        DataPort.tip.ViewUnblock();
        OpenAwards(data);

        handlerData(data);

        UpdateTotal();

        UpdateCountButton();

        UpdateTableView();
    }

    /// <summary>
    /// Pairs each comma-separated "wheelAwards" entry with the "types" entry at the same position.
    /// The popup's "type" is 1 when more than two awards arrived and 0 otherwise. The parent
    /// transform depends on activityYYType; any other type leaves it null.
    /// </summary>
    private void OpenAwards(JsonData data)
    {

        IDictionary jsonDict = data;
        Dictionary<string, object> tData = new Dictionary<string, object>();
        List<LuckyGameTipCellVo> list = new List<LuckyGameTipCellVo>();
        if (jsonDict.Contains("wheelAwards"))
        {
            string results = (string)data["wheelAwards"];
            string[] temps = results.ToArray(',');

            string Types = (string)data["types"];
            string[] temType = Types.ToArray(',');
            for (int i = 0; i < temps.Length; i++)
            {
                LuckyGameTipCellVo vo = new LuckyGameTipCellVo();
                vo.award = temps[i];
                vo.type = int.Parse(temType[i]);
                list.Add(vo);
            }
        }

        tData.Add("type", list.Count > 2 ? 1 : 0);

        tData.Add("data", list);

        tData.Add("OnClickAction", OnClickAction);

        tableView_myRecord.ReloadData(-2, false);
        Transform parent = null;
        switch (VersionInit.Instance.versionVo.activityYYType)
        {
            case VersionEnum.ActivityYYType.Guandan:
                {
                    parent = ActivityYYSpecialPanelController.Instance.transform;
                }
                break;
            case VersionEnum.ActivityYYType.TexasPoker:
                {
                    parent = UIController.instance.canvasFront.transform;
                }
                break;
        }

        UIViewSwitcher.LoadToState(
        viewParent: parent,
        viewPath: "TipLuckyGameAwards",
        state: ViewState.Show,
        data: tData,
        onLoadComplete: (GameObject o) =>
        {

        });
    }

    #region 再次抽獎

    Action<int> OnClickAction;

    private void OnClickOnceAgain(int d)
    {
        switch (d)
        {
            case 0:
                CallForOneTime();
                break;
            case 1:
                OnClickCallForTenTime();
                break;
            default:
                break;
        }
    }
    #endregion

    #region 單抽

    private void CallForOneTime()
    {
        JsonData jd = new JsonData();
        jd["type"] = 0;
        jd["pid"] = basePlan.id;
        // Input is blocked when the reply arrives, before the marker starts, and is released in
        // the animation callback.
        SocketController.api("Plan.getWheelPrize", jd, (JsonData d) =>
        {
            DataPort.tip.ViewBlock();
            AwardsControllerOnePlayAnimation(d);
        });
    }
    #endregion

    #region 十抽
    int count;
    public void OnClickBtnTenTime()
    {
        if (endTime - Singleton.Instance.curServerTime < 0)
        {
            // 活動未開始或已結束
            DataPort.tip.ViewSys(Language.Get(48049, null, '#'), false);
            return;
        }
        string msg = Language.Get(48052, new string[] { costTen.Obj2StringNumber() }, '#');
        DataPort.tip.ViewAnswer(msg, () =>
        {
            if (DataPort.user.data.spar >= costTen)
            {
                OnClickCallForTenTime();
            }
            else
            {
                //钻石不够
                DataPort.tip.ViewSys(Language.Get(48051, null, '#'), false);
            }
        }, null);
    }

    int sparAwards;


    void OnClickCallForTenTime()
    {
        JsonData jd = new JsonData();
        jd["type"] = 1;
        jd["pid"] = basePlan.id;
        // The reply is kept in tenData so OnAnimationTenComplete can show it once the last run
        // ends.
        SocketController.api("Plan.getWheelPrize", jd, (JsonData d) =>
        {
            tenData = d;
            DataPort.tip.ViewBlock();
            AwardsControllerTenPlayAnimation(d);
        });
    }
    /// <summary>
    /// With skipping off, every index is queued and played in turn. With skipping on, the queue is
    /// not refilled and only the first index goes to Run, which completes immediately.
    /// </summary>
    void AwardsControllerTenPlayAnimation(JsonData jd)
    {
        string allResults = (string)jd["nums"];
        string[] temps = allResults.ToArray(',');
        if (!awardsController.IsSkip)
        {
            listTenData.Clear();
            foreach (string tempT in temps)
            {
                listTenData.Add(int.Parse(tempT));
            }

            OpenTenAwards(jd);
        }
        else
        {
            awardsController.Run(int.Parse(temps[0]), OnAnimationTenComplete);
        }

    }

    JsonData tenData;

    void OpenTenAwards(JsonData data)
    {
        // The first index is removed before it runs, so OnAnimationTenComplete sees only the
        // remaining ones.
        int first = listTenData[0];
        listTenData.RemoveAt(0);
        awardsController.Run(first, OnAnimationTenComplete);
    }

    List<int> listTenData = new List<int>();

    /// <summary>
    /// Each completion schedules the next queued index after a one-second pause. When the queue is
    /// empty, the stored ten-draw reply is shown, so ten indices give ten runs and one result
    /// popup.
    /// </summary>
    void OnAnimationTenComplete()
    {
        if (listTenData.Count > 0)
        {
            // The index is read before RemoveAt and handed to the coroutine, so removing it right
            // afterwards does not change which index runs.
            StartCoroutine(DelayRun(listTenData[0], OnAnimationTenComplete));
            listTenData.RemoveAt(0);
        }
        else
        {
            OnAnimationComplete(tenData);
        }
    }

    IEnumerator DelayRun(int v, Action onAnimationTenComplete)
    {
        yield return new WaitForSeconds(1);
        awardsController.Run(v, OnAnimationTenComplete);
    }

    #endregion

    #region Test

    /// <summary>
    /// Pushes one numbered dummy line to the banner through Instance; the field i supplies and
    /// advances the number.
    /// </summary>
    public void OnClickTestOne()
    {
        if (Instance != null)
        {
            List<LuckyGameRunningMessageVo> tListData = new List<LuckyGameRunningMessageVo>();
            LuckyGameRunningMessageVo vo = new LuckyGameRunningMessageVo();
            vo.content = "test One+" + i;
            i++;
            tListData.Add(vo);

            Instance.runningMessageController.InsertData(tListData);
        }
    }

    /// <summary>
    /// Pushes two consecutively numbered dummy lines in a single insert.
    /// </summary>
    public void OnClickTestTwo()
    {
        if (Instance != null)
        {
            List<LuckyGameRunningMessageVo> tListData = new List<LuckyGameRunningMessageVo>();
            LuckyGameRunningMessageVo vo = new LuckyGameRunningMessageVo();
            vo.content = "test two 1 +" + i;
            i++;
            tListData.Add(vo);

            vo = new LuckyGameRunningMessageVo();
            vo.content = "test two 2 +" + i;

            i++;
            tListData.Add(vo);

            Instance.runningMessageController.InsertData(tListData);
        }
    }
    #endregion

    #region 說明

    /// <summary>
    /// Opens the explanation popup on the front canvas, passing the plan as its data.
    /// </summary>
    public void OnClickInfo()
    {
        UIViewSwitcher.LoadToState(
        viewParent: UIController.instance.canvasFront.transform,
        viewPath: "TipLuckyGameExplain",
        state: ViewState.Show,
        data: basePlan,
        onLoadComplete: (GameObject o) =>
        {

        });
    }

    #endregion

    /// <summary>
    /// Cancels the countdown, drops the stored replies and the callback, sends "Plan.quitWheel",
    /// and clears Instance.
    /// </summary>
    private void OnDestroy()
    {

        if (IsInvoking("TimerUpdate"))
        {
            CancelInvoke("TimerUpdate");
        }


        listTenData.Clear();
        basePlan = null;
        JsonDataOne = null;
        tenData = null;
        OnClickAction = null;

        OnClickClose();
        Instance = null;

    }

    public void OnClickClose()
    {
        JsonData jd = new JsonData();
        SocketController.api("Plan.quitWheel", jd, (JsonData d) =>
        { });
    }
}

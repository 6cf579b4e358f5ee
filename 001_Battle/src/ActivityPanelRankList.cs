/*
 * Shows the ranking activity: three reward cells (fight ranking, guild boss, flowers) and a
 * countdown to the activity's end. Awake publishes the panel through a static Instance and exposes
 * the go-to and claim handlers as delegates. If the activity is missing or over, it shows a tip
 * and destroys itself. Otherwise it asks the server for ranking data, and the reply fills the
 * cells and starts a one-second timer. Claiming a reward asks the server and then refreshes every
 * cell.
 */
using GM;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ActivityPanelRankList : MonoBehaviour {

    [SerializeField] private ActivityRankListCell[] cells;
    [SerializeField] private Text txt_time;
    [SerializeField] public Sprite[] spr_icon;


    /// <summary>
    /// Static handle to the live panel; set in Awake and cleared in OnDestroy.
    /// </summary>
    public static ActivityPanelRankList Instance;


    /// <summary>
    /// Default handlers are assigned in Awake and nulled in OnDestroy.
    /// </summary>
    public System.Action<ActivityRankListType> OnClickGoTo;
    public System.Action<ActivityRankListType> OnClickGood;

    private Base_activity baseData;

    void Awake()
    {
        Instance = this;
        OnClickGoTo = OnBtnClickGoTo;
        OnClickGood = OnBtnClickGood;
        baseData = DataPort.activity.baseActivList.Find(d => d.id == (int)ActivityType.RankList);
        if (baseData == null || baseData.IsEnd)
        {
            DataPort.tip.ViewSys(Language.Get(17015));
            Destroy(gameObject);
        }
        else
        {
            // Nothing is shown until this reply reaches callBack.
            SocketController.api("NewRank.init" , new JsonData() , callBack , true);
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    private void callBack(JsonData obj)
    {
        UpdateCellUI(obj);
        UpDateTime();
    }

    private void UpdateCellUI(JsonData obj)
    {
        JsonData rankList = obj["rankList"];
        // Only the first three entries are used, mapped by position to Fight, GuildBoss and
        // Flower; any further entries are ignored.
        for (int i = 0; i < rankList.Count; ++i)
        {
            if (i == 0)
            {
                ActivityRankListCellVo vo = new ActivityRankListCellVo();
                vo.type = ActivityRankListType.Fight;
                vo.jData = rankList[i];
                cells[0].Data = vo;
            }
            if (i == 1)
            {
                ActivityRankListCellVo vo = new ActivityRankListCellVo();
                vo.type = ActivityRankListType.GuildBoss;
                vo.jData = rankList[i];
                cells[1].Data = vo;
            }
            if (i == 2)
            {
                ActivityRankListCellVo vo = new ActivityRankListCellVo();
                vo.type = ActivityRankListType.Flower;
                vo.jData = rankList[i];
                cells[2].Data = vo;
            }
        }
    }

    void UpDateTime()
    {
        // The guard keeps repeated server replies from starting a second timer.
        if (!IsInvoking("ActivityTime"))
            InvokeRepeating("ActivityTime", 0, 1);
    }

    void ActivityTime()
    {
        int day = baseData.HowDay;
        if (day >= 0)
        {
            int zero = Singleton.Instance.dayZero;
            // The activity ends at midnight after day HowDay counted from dayZero: with HowDay 2
            // the end is dayZero + 3 × 86400 = dayZero + 259200.
            int endTime = zero + (day + 1) * 60 * 60 * 24;
            int time = endTime - Singleton.Instance.curServerTime;
            // Above one day the time is shown in day format, otherwise as h:m:s.
            txt_time.text = Language.Get(17038, new string[] { time > 86400 ? Func.dateFormatDay(time) : Func.dateFormat("h:m:s", time, false, false) });
        }
        else
        {
            // A negative HowDay means the activity is over, so the ended text is shown.
            txt_time.text = Language.Get(17039);
        }
    }

    public void OnBtnClickGoTo(ActivityRankListType type)
    {
        switch (type)
        {
            case ActivityRankListType.Fight:
                if (OpenFunc.IsOpen(BtnFuncCellType.p排行榜))
                {
                    MainController.OpenUI("Ranking", null);
                    MainController.CloseUI("Activity");
                }
                else
                {
                    DataPort.tip.ViewSys(Language.Get(9));
                }
                break;
            case ActivityRankListType.GuildBoss:
                // A gid of 0 means the player has no guild, so the guild boss page cannot be
                // opened.
                if (DataPort.user.data.gid == 0)
                {
                    DataPort.tip.ViewSys(Language.Get(11022));
                    return;
                }
                MainController.OpenUI("GuildMain", null, new GuildJumpVo("GuildBoss", null));
                break;
            case ActivityRankListType.Flower:
                if (OpenFunc.IsOpen(BtnFuncCellType.h好友))
                {
                    TipFlowerRanking.Show();
                    MainController.CloseUI("Activity");
                }
                else
                {
                    DataPort.tip.ViewSys(Language.Get(9));
                }
                break;
            default:
                break;
        }
    }

    public void OnBtnClickGood(ActivityRankListType type)
    {
        // Status 0 sends the claim request, status 1 shows a tip, and any other status does
        // nothing.
        switch (DataPort.newRank.userNewRank.GetStatus((int)type))
        {
            case 0:
                JsonData jd = new JsonData();
                jd["type"] = (int)type;
                SocketController.api("NewRank.award_NewRank", jd, OnGoodCallBack, true);
                break;
            case 1:
                DataPort.tip.ViewSys(Language.Get(17047));
                break;
        }
    }

    private void OnGoodCallBack(JsonData obj)
    {
        if (obj != null && obj.Keys.Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
        }
        // Every cell is refreshed, not only the one that was claimed.
        foreach (ActivityRankListCell cel in cells)
        {
            cel.UpdateGood();
        }
    }

    public void OnClickOpenAwards()
    {
        MainController.OpenUI("RankListAwardInfo", MainController.ContainerFrontTop, null, callBack: delegate (GameObject o)
        {
            UIView view = o.GetComponent<UIView>();
            // The panel hides while the award info view is shown and comes back when that view
            // hides.
            view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
            {
                SetUIVisible(true);
            });
            view.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(() =>
            {
                SetUIVisible(false);
            });
        });
    }

    private void SetUIVisible(bool value)
    {
        gameObject.SetActive(value);
    }

    void OnDestroy()
    {
        OnClickGoTo = null;
        OnClickGood = null;
        if (IsInvoking("ActivityTime"))
            CancelInvoke("ActivityTime");
        // Clears the static handle so later code does not reach a destroyed panel.
        Instance = null;
            
    }
}

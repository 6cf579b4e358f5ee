/*
 * Shows an activity as a table of reward tiers, each with a required amount, a prize and a claim
 * state. SetContent asks the server for the plan, then SetData fills the header texts and rebuilds
 * the tier list from the user plan's property text and claim states. It then sorts the list and
 * reloads the table. onValueChangedUserPlan rebuilds the same list when the activity data reports
 * a user plan change, and a currency change while the panel is enabled re-runs SetContent. Table
 * delegates are set once, and ActivityYYPanelSumCell draws each row.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ActivityYYPanelSum : DataListController<ActivityYYSumData>
{
    #region 成员变量
    [SerializeField]
    private Text txt_Ctime;
    [SerializeField]
    private Text txt_Cnum;
    [SerializeField]
    private Text txt_Title;
    [SerializeField]
    private Text txt_Info;       //活动说明文本

    [SerializeField]
    private RectTransform rectBg;
    [SerializeField]
    private Image imgBg;
    [SerializeField]
    private Sprite[] imgSpr;
    [SerializeField]
    Button btnCharge;
    [SerializeField]
    private RectTransform[] prefTr;

    #endregion
    protected override void Awake()
    {
        base.Awake();
        // Subscribed for the panel's whole life and removed in OnDestroy.
        DataPort.activity.onValueChangedUserPlan += onValueChangedUserPlan;
    }
    private void OnEnable()
    {
        // Paired with OnDisable so the handler runs only while the panel is shown.
        DataPort.user.GetUser().OnSparChange += CloseRecharge;

    }
    private void OnDisable()
    {
        DataPort.user.GetUser().OnSparChange -= CloseRecharge;
    }
    /// <summary>
    /// Rebuilds the tier rows as SetData does, but leaves the header texts untouched and reloads
    /// with different arguments.
    /// </summary>
    private void onValueChangedUserPlan(User_plan obj)
    {
        listData = new List<ActivityYYSumData>();
        userPlan = DataPort.activity.GetUserPlan(basePlan.id);
        string[] tierLines = userPlan.property.ToArray('\n');
        for (int i = 0; i < tierLines.Length; i++)
        {
            ActivityYYSumData item;
            string[] tierParts = tierLines[i].ToArray('#');
            item = new ActivityYYSumData();
            item.titleStr = tierParts[2];
            item.prizeStr = tierParts[1];
            item.needMomey = int.Parse(tierParts[0]);
            item.curMomey = userPlan.sum;
            item.getStatus = int.Parse(userPlan.gets[i]);

            item.pid = basePlan.id;
            item.index = i + 1;
            listData.Add(item);
        }
        dataList = listData;
        dataList.Sort(sortLis);
        tbView.ReloadData(-1, true);
    }

    #region 方法
    private Base_plan basePlan;
    private List<ActivityYYSumData> listData;
    private User_plan userPlan;
    UIView uiView;
    System.Action callBack;
    public void SetContent(Base_plan _basePlan, System.Action _callBack = null)
    {
        basePlan = _basePlan;
        // A null callback keeps the one passed earlier, so the refresh from CloseRecharge does not
        // drop it.
        if (_callBack != null) { callBack = _callBack; }

        var jsonData = new JsonData();
        jsonData["pid"] = basePlan.id;
        SocketController.api("Plan.get", jsonData, d =>
        {
            // The panel is shown only after the server has answered.
            this.gameObject.SetActive(true);
            this.SetData();
        });


    }
    /// <summary>
    /// 设置内容
    /// </summary>
    private void SetData()
    {
        listData = new List<ActivityYYSumData>();
        userPlan = DataPort.activity.GetUserPlan(basePlan.id);
        // Seconds until the plan ends; above one day the text uses the day format.
        var ltm = int.Parse(basePlan.time_e) - Singleton.Instance.curServerTime;
        txt_Ctime.text = Language.Get(48005, ltm > 86400 ? Func.dateFormatDay(ltm) : Func.dateFormat("h:m:s", ltm));
        txt_Cnum.text = userPlan.sumNote;
        if (txt_Title != null)
            txt_Title.text = basePlan.name;
        txt_Info.text = userPlan.info;
        btnCharge.gameObject.SetActive(basePlan.btn == 1);//设置充值按钮显示

        // pic is one-based: pic 1 picks imgSpr[0].
        imgBg.sprite = imgSpr[basePlan.pic - 1];//设置图片背景
        if (rectBg != null && rectBg.gameObject.activeSelf)
        {
            // For other languages the title backdrop is the rendered text width plus 130.
            // Otherwise it is 80 plus 37 per character, so a 4-character name gives 228.
            if (VersionInit.Instance.versionVo.languageType == VersionEnum.LanguageType.OTHER)
            {
                rectBg.SetWdith(txt_Title.preferredWidth + 130);
            }
            else
                rectBg.SetWdith(80 + 37 * basePlan.name.Length);
        }
        // Each line is one tier: '#' field 0 is the required amount, 1 the prize string and 2 the
        // title. The claim state comes from gets at the same position, so gets needs one entry per
        // line. index is the 1-based position sent when claiming.
        string[] tierLines = userPlan.property.ToArray('\n', true, false);
        for (int i = 0; i < tierLines.Length; i++)
        {
            ActivityYYSumData item;
            string[] tierParts = tierLines[i].ToArray('#', true, false);
            item = new ActivityYYSumData();
            item.titleStr = tierParts[2];
            item.prizeStr = tierParts[1];
            item.needMomey = int.Parse(tierParts[0]);
            item.curMomey = userPlan.sum;
            item.getStatus = int.Parse(userPlan.gets[i]);

            item.pid = basePlan.id;
            item.index = i + 1;
            listData.Add(item);
        }
        SetHeight();
        dataList = listData;
        // The sorted list is what the table delegates read.
        dataList.Sort(sortLis);
        tbView.ReloadData(-2, true);
    }
    /// <summary>
    /// 排序
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    int sortLis(ActivityYYSumData a, ActivityYYSumData b)
    {
        // Puts claimable tiers (state 1) first, then state 0, then all other states. Within states
        // 0 and 1 the smaller required amount comes first. For example, (0,100), (1,500), (2,50)
        // sort as (1,500), (0,100), (2,50).
        if (a.getStatus == 0)
        {
            if (b.getStatus == 0)
            {
                if (a.needMomey < b.needMomey)
                {
                    return -1;
                }
                else if (a.needMomey > b.needMomey)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else if (b.getStatus == 1)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        else if (a.getStatus == 1)
        {
            if (b.getStatus == 0)
            {
                return -1;
            }
            else if (b.getStatus == 1)
            {
                if (a.needMomey < b.needMomey)
                {
                    return -1;
                }
                else if (a.needMomey > b.needMomey)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return -1;
            }
        }

        // Here a has another state: it goes after any tier in state 0 or 1 and ties with other
        // states.
        if (b.getStatus == 0 || b.getStatus == 1)
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// 设置cell高度
    /// </summary>
    private void SetHeight()
    {
        // All rows use a fixed height of 182.
        cellHeight = 182;
    }
    #endregion

    protected override void OnNewCell(RectTransform cell, int i)
    {
        base.OnNewCell(cell, i);
    }
    protected override void SetTableView()
    {
        // Delegates are assigned only once per panel.
        if (isSetTableView) return;
        tbView.delegateNumberOfCells = (t) =>
        {
            return dataList.Count;
        };
        tbView.delegateSizeOfIndex = (t, i) =>
        {
            return cellHeight;
        };
        tbView.delegateTransformOfIndex = (t, i) =>
        {
            RectTransform cell = t.DequeueReusabelCell(i);
            // Only newly cloned cells go through OnNewCell; every cell, reused or new, is redrawn
            // by OnUpdateCell.
            if (cell == null)
            {
                cell = Instantiate(GetPrefabCell());
                OnNewCell(cell, i);
            }

            OnUpdateCell(cell, i);
            return cell;
        };
        isSetTableView = true;
    }

    private RectTransform GetPrefabCell()
    {
        RectTransform cell;
        cell = prefabCell;
        return cell;
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        ActivityYYPanelSumCell t = cell.GetComponent<ActivityYYPanelSumCell>();
        t.SetContent(this.dataList[i]);
    }

    public void OnClickCloseUI()
    {
        this.gameObject.SetActive(false);
        // The callback runs after hiding, and then the activity controller, if present, is
        // refreshed.
        if (callBack != null) { callBack(); }
        if (ActivityYYController.Instance != null)
            ActivityYYController.Instance.SetContent(true);
    }

    /// <summary>
    ///充值界面
    /// </summary>
    public void OnClickRecharge()
    {
        MainController.OpenUI("Charge", null, null, true, false, o => { });
    }
    /// <summary>
    /// 关闭充值界面
    /// </summary>
    private void CloseRecharge()
    {
        // Requests the plan again so amounts and claim states reflect the new currency balance.
        this.SetContent(basePlan);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the callback and detaches the handler subscribed in Awake.
        this.callBack = null;
        DataPort.activity.onValueChangedUserPlan -= onValueChangedUserPlan;
    }

}
/// <summary>
/// One tier row: title and prize text, required and current amount, claim state, plan id and
/// 1-based tier index.
/// </summary>
public class ActivityYYSumData
{
    public string titleStr;
    public string prizeStr;
    public int needMomey;
    /// <summary>
    /// 0 shows a greyed claim button, 1 an active one, and other values the completed mark.
    /// </summary>
    public int getStatus;
    public int curMomey;

    public int pid;//计划书id
    public int index;//领取索引

}

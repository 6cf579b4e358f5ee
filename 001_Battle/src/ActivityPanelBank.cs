/*
 * Runs the deposit ("bank") activity panel: a seven-day deposit plan shown as a scrolling list,
 * and a one-time deposit that pays out after a waiting period. Awake finds the activity's config
 * and starts a one-second countdown, while setData asks the server for the player's bank state.
 * Every server reply (init, deposit, claim) goes through callback. That method recomputes the
 * claim time, rebuilds the list cells, refills both option lists and toggles which section and
 * buttons are visible. All of these read the shared DataPort.activity.userBank record, so they
 * depend on the server having updated it before the reply arrives.
 */
using GM;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// List controller that shows one UserActivityBank row for each day of the seven-day plan.
/// </summary>
public class ActivityPanelBank : DataListController<UserActivityBank> {
    [SerializeField]
    private Text titleTxt;
    [SerializeField]
    private Text depositTxt;
    [SerializeField]
    private Dropdown dropDownSeven;
    [SerializeField]
    private RectTransform dropDownRSeven;
    [SerializeField]
    private Dropdown dropDownSeven2;
    [SerializeField]
    private RectTransform dropDownRSeven2;
    [SerializeField]
    private Dropdown dropDownOnce;
    [SerializeField]
    private RectTransform dropDownROnce;
    [SerializeField]
    private GameObject firstCont;
    [SerializeField]
    private GameObject sevenCont;
    [SerializeField]
    private GameObject firstContDay7;
    [SerializeField]
    private Text timeTxt;
    [SerializeField]
    private Text timeActivityTxt;
    [SerializeField]
    private Button btnSaveOnce;
    [SerializeField]
    private Button btnGetOnce;
    [SerializeField]
    private Text txtGetOnceSpar;
    // [private] Attribute start
    // 下拉框每个选项的高度
    private float dropDownCellHeight = 70f;
    // 活动数据
    private Base_activity baseAcitvity;
    // 配置假期可选返利
    private string[] sparArr;
    // 领取时间
    private int getTime;
    // 活动倒计时
    private int timeEnd;
    private int timeActivityEnd;
    /// <summary>
    /// Kept across refreshes so rows are overwritten in place rather than appended again.
    /// </summary>
    private List<UserActivityBank> userBankList = new List<UserActivityBank>();
    // [private] Attribute end

    // [protected] Function start
    protected override void Awake() {
        // If no Bank activity is configured, the panel shows a tip and destroys itself, returning
        // before the countdown is started.
        base.Awake();
        baseAcitvity = DataPort.activity.baseActivList.Find(
                               p => p.id == (int)ActivityType.Bank);
        // Having no activity, could not show this controller.
        if (baseAcitvity == null) {
            DataPort.tip.ViewSys(Language.Get(17015));
            UnityEngine.Object.Destroy(this.gameObject);
            return;
        }
        // Parsed here but setUserActivityBank parses the same config field again on each refresh.
        sparArr = StringExtensions.ToArray(baseAcitvity.propertyDataSeven["getSpar"].ToString());
        titleTxt.text = Language.Get(17036);
        timeTxt.text = string.Empty;
        // Time.
        InvokeRepeating("BankTime", 0, 1f);
    }
    // [private] Function start
    private void BankTime() {
        // The `timeEnd > 0` clause lets the block run one more tick after the claim time passes,
        // so the label reaches zero instead of freezing on one second.
        if (getTime >= Singleton.Instance.curServerTime || timeEnd > 0) {
            timeEnd = Mathf.Max(0, getTime - Singleton.Instance.curServerTime);
            timeTxt.text = Language.Get(17037, new string[] { Func.dateFormat("h:m:s", timeEnd, false, false) });
            // Clears the text on the first tick at or past the arrival second. After that the
            // branch is skipped and the text stays empty.
            if (timeEnd == 0) {
                timeTxt.text = string.Empty;
            }
        }

        if (DataPort.activity.bankTime >= Singleton.Instance.curServerTime || timeActivityEnd > 0) {
            // Remaining activity time is clamped at 0; above 86400 seconds (one day) it is shown
            // in day format, otherwise as h:m:s.
            timeActivityEnd = Mathf.Max(0, DataPort.activity.bankTime - Singleton.Instance.curServerTime);
            timeActivityTxt.text = Language.Get(17037, new string[] {
            timeActivityEnd > 86400 ? Func.dateFormatDay(timeActivityEnd) : Func.dateFormat("h:m:s", timeActivityEnd, false, false) });
            if (timeActivityEnd == 0) {
                // Shows the ended text on the first tick at or past bankTime; later ticks skip the
                // branch entirely.
                timeActivityTxt.text = Language.Get(17039);
            }
        }
    }

    protected override void OnUpdateCell(RectTransform cell, int i) {
        ActivityCellBank scell = cell.GetComponent<ActivityCellBank>();
        scell.setData(dataList[i], i);
        // Cells are reused by the list, so the callback is attached only once per cell to avoid
        // stacking handlers.
        if (scell.callBack == null) {
            scell.callBack = cellCallBack;
        }
    }
    private void cellCallBack(JsonData obj){
        // A cell action refreshes only the rows and the deposit text, not the option lists or
        // section visibility.
        setUserActivityBank(obj, false);
        updateStatus();
    }

    /// <summary>
    /// 请求数据后再开启界面，避免界面先开启后，才显示界面数据有迟疑的效果
    /// </summary>
    public void setData() {
        JsonData sendData = new JsonData();
        // The panel fills itself only when this reply arrives at callback.
        SocketController.api("Activity_bank.Init", sendData, callback);
    }
    private void callback(JsonData obj){
        DateTime curDateTime = Func.GetTime(DataPort.activity.userBank.firstTime.ToString());
        int year = curDateTime.Year;
        int month = curDateTime.Month;
        int day = curDateTime.Day;
        DateTime ndateTime = new DateTime(year, month, day, 0, 0, 0);
        // Assuming nmtime is midnight of firstTime's day in the same time base, intervalTime is
        // the seconds since that midnight.
        long nmtime = Func.ConvertDateTime2Long(ndateTime);
        // 判断日期的那个时间是一天的第几秒
        long intervalTime = DataPort.activity.userBank.firstTime - nmtime;
        // 领取时间为24h后
        getTime = DataPort.activity.userBank.firstTime + 86400 - int.Parse(intervalTime.ToString());


        // Runs before setOptions and SetBankStatus, which depend on the refreshed deposit values.
        setUserActivityBank(obj);
        updateStatus();

        setOptions();
        setOptionsOnce();
        
        SetBankStatus();
    }

    #region [private] 设置商标状态

    /// <summary>
    /// 设置商标状态
    /// </summary>
    private void SetBankStatus() {
        // Resets everything to the "nothing deposited" layout first; the branches below then
        // switch on only what applies.
        firstCont.SetActive (false);
        sevenCont.SetActive (false);
        btnGetOnce.gameObject.SetActive (false);
        btnSaveOnce.gameObject.SetActive (true);
        dropDownSeven2.enabled = true;
        // 置灰下拉框
        Func.SetGrey (firstContDay7, false);

        // 七日存入状态确认
        if (DataPort.activity.userBank.deposit != 0) {
            sevenCont.SetActive (true);
        } else if (DataPort.activity.userBank.onceDeposit != 0) {
            // 一次投入状态
            firstCont.SetActive (true);
            Func.SetGrey (firstContDay7);

            btnSaveOnce.gameObject.SetActive (false);
            btnGetOnce.gameObject.SetActive (true);
            // Disabling this list makes deposit() return immediately, so the seven-day plan cannot
            // be started while a one-time deposit is held.
            dropDownSeven2.enabled = false;
            timeTxt.text = string.Empty;

            if (getTime >= Singleton.Instance.curServerTime) {
                timeEnd = getTime - Singleton.Instance.curServerTime;
                timeTxt.text = Language.Get (17037, new string[] { Func.dateFormat ("h:m:s", timeEnd, false, false) });
            }

            // Payout is deposit plus rate times deposit, with the bonus truncated: rate 0.2 and
            // deposit 500 give (int)100 + 500 = 600.
            int giftsSpar = (int)(float.Parse (baseAcitvity.propertyDataOnce ["getSpar"].ToString ()) * DataPort.activity.userBank.onceDeposit)
                + DataPort.activity.userBank.onceDeposit;
            txtGetOnceSpar.text = giftsSpar.ToString ();
        } else{
            firstCont.SetActive (true);
        }
    }
    #endregion

    #region [private] 刷新数据
    private void updateStatus() {
        depositTxt.text = Language.Get(17040, new string[] { Func.Obj2StringNumber(DataPort.activity.userBank.deposit) });
    }
    private void setUserActivityBank(JsonData obj, bool isSlide = true) {
        // One row per entry in status; awards and the getSpar rates are indexed the same way, so
        // they must be at least as long.
        int bankLength = DataPort.activity.userBank.status.Length;
        UserActivityBank bank;
        string[] giftsSpar = StringExtensions.ToArray(baseAcitvity.propertyDataSeven["getSpar"].ToString());


        for (int i = 0; i < bankLength; i++) {
            bank = new UserActivityBank();
            bank.id = i + 1;
            bank.status = int.Parse(DataPort.activity.userBank.status[i]);
            bank.award = int.Parse(DataPort.activity.userBank.awards[i]);
            bank.earningsPercent = float.Parse(giftsSpar[i]);
            bank.deposit = DataPort.activity.userBank.deposit;
            bank.earningsPercent = float.Parse(giftsSpar[i]);

            // On the first fill the list grows by Add; on later refreshes of the same length each
            // row is replaced by index.
            if (userBankList.Count >= bankLength) {
                userBankList[i] = bank;
            } else {
                userBankList.Add(bank);
            }
        }
        // Reload makes the list redraw through OnUpdateCell.
        dataList = userBankList;
        Reload();
    }
    #endregion

    #region [private] 设置7天存储下拉框
    private void setOptions() {
        int min = int.Parse(baseAcitvity.propertyDataSeven["minSpar"].ToString());
        int max = int.Parse(baseAcitvity.propertyDataSeven["maxSpar"].ToString());
        // Only the room left under the cap is offered, in steps of min: with min 100, max 1000 and
        // deposit 300, mathMax is 700, count is 7 and the options are 100 to 700.
        int mathMax = max - DataPort.activity.userBank.deposit;
        int count = mathMax / min;
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        Dropdown.OptionData op;
        if (count > 0) {
            for (int i = 0; i < count; i++)
            {
                op = new Dropdown.OptionData();
                int num = min * (i + 1);
                op.text = string.Empty + Func.Obj2StringNumber(num);
                options.Add(op);
            }
        }else{
            op = new Dropdown.OptionData();
            op.text = string.Empty + Func.Obj2StringNumber(min);
        }


        // Both seven-day lists share the same option list.
        dropDownSeven.options = options;
        dropDownSeven2.options = options;
        // With no room left the lists are disabled, which also makes deposit() return silently for
        // the list with status 1.
        if (options.Count < 1) {
            dropDownSeven.enabled = false;
            dropDownSeven2.enabled = false;
        } else {
            // With 7 options each popup is 7 × 70 = 490 pixels tall.
            dropDownRSeven.SetHeight(dropDownCellHeight * options.Count);
            dropDownRSeven2.SetHeight(dropDownCellHeight * options.Count);
        }

        dropDownSeven.value = 0;
        dropDownSeven2.value = 0;
    }
    #endregion

    #region [private] 设置一次缴费选项
    private void setOptionsOnce() {
        int min = int.Parse(baseAcitvity.propertyDataOnce["minSpar"].ToString());
        int max = int.Parse(baseAcitvity.propertyDataOnce["maxSpar"].ToString());
        int mathMax = max - DataPort.activity.userBank.onceDeposit;
        int count = mathMax / min;

        // Once a one-time deposit exists no amounts are offered, so the list ends up disabled
        // below.
        if (DataPort.activity.userBank.onceDeposit > 0) count = 0;

        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        Dropdown.OptionData op;


        if (count > 0) {
            for (int i = 0; i < count; i++) {
                op = new Dropdown.OptionData();
                op.text = string.Empty + min * (i + 1);
                options.Add(op);
            }
        }
        else {
            op = new Dropdown.OptionData ();
            op.text = string.Empty;
        }


        dropDownOnce.options = options;
        // Re-enabled on every refresh so the list works again once the one-time deposit is gone.
        dropDownOnce.enabled = true;
        if (options.Count < 1)
        {
            dropDownOnce.enabled = false;
        }
        else {
            dropDownROnce.SetHeight(dropDownCellHeight * options.Count);
        }
        dropDownOnce.value = 0;



        if (DataPort.activity.userBank.onceDeposit > 0) {
            // Set after value = 0 so the caption shows the amount already deposited rather than an
            // empty selection.
            dropDownOnce.captionText.text = string.Empty + DataPort.activity.userBank.onceDeposit;
        }
    }
    #endregion

    #region [private] 月存储
    /// <summary>
    /// 月存储
    /// </summary>
    /// <param name="status"></param>
    public void deposit(int status) {
        // 已经存储则无法再次存储
        if (!dropDownSeven2.enabled) {
            // This list is disabled by SetBankStatus during a one-time deposit or by setOptions
            // when no amounts remain; either way the click is ignored.
            return;
        }
        // 已达到最大存储 无法继续存储
        if (DataPort.activity.userBank.deposit >= int.Parse(baseAcitvity.propertyDataSeven["maxSpar"].ToString()))
        {
            DataPort.tip.ViewSys(Language.Get(17041));
            return;
        }

        // 报名VIP
        if (int.Parse(baseAcitvity.propertyDataSeven["openVip"].ToString()) > DataPort.user.data.vip)
        {
            DataPort.tip.ViewSys(Language.Get(17042));
            return;
        }

        JsonData request = new JsonData();



        int addSpar = 0;
        // status picks which list's selection is sent: 1 reads dropDownSeven2, any other value
        // reads dropDownSeven.
        if (status == 1) {
            // The option text is formatted by Obj2StringNumber, so it is converted back with
            // str2NumberInt before sending.
            addSpar = Func.str2NumberInt(dropDownSeven2.options[dropDownSeven2.value].text);
            request["addSpar"]  = addSpar.ToString();
        } else {
            addSpar = Func.str2NumberInt(dropDownSeven.options[dropDownSeven.value].text);
            request["addSpar"]  = addSpar.ToString();
        }
        // 1每天 只针对每日资源返存 其他类型无此参数 表示存储操作
        request["type"] = 1;

        // The reply reuses callback, so the whole panel refreshes after a deposit.
        SocketController.api("Activity_bank.Desposit", request, callback);
    }
    #endregion

    #region [private] 一次性存储
    /// <summary>
    /// 一次性存储
    /// </summary>
    public void depositOnce () {
        // A running seven-day deposit blocks the one-time deposit; the reverse block is done by
        // disabling dropDownSeven2.
        if (DataPort.activity.userBank.deposit > 0) {
            DataPort.tip.ViewSys(Language.Get (17043));
            return;
        }

        JsonData request = new JsonData();
        int addSpar = Func.str2NumberInt(dropDownOnce.options [dropDownOnce.value].text);
        request ["addSpar"] = addSpar.ToString ();
        // 0一次 只针对一次性返存 其他类型无此参数 表示存储操作
        request["type"] = 0;

        SocketController.api("Activity_bank.Desposit", request, callback);
    }
    #endregion

    #region [private] 获取收益

    /// <summary>
    /// 一次存储得到收益
    /// </summary>
    public void OnClickGet() {
        // Claiming is refused until the server time reaches getTime, the midnight computed in
        // callback.
        if (getTime > Singleton.Instance.curServerTime) {
            DataPort.tip.ViewSys(Language.Get(17044));
            return;
        }

        JsonData request = new JsonData();
        // 代表一次性的0
        request ["day"] = 0;
        // 每日类型 1、七日类型 0 则表示一次性返存
        request ["type"] = 0;

        SocketController.api("Activity_bank.GetAward", request, getSparCallBack);
    }
    private void getSparCallBack(JsonData obj) {
        // 领取成功后 刷新资源
        if(((IDictionary)obj).Contains ("addWards"))
            DataPort.tip.ViewAwardList (obj["addWards"].ToString ());

        // After any awards are shown, the reply is handled like an init reply so that state and
        // layout refresh.
        callback (obj);
    }
    #endregion

    // [public] Function end
    #region [public] 重载函数

    /// <summary>
    /// 销毁
    /// </summary>
    public override void OnDestroy () {
        base.OnDestroy ();
        // Stops the repeating BankTime started in Awake.
        base.CancelInvoke ();
    }


    #endregion
}

/// <summary>
/// 活动银行每日存储数据
/// </summary>
public class UserActivityBank {
    /// <summary>
    /// 7天存储 第一天从1开始
    /// </summary>
    public int id;
    /// <summary>
    /// 存储时长后 -1 : 23h未到存储时长   0:可领取  >0 领取状态
    /// </summary>
    public int status;
    /// <summary>
    /// 存储数量
    /// </summary>
    public int deposit;
    /// <summary>
    /// 领取状态 0 不可领取状态 1 可领取状态 2 已领取状态
    /// </summary>
    public int award ;
    /// <summary>
    /// 收益比例
    /// </summary>
    public float earningsPercent = 0.1f;
}

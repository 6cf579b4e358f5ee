/*
 * Two Unity panels run a spinning-wheel prize draw against the server. ActivTurnDisc loads the
 * wheel with Plan.initBetting and fills its cells from the player's award strings. The player may
 * pick a cell, spins for free or for spar through Plan.lottery, and the pointer is animated
 * through TurnTable before win or lose feedback is shown; a one-second timer also requests a wheel
 * reset when its countdown runs out. ActivTurnDiscNew reads its cells from bp.property, counts
 * down to the activity's end and spins through Plan.SecretTurntable_Prize, with an optional
 * skip-animation toggle. In both, Data must be set by OnBeforeShow or SetData before any request,
 * because every call sends Data.bp.id; isRefresh and noClickObj together freeze the panel while a
 * spin result plays out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DB;
using LitJson;
using DG.Tweening;
using TMPro;
using M.Common;

///<summary>
///转盘抽奖活动
///</summary>
public class ActivTurnDisc: UIViewController<ActivTurnDiscVoNew>
{
    [SerializeField] Text txtTime;
    [SerializeField] TextMeshProUGUI txtRefresh;
    [SerializeField] Text txtActiv;
    /// <summary>
    /// Cell i matches userData.award[i] and the wheel index the server returns, so the array order
    /// must follow the wheel layout.
    /// </summary>
    [SerializeField] ActivCellTurnDisc[] listDiscCell;
    [SerializeField] Transform point;
    [SerializeField] TurnTable run;
    /// <summary>
    /// A blocking overlay that is active from the start of a spin until its win or lose sequence
    /// finishes.
    /// </summary>
    [SerializeField] GameObject noClickObj;
    [SerializeField] Button btnFree;
    [SerializeField] Button btnSpar;
    [SerializeField] Toggle toggle;
    [SerializeField] GameObject tipDialog;
    [SerializeField] Text txtTiupInfo;
    [SerializeField] GameObject LoseTip;
    [SerializeField] RectTransform finger;
    /// <summary>
    /// setFace shows exactly one of these; indices 0 to 3 are used (2 after a loss, 3 after a win).
    /// </summary>
    [SerializeField] Image[] faces;
    [SerializeField] DiscLightManage lightManage;

    [SerializeField] GameObject tipInfo;
    [SerializeField] Text txtTipSeverInfo;

    [SerializeField] AudioClip soundRun, soundLose, soundWin;

    private string allAward;
    /// <summary>
    /// Server-time second at which the wheel refreshes; -1 means no value is known yet, and
    /// updataTime then shows dashes.
    /// </summary>
    private int time = -1;
    private int refreshTimeCurrTime;
    /// <summary>
    /// Server time of the last reset request; it starts at 0, so the first expired countdown always
    /// gets through the 60-second throttle.
    /// </summary>
    private int lastResetRequestTime;
    /// <summary>
    /// False while a spin result is being shown, so UpdataUI ignores data-change events instead of
    /// redrawing cells mid-animation.
    /// </summary>
    private bool isRefresh = true;

    private User_planBetting userData; //玩家数据
    private Base_plan_betting activBaseData; //操作数据
    private Base_cost_get refreshBaseData; //刷新数据
    /// <summary>
    /// The action the confirm dialog runs when OK is pressed; onClickTipClose clears it.
    /// </summary>
    private Action tipDialogCB;
    private Base_plan bp;
    private Action OnClose;

    protected override void Awake()
    {
        base.Awake();
        txtActiv.text = "0";
        LoseTip.gameObject.SetActive(false);
        tipDialog.gameObject.SetActive(false);
        btnSpar.gameObject.SetActive(false);
        btnSpar.gameObject.SetActive(true);
        // The reminder toggle is stored per player under uid + "DiscTip" and defaults to 1, so it
        // is on for new players.
        toggle.isOn = PlayerPrefs.GetInt(DataPort.user.data.uid + "DiscTip", 1) == 1;
        noClickObj.gameObject.SetActive(false);
        txtTime.text = Language.Get(48079) + ":--:--:--";
        txtRefresh.text = "10";
        setFace(0);
        tipInfo.gameObject.SetActive(false);
    }

    void Start()
    {
        // Unity calls the method by its string name here, so renaming updataTime would silently
        // stop the countdown.
        InvokeRepeating("updataTime", 0, 1f);
        // Paired with the unsubscribe in OnDestroy; without that, a destroyed panel would still
        // receive events.
        DataPort.planBetting.OnValueChange += onChangValue;
    }

    void onChangValue(User_planBetting obj)
    {
        UpdataUI();
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        // Without data nothing is requested; SetData can supply it later.
        if (Data == null) return;
        bp = Data.bp;
        OnClose = Data.callBack;
        initApi();
    }
    
    void initApi()
    {
        JsonData jd = new JsonData();
        jd["id"] = Data.bp.id;
        // Each response key is optional and updates its own state only when present; UpdataUI runs
        // in every case.
        SocketController.api("Plan.initBetting", jd, (p) =>
        {
            if (p.Contains("bettingFreshTime"))
            {
                time = int.Parse(p["bettingFreshTime"].ToString()) + 10; //多10秒 避免服务器 客户端 刷新不一致导致的问题
            }
            if (p.Contains("base_plan_betting"))
            {
                DataPort.planBetting.LoadBase(p["base_plan_betting"]);
            }
            if (p.Contains("prize"))
            {
                // Kept as the raw string and handed on unchanged by onClickAwardList.
                allAward = p["prize"].ToString();
            }
            UpdataUI();
        });
    }
    #region 刷新工作
    /// <summary>
    /// Same path as OnBeforeShow, but _vo must not be null, since Data.bp is read straight away.
    /// </summary>
    public void SetData(ActivTurnDiscVoNew _vo)
    {
        Data = _vo;
        bp = Data.bp;
        OnClose = Data.callBack;
        initApi();
    }

    /// <summary>
    /// Example: time 1000 and server time 940 give 60 seconds, which is formatted as a countdown.
    /// At zero or below, zeros are shown and a reset is attempted on every tick, with
    /// toRefrestTimeApi doing the throttling.
    /// </summary>
    void updataTime()
    {
        if (time == -1)
        {
            txtTime.text = "--:--:--";
            return;
        }
        refreshTimeCurrTime = time - Singleton.Instance.curServerTime;
        if (refreshTimeCurrTime > 0)
        {
            txtTime.text = Language.Get(48079) + ":" + Func.dateFormat("xx:xx:xx", refreshTimeCurrTime);
        }
        else
        {
            txtTime.text = Language.Get(48079) + ":00:00:00";
            toRefrestTimeApi();
        }
    }
    #endregion

    #region 刷新全部
    /// <summary>
    /// Skipped during a spin and limited to one request per 60 seconds. Example: the last request
    /// at 1000 and now 1030 gives 30, so it returns.
    /// </summary>
    void toRefrestTimeApi()
    {
        if (isRefresh == false)
            return;
        //控制60秒内只请求一次
        if ((Singleton.Instance.curServerTime - lastResetRequestTime) < 60) return;
        lastResetRequestTime = Singleton.Instance.curServerTime;

        JsonData jd = new JsonData();
        jd["id"] = Data.bp.id;
        SocketController.api("Plan.resetBetting", jd, (p) =>
        {
            if (p.Contains("bettingFreshTime"))
            {
                // This value is used without the 10-second margin added in initApi.
                time = int.Parse(p["bettingFreshTime"].ToString());
                lightManage.StopFlashOne();
            }
        });
    }
    #endregion

    /// <summary>
    /// Each award entry is split on '|'; field 0 and field 2, parsed as an int, go to the cell, so
    /// an entry needs at least three fields. Cells past the end of the award array keep their old
    /// data.
    /// </summary>
    public void UpdataUI()
    {
        if (isRefresh == false)
            return;
        userData = DataPort.planBetting.GetUser();
        string[] aw = null;
        //转盘里面的显示
        for (var i = 0; i < listDiscCell.Length; i++)
        {
            if (userData.award.Length <= i) continue;

            aw = userData.award[i].ToArray('|');
            listDiscCell[i].setData(aw[0], int.Parse(aw[2]), i, onClickCell);
        }
        //按钮刷新
        clearSelectStatus();
        setBtnStatus();

        // Cost rows of type 5. The backward loop takes the last row whose num is at most the next
        // spin number, which relies on the rows being in ascending num order.
        var list = M.BaseISingleton<DBManager>.I.DBH.SelectDB<Base_cost_get>("base_cost_get", "type=5");

        int currTurnNum = userData.num + 1;

        // Example: rows with num 1, 5 and 10 and userData.num 6 give currTurnNum 7, which selects
        // the row with num 5. If no row matches, refreshBaseData keeps its previous value.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (currTurnNum >= list[i].num)
            {
                refreshBaseData = list[i];
                break;
            }
        }

        if (refreshBaseData != null)
        {
            txtRefresh.text = Func.Obj2StringNumber(refreshBaseData.cost) + "";
        }
    }



    /// <summary>
    /// The spar button is shown only when no free spins remain, and the free button only when some
    /// do.
    /// </summary>
    private void setBtnStatus()
    {
        btnSpar.gameObject.SetActive(userData.free == 0);
        btnFree.gameObject.SetActive(userData.free > 0);
        int selectedIndex = selectIndex();
        if (selectedIndex != -1)
        {
            setFace(1);
        }else
        {
            setFace(0);
        }
        // Lights mark both the current pick and cells picked in earlier spins (IsSelectOld).
        List<int> LightSelectIndexs = new List<int>();
        for (var i = 0; i < listDiscCell.Length; i++)
        {
            if (listDiscCell[i].IsSelect || listDiscCell[i].IsSelectOld)
            {
                LightSelectIndexs.Add(i);
            }
        }
        lightManage.setLightBuyIndexs(LightSelectIndexs);

        // A paid spin with no pick now and no earlier picks is greyed out and disabled.
        if (btnSpar.gameObject.activeSelf && selectedIndex == -1 && userData.areaOld == 0)
        {
            btnSpar.enabled = false;
            Func.SetGrey(btnSpar.gameObject, true);
        }
        else
        {
            btnSpar.enabled = true;
            Func.SetGrey(btnSpar.gameObject, false);
        }

        // The cost tier is the current pick (counted as 1) plus areaOld, and never less than 1.
        // Example: areaOld 2 with a cell selected gives 3; no pick and areaOld 0 gives 0, which is
        // raised to 1.
        int val2 = (selectedIndex == -1 ? 0 : 1) + userData.areaOld;
        if (val2 == 0) val2 = 1;

        // When no base row has that num, activBaseData becomes null and the cost label shows "0".
        activBaseData = DataPort.planBetting.ListBase().Find((p) => { return p.num == val2; });
        if (activBaseData != null)
        {
            txtActiv.text = activBaseData.cost + "";
        }
        else
        {
            txtActiv.text = "0";
        }
    }

    #region 刷新转盘
    /// <summary>
    /// Compares the spar balance with the refresh cost picked in UpdataUI and offers the Charge
    /// screen if it is short. The response handler only stops the single-cell flash and does not
    /// call UpdataUI.
    /// </summary>
    public void onClickRefResh()
    {

        if (DataPort.user.data.spar < refreshBaseData.cost)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
            {
                MainController.OpenUI("Charge");
            });
            return;
        }

        JsonData jd = new JsonData();
        jd["id"] = Data.bp.id;
        SocketController.api("Plan.refreshBetting", jd, (p) =>
        {
            lightManage.StopFlashOne();
        });
    }
    #endregion

    #region 转盘操作  转盘执行
    /// <summary>
    /// Four paths. With a pick and a free spin, the request goes out at once. With a pick and a
    /// paid spin, a cost dialog appears first. With no pick and a paid spin, an extra question
    /// comes first if the toggle is on. With no pick and a free spin, a question appears and then a
    /// random unpicked cell is chosen.
    /// </summary>
    public void onClickAction()
    {
        // Spar is checked only when no free spin remains.
        if (userData.free == 0 && DataPort.user.data.spar < activBaseData.cost)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
            {
                MainController.OpenUI("Charge");
            });
            return;
        }

        JsonData jd = new JsonData();
        jd["id"] = Data.bp.id;
        int index = -1;
        for (var i = 0; i < listDiscCell.Length; i++)
        {
            if (listDiscCell[i].IsSelect)
            {
                index = i;
                break;
            }
        }
        if (index != -1)//如果有自选
        {
            // The chosen cell is sent as "index"; without a pick no index is sent on the paid
            // paths.
            jd["index"] = index;
            if (userData.free == 0)
            {
                txtTiupInfo.text = Language.Get(48081, new string[] { activBaseData.cost.ToString() });
                // The spin is deferred until onClickTipEnter runs this callback.
                tipDialogCB = () =>
                {
                    ToApiActiv(jd);
                };
                tipDialog.gameObject.SetActive(true);
                return;
            }
        }
        else
        {
            if (userData.free == 0)
            {
                if (toggle.isOn)
                {
                    DataPort.tip.ViewAnswerGo(Language.Get(48082), Language.Get(48077),
                        () =>
                        {
                            txtTiupInfo.text = Language.Get(48081, new string[] { activBaseData.cost.ToString() });
                            tipDialogCB = () =>
                            {
                                ToApiActiv(jd);
                            };
                            tipDialog.gameObject.SetActive(true);
                        }
                        );
                }
                else
                {
                    txtTiupInfo.text = Language.Get(48081, new string[] { activBaseData.cost.ToString() });
                    tipDialogCB = () =>
                    {
                        ToApiActiv(jd);
                    };
                    tipDialog.gameObject.SetActive(true);
                }
            }
            else
            {
                    DataPort.tip.ViewAnswerGo(Language.Get(48083),
                        Language.Get(48077),
                        () =>
                        {
                            List<ActivCellTurnDisc> noSelectOldAndNew = new List<ActivCellTurnDisc>();
                            for (int i = 0; i < listDiscCell.Length; i++)
                            {
                                if (listDiscCell[i].IsSelectOld == false && listDiscCell[i].IsSelect == false)
                                {
                                    noSelectOldAndNew.Add(listDiscCell[i]);
                                }
                            }

                            // Takes the only cell that is neither picked now nor picked before, or
                            // a uniformly random one when several remain.
                            ActivCellTurnDisc selectCell = noSelectOldAndNew[0];

                            if (noSelectOldAndNew.Count > 1)
                            {
                                int num = 0;
                                System.Random choice = new System.Random();
                                // Next's upper bound is exclusive, so num is always a valid list
                                // index.
                                num = choice.Next(0, noSelectOldAndNew.Count);
                                selectCell = noSelectOldAndNew[num];
                            }
                            selectCell.IsSelect = true;
                            jd["index"] = selectCell.Index();
                            ToApiActiv(jd);
                        }
                        );

            }
            // Every no-pick path finishes inside a dialog callback, so it must not fall through to
            // the direct request below.
            return;
        }

        ToApiActiv(jd);
    }

    /// <summary>
    /// Only the current pick is cleared; IsSelectOld stays as it is.
    /// </summary>
    void clearSelectStatus()
    {
        for (int i = 0; i < listDiscCell.Length; i++)
        {
            listDiscCell[i].IsSelect = false;
        }
    }

    /// <summary>
    /// Returns the first selected cell, or -1 when none is selected; onClickCell keeps at most one
    /// selected.
    /// </summary>
    int selectIndex()
    {
        for (int i = 0; i < listDiscCell.Length; i++)
        {
            if (listDiscCell[i].IsSelect)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 设置表情 0不自选  1自选
    /// </summary>
    public void setFace(int index)
    {
        for (int i = 0; i < faces.Length; i++)
        {
            faces[i].gameObject.SetActive(index==i);
        }
    }

    /// <summary>
    /// isRefresh is cleared before the request so that data changes pushed during the spin cannot
    /// redraw the wheel. It is set back only by the lose-flash or award-view callbacks.
    /// </summary>
    void ToApiActiv(JsonData jd)
    {
        tipInfo.gameObject.SetActive(false);
        isRefresh = false;
        SocketController.api("Plan.lottery", jd, (p) =>
        {
            lightManage.StopFlashOne();
            setFace(1);
            if (p.Contains("index"))
            {
                int index = int.Parse(p["index"].ToString());
                print("去到第几个" + index);
                noClickObj.gameObject.SetActive(true);
                int currindex = 0;
                int oldindex = 0;
                // Starts from the pointer's current angle. On every step the pointer is rotated,
                // the lit cell is updated, and a tick sound plays each time the lit cell changes.
                run.setData(point.localEulerAngles.z, 8, 0, index, (f) =>
                {
                    point.localEulerAngles = new Vector3(0, 0, f);
                    currindex = lightManage.setLightBuyAngle(f);
                    if (currindex != oldindex) {
                        oldindex = currindex;
                        if (soundRun != null)
                        {
                            M.BaseINetSingleton<SoundManager>.I.PlayKeySound2D(soundRun);
                        }
                    }
                    
                }, () =>
                {
                    // Runs once the rotation finishes; any text sent by the server is shown in
                    // tipInfo.
                    if (p.Contains("info"))
                    {
                        tipInfo.gameObject.SetActive(true);
                        txtTipSeverInfo.text = p["info"].ToString();
                    }
                    // On a win, the award sequence unlocks the panel later. On a loss, the landed
                    // cell flashes 3 times and then unlocks it and redraws.
                    if (p.Contains("addWards"))
                    {
                        ShowAward(p["addWards"].ToString());
                        setFace(3);
                        M.BaseINetSingleton<SoundManager>.I.PlayKeySound2D( soundWin);
                    }
                    else
                    {
                        M.BaseINetSingleton<SoundManager>.I.PlayKeySound2D(soundLose);
                        lightManage.StartFlashOneBuyAngle(point.localEulerAngles.z, 3, () =>
                        {
                            isRefresh = true;
                            noClickObj.gameObject.SetActive(false);
                            UpdataUI();
                        });
                        // The first-loss hint is shown once per player: the uid-keyed flag is set
                        // to 0 the first time.
                        int key = PlayerPrefs.GetInt(DataPort.user.data.uid + "DiscLoseTip", 1);

                        if (key == 1)
                        {
                            PlayerPrefs.SetInt(DataPort.user.data.uid + "DiscLoseTip", 0);
                            if (!listDiscCell[5].IsSelectOld || !listDiscCell[5].IsSelect)
                            {
                                // The hint finger uses one of two fixed anchor positions depending
                                // on the state of cell 5.
                                finger.anchoredPosition = new Vector2(-112, -118);
                            }
                            else
                            {
                                finger.anchoredPosition = new Vector2(0, -156);
                            }
                            LoseTip.gameObject.SetActive(true);
                        }
                    }

                    

                    // The final face: 3 after a win, 2 after a loss.
                    if (p.Contains("addWards"))
                    {
                        setFace(3);
                    }
                    else
                    {
                        setFace(2);
                    }
                });



            }
        });
    }

    /// <summary>
    /// All lights flash 7 times, then the TipEggAwards view loads with the award string. Only when
    /// that view reaches its Hide state is input unblocked, the flashing stopped, isRefresh
    /// restored and the panel redrawn.
    /// </summary>
    void ShowAward(string award)
    {
        noClickObj.gameObject.SetActive(true);
        lightManage.StartFlashAll(7, () =>
        {
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipEggAwards", ViewState.Show, award, true, false, false, (g) =>
            {
                UIView vv = g.GetComponent<UIView>();
                vv.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
                {
                    noClickObj.gameObject.SetActive(false);
                    lightManage.StopFlashAll();
                    isRefresh = true;
                    UpdataUI();
                });
            });
        });
        
    }
    #endregion

    #region 帮助 关闭
    public void onClickHelp()
    {
        DataPort.tip.ViewExplain(15);
    }
    public void onClickLoseTip()
    {
        LoseTip.gameObject.SetActive(false);
    }
    public void onClickAwardList()
    {
        MainController.OpenUI("TurnDiscList", MainController.ContainerFrontTop, allAward);
    }

    /// <summary>
    /// Clearing the callback stops a dismissed dialog's action from running on a later confirm.
    /// </summary>
    public void onClickTipClose()
    {
        tipDialog.gameObject.SetActive(false);
        tipDialogCB = null;
    }
    /// <summary>
    /// The callback runs before the close, because onClickTipClose sets it to null.
    /// </summary>
    public void onClickTipEnter()
    {
        if (tipDialogCB != null)
        {
            tipDialogCB();
        }
        onClickTipClose();
    }

    public void onClickisTip()
    {
        PlayerPrefs.SetInt(DataPort.user.data.uid + "DiscTip", toggle.isOn ? 1 : 0);
    }


    /// <summary>
    /// Deselects every other cell so that at most one stays picked; the clicked cell keeps the
    /// state it already has, and the flash follows it.
    /// </summary>
    public void onClickCell(ActivCellTurnDisc _cell)
    {
        for (int i = 0; i < listDiscCell.Length; i++)
        {
            if (_cell != listDiscCell[i])
            {
                listDiscCell[i].IsSelect = false;
            }
        }
        setBtnStatus();
        if (_cell.IsSelect)
        {
            lightManage.StartFlashOneBuyIndex(_cell.Index());
        }else
        {
            lightManage.StopFlashOne();
        }
    }

    /// <summary>
    /// The callback is cleared after use, so closing again does not call it a second time.
    /// </summary>
    public void onClickClose()
    {
        MainController.CloseUI("ActivTurnDisc");
        if (OnClose != null)
        {
            OnClose();
        }
        OnClose = null;
    }
    #endregion

    void OnDestroy()
    {
        DataPort.planBetting.OnValueChange -= onChangValue;
    }
}

/// <summary>
/// 秘密圣地 传入数据
/// </summary>
public class ActivTurnDiscVoNew
{
    //活动数据
    public Base_plan bp;
    /// <summary>
    /// Invoked at most once, when the panel is closed through onClickClose.
    /// </summary>
    public Action callBack;
}

/// <summary>
/// 秘密圣地 抽奖
/// </summary>
public class ActivTurnDiscNew : UIViewController<ActivTurnDiscVoNew>
{
    [SerializeField] Text txtTime;
    [SerializeField] TextMeshProUGUI txtSpar;
    [SerializeField] TextMeshProUGUI txtTurnNum;
    [SerializeField] ActivCellTurnDiscNew[] listDiscCell;
    [SerializeField] Transform point;
    [SerializeField] TurnTable run;
    [SerializeField] GameObject noClickObj;
    [SerializeField] Button btnTurn;
    [SerializeField] Button btnReset;
    [SerializeField] GameObject tipDialog;
    [SerializeField] Text txtTiupInfo;
    [SerializeField] GameObject LoseTip;
    [SerializeField] RectTransform finger;
    [SerializeField] Image[] faces;
    [SerializeField] DiscLightManage lightManage;

    [SerializeField] GameObject tipInfo;
    [SerializeField] Text txtTipSeverInfo;

    [SerializeField] AudioClip soundRun, soundLose, soundWin;
    /// <summary>
    /// When on, spins jump straight to the result; its state is stored per player in PlayerPrefs.
    /// </summary>
    [SerializeField] Toggle toggleSkipOn;

    private string allAward;
    private int time = -1;
    private int refreshTimeCurrTime;
    private bool isRefresh = true;

    private User_plan_secret_turntable userData; //玩家数据
    private Base_plan_betting activBaseData; //操作数据
    private Base_cost_get refreshBaseData; //刷新数据
    private Action tipDialogCB;
    private Base_plan bp;
    private Action OnClose;
    /// <summary>
    /// Set once the countdown reaches zero. After that the timer stops updating and spins are
    /// refused.
    /// </summary>
    private bool isActivityYYEnd;

    protected override void Awake()
    {
        base.Awake();
        LoseTip.gameObject.SetActive(false);
        tipDialog.gameObject.SetActive(false);
        noClickObj.gameObject.SetActive(false);
        txtTime.text = Language.Get(48079) + ":--:--:--";
        setFace(0);
        tipInfo.gameObject.SetActive(false);
    }

    void Start()
    {
        InvokeRepeating("updataTime", 0, 1f);
        DataPort.planBetting.OnValueChangeS += onChangValue;
    }

    void onChangValue(User_plan_secret_turntable obj)
    {
        UpdataUI();
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        if (Data == null) return;
        bp = Data.bp;
        OnClose = Data.callBack;
        initApi();
    }

    /// <summary>
    /// The response body is not read; the countdown target is bp.time_e parsed as an int, so it
    /// ends at the activity's end time.
    /// </summary>
    void initApi()
    {
        JsonData jd = new JsonData();
        jd["id"] = Data.bp.id;
        SocketController.api("Plan.SecretTurntable_Init", jd, (p) =>
        {
            time = int.Parse(bp.time_e);
            UpdataUI();
        },true);
    }

    #region 刷新工作
    public void SetData(ActivTurnDiscVoNew _vo)
    {
        Data = _vo;
        bp = Data.bp;
        OnClose = Data.callBack;
        initApi();
    }

    /// <summary>
    /// More than 86400 seconds (one day) uses the day format. Example: 90000 uses the day format,
    /// while 3600 uses h:m:s.
    /// </summary>
    void updataTime()
    {
        if (isActivityYYEnd) return;
        if (time == -1)
        {
            txtTime.text = "--:--:--";
            return;
        }
        refreshTimeCurrTime = time - Singleton.Instance.curServerTime;
        if (refreshTimeCurrTime > 0)
        {
            txtTime.text = Language.Get(35003) + ":" + (refreshTimeCurrTime > 86400 ? Func.dateFormatDay(refreshTimeCurrTime) : Func.dateFormat("h:m:s", refreshTimeCurrTime));
        }
        else
        {
            isActivityYYEnd = true;
            txtTime.text = Language.Get(35003) + ":00:00:00";
        }
    }
    #endregion

    /// <summary>
    /// bp.property is split on '#': part 0 is a comma-separated list of '|' cell entries, and part
    /// 1 fills the spar text. Example: "a|x|3,b|y|1#50" gives cell 0 ("a", 3), cell 1 ("b", 1) and
    /// "50" in the label.
    /// </summary>
    public void UpdataUI()
    {
        if (isRefresh == false)
            return;
        userData = DataPort.planBetting.GetUserSecreTurn();
        string[] configlist = bp.property.ToArray('#');
        string[] aw = configlist[0].ToArray(',');
        string[] award = null;
        //转盘里面的显示
        for (var i = 0; i < listDiscCell.Length; i++)
        {
            if (aw.Length <= i) continue;
            award = aw[i].ToArray('|');
            listDiscCell[i].setData(award[0], int.Parse(award[2]), i, onClickCell);
        }
        txtSpar.text = Language.Get(55056, new string[] { configlist[1] });
        txtTurnNum.text = Language.Get(344, new string[] { userData.pumpnum.ToString() });
        //按钮刷新
        setBtnStatus();
        // The skip toggle is re-read from PlayerPrefs on every redraw.
        SetSkipStatus();
    }

    /// <summary>
    /// When pumppos contains "0", the turn button is shown; otherwise only reset is offered.
    /// </summary>
    private void setBtnStatus()
    {
        if (userData.pumppos.Contains("0"))
        {
            btnReset.gameObject.SetActive(false);
            btnTurn.gameObject.SetActive(true);
        }else
        {
            btnReset.gameObject.SetActive(true);
            btnTurn.gameObject.SetActive(false);
        }
        
        List<int> LightSelectIndexs = new List<int>();
        for (var i = 0; i < listDiscCell.Length; i++)
        {
            if (listDiscCell[i].IsSelect || listDiscCell[i].IsSelectOld)
            {
                LightSelectIndexs.Add(i);
            }
        }
        lightManage.setLightBuyIndexs(LightSelectIndexs);
    }

#region 转盘操作  转盘执行
    /// <summary>
    /// Refuses when the activity has ended or no spins are left. No cell index and no confirmation
    /// are sent.
    /// </summary>
    public void onClickAction()
    {
        if (isActivityYYEnd)
        {
            DataPort.tip.ViewSys(Language.Get(48041));
            return;
        }

        if (userData.pumpnum <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(29012));
            return;
        }

        JsonData jd = new JsonData();
        jd["id"] = Data.bp.id;
        ToApiActiv(jd);

    }

    /// <summary>
    /// 设置表情 0不自选  1自选
    /// </summary>
    public void setFace(int index)
    {
        for (int i = 0; i < faces.Length; i++)
        {
            faces[i].gameObject.SetActive(index == i);
        }
    }

    /// <summary>
    /// Works like the first panel's spin, but reads "secret_turntable_idx" and offers a skip path.
    /// </summary>
    void ToApiActiv(JsonData jd)
    {
        tipInfo.gameObject.SetActive(false);
        isRefresh = false;
        SocketController.api("Plan.SecretTurntable_Prize", jd, (p) =>
        {
            lightManage.StopFlashOne();
            setFace(1);
            if (p.Contains("secret_turntable_idx"))
            {
                int index = int.Parse(p["secret_turntable_idx"].ToString());
                print("去到第几个" + index);
                noClickObj.gameObject.SetActive(true);
                int currindex = 0;
                int oldindex = 0;
                if (toggleSkipOn.isOn)
                {
                    // RunComplete is called from inside this callback with 1 as the flash count,
                    // instead of the default 7 used after an animated spin.
                    run.SetDataNotAni( 8, index, (f) =>
                    {
                        point.localEulerAngles = new Vector3(0, 0, f);
                        currindex = lightManage.setLightBuyAngle(f);
                        if (currindex != oldindex)
                        {
                            oldindex = currindex;
                            if (soundRun != null)
                            {
                                M.BaseINetSingleton<SoundManager>.I.PlayKeySound2D(soundRun);
                            }
                        }
                        RunComplete(p, 1);
                    });
                }else
                {
                    run.setData(point.localEulerAngles.z, 8, 0, index, (f) =>
                    {
                        point.localEulerAngles = new Vector3(0, 0, f);
                        currindex = lightManage.setLightBuyAngle(f);
                        if (currindex != oldindex)
                        {
                            oldindex = currindex;
                            if (soundRun != null)
                            {
                                M.BaseINetSingleton<SoundManager>.I.PlayKeySound2D(soundRun);
                            }
                        }

                    }, () =>
                    {
                        RunComplete(p);
                    });
                }
                
            }
        });
    }

    /// <summary>
    /// _num is the number of full-wheel flashes shown on a win.
    /// </summary>
    void RunComplete(JsonData p,int _num = 7)
    {

        if (p.Contains("addWards"))
        {
            ShowAward(p["addWards"].ToString(), _num);
            setFace(3);
            M.BaseINetSingleton<SoundManager>.I.PlayKeySound2D(soundWin);
        }
        else
        {
            M.BaseINetSingleton<SoundManager>.I.PlayKeySound2D(soundLose);
            lightManage.StartFlashOneBuyAngle(point.localEulerAngles.z, 3, () =>
            {
                isRefresh = true;
                noClickObj.gameObject.SetActive(false);
                UpdataUI();
            });
            int key = PlayerPrefs.GetInt(DataPort.user.data.uid + "DiscLoseTip", 1);

            if (key == 1)
            {
                PlayerPrefs.SetInt(DataPort.user.data.uid + "DiscLoseTip", 0);
                if (!listDiscCell[5].IsSelectOld || !listDiscCell[5].IsSelect)
                {
                    finger.anchoredPosition = new Vector2(-112, -118);
                }
                else
                {
                    finger.anchoredPosition = new Vector2(0, -156);
                }
                LoseTip.gameObject.SetActive(true);
            }
        }
        if (p.Contains("addWards"))
        {
            setFace(3);
        }
        else
        {
            setFace(2);
        }
    }

    void ShowAward(string award, int _num)
    {
        noClickObj.gameObject.SetActive(true);
        lightManage.StartFlashAll(_num, () =>
        {
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipEggAwards", ViewState.Show, award, true, false, false, (g) =>
            {
                UIView vv = g.GetComponent<UIView>();
                vv.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
                {
                    noClickObj.gameObject.SetActive(false);
                    lightManage.StopFlashAll();
                    isRefresh = true;
                    UpdataUI();
                });
            });
        });

    }
    #endregion

    #region 帮助 关闭

    public void onClickHelp()
    {
        DataPort.tip.ViewExplain(15);
    }

    /// <summary>
    /// Redraws after the reset; UpdataUI still returns early if a spin is in progress.
    /// </summary>
    public void OnClickReset()
    {
        JsonData jd = new JsonData();
        jd["id"] = Data.bp.id;
        SocketController.api("Plan.SecretTurntable_Reset", jd, (p) =>
        {
            UpdataUI();
        });
    }

    public void OnClickBtnSkipOn(bool value)
    {
        SetSkipValue(value);
    }

    /// <summary>
    /// The key is uid + ":TurnDiscNew", defaulting to -1; only a stored 1 turns the toggle on.
    /// </summary>
    void SetSkipStatus()
    {
        int uid = PlayerPrefs.GetInt(DataPort.user.GetUser().uid + ":" + "TurnDiscNew", -1);

        toggleSkipOn.isOn = (uid == 1);
    }

    /// <summary>
    /// Saved on every change, so the next UpdataUI restores the same state.
    /// </summary>
    void SetSkipValue(bool value)
    {
        PlayerPrefs.SetInt(DataPort.user.GetUser().uid + ":" + "TurnDiscNew", value == true ? 1 : 0);
    }

    public void onClickCell(ActivCellTurnDiscNew _cell)
    {
        for (int i = 0; i < listDiscCell.Length; i++)
        {
            if (_cell != listDiscCell[i])
            {
                listDiscCell[i].IsSelect = false;
            }
        }
        setBtnStatus();
        if (_cell.IsSelect)
        {
            lightManage.StartFlashOneBuyIndex(_cell.Index());
        }else
        {
            lightManage.StopFlashOne();
        }
    }

    public void onClickClose()
    {
        // Closes the view registered as "ActivTurnDisc", then runs the close callback once.
        MainController.CloseUI("ActivTurnDisc");
        if (OnClose != null)
        {
            OnClose();
        }
        OnClose = null;
    }
    #endregion

    void OnDestroy()
    {
        // Removes the OnValueChangeS handler added in Start.
        DataPort.planBetting.OnValueChangeS -= onChangValue;
    }
}

/*
 * Drives the maid outing panel: the current outing's progress, other players' maids to raid, the
 * raid count, and the buttons for one-key outing, collecting, speeding up, refreshing and buying
 * refreshes. Data come from RefreshMaid replies and from DataPort.user and DataPort.maid change
 * events, and all of these end in updataUI. updataUI reloads the current outing and forces an
 * immediate Update tick. Update acts about once a second: it computes the seconds left and the
 * trip boundaries, asks the server for per-trip awards through toJava, and switches between
 * in-progress and idle button states. The static instance is set in Start and used by MaidTipKill.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using DG.Tweening;
using System;
using TMPro;
using Maid;

public class PanelMaidOut : MonoBehaviour
{



    // 使用 SerializeField 特性来显示/设置这些字段到 Inspector 中

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject cellOneKeyOut;

    [UnityEngine.SerializeField]
    private CellMaidOutIng cellOutIng;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject btnOneKeyImg;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject btnOneKey;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject btnGet;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject btnOneKeyDisable;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject btnAdd;

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text txt_snatch;

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text txt_travel;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject[] contSpines;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject moduleRes;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject modulesCont;

    // 女仆系统相关新需求 20250224

    [SerializeField]
    private GameObject obj_outtime;

    [SerializeField]
    private TextMeshProUGUI txt_outtime;

    /// <summary>
    /// Server time of the last speed-up request or its reply, used to ignore repeat clicks within 2
    /// seconds.
    /// </summary>
    public int SpeedGetTime { get; private set; } = 0;
    private int hasTime;
    private User_maid vo;
    private Base_vip vip;
    private List<User_maidTravel> listTravel;
    private List<User_maid> listMaidFriend;
    public static PanelMaidOut instance;
    /// <summary>
    /// Static and shared by all instances. It maps uid to player name from other_info and is
    /// cleared on every RefreshMaid reply.
    /// </summary>
    private static Dictionary<int, string> nameD = new Dictionary<int, string>();
    private Base_maidOther baseOther;
    private List<MaidOutModel> listModels = new List<MaidOutModel>();
    /// <summary>
    /// Trip length in seconds for the fixed-length MaidOpenType case.
    /// </summary>
    private int hours = 7200;
    /// <summary>
    /// Collects frame time. Update acts once this exceeds 1, and setting it to 2 makes the next
    /// Update call act at once.
    /// </summary>
    private float t;
    /// <summary>
    /// Seconds left in the current trip, or -1 when no trip is running.
    /// </summary>
    private int overTime = -1;
    /// <summary>
    /// Number of one-second ticks to skip after an award request. It is set to 5 when the request
    /// is sent and back to 0 when the reply arrives.
    /// </summary>
    private int isToJava = 0;
    private int _hours = -1;
    private bool clickIng = false;
    /// <summary>
    /// Resolves the trip length once and caches it. A MaidOpenType other than the two handled cases
    /// leaves it at -1, so the switch runs again on the next read.
    /// </summary>
    private int Hours
    {
        get
        {
            if (_hours == -1)
            {
                switch (VersionInit.Instance.versionVo.maidOpenType)
                {
                    case VersionEnum.MaidOpenType.目前默认2小时:
                        _hours = hours;
                        break;
                    case VersionEnum.MaidOpenType.后台表_base_init里的maid_time:
                        _hours = DataPort.BaseInit.maid_time;
                        break;
                    default:
                        break;
                }
            }

            return _hours;
        }
    }
    /// <summary>
    /// Loads row id=1 of base_maid_other, whose speedup rate prices the speed-up. Both events
    /// subscribed here are removed in OnDestroy.
    /// </summary>
    void Awake()
    {
        Func.SetGrey(btnOneKeyDisable, true, true, true);
        baseOther = DB.DBManager.I.DBH.SelectFirstDB<Base_maidOther>("base_maid_other", "id=1", string.Empty);
        DataPort.user.onValueChanged += setEvent;
        DataPort.maid.onValueChanged += setEvent;
    }

    /// <summary>
    /// A non-null openVo with isResh false reuses the cached friend list. A null openVo, or isResh
    /// true, requests a fresh list of type 1.
    /// </summary>
    public void SetData(MaidOpenVO openVo)
    {
        if (openVo != null && openVo.isResh == false)
        {
            listMaidFriend = DataPort.maid.getAllFirend();
            updataLoadModule();
            updataUI();
        }
        else
        {
            getMaidFriend(1);
        }
    }

    void OnDisable()
    {
        // Resets the refresh lock, so refresh works again after the panel is re-enabled.
        clickIng = false;
        StopCoroutine(delayClick());
    }

    private void getMaidFriend(int type)
    {
        Debug.Log("显示加载MaidOut:getMaidFriend()");
        // Drops any pending closeLoad before scheduling a 20-second one, which closes the loader
        // if no reply comes. type is 1 from SetData and 0 from refresh and one-key outing.
        CancelInvoke();
        DataPort.loader.Open();
        Invoke("closeLoad", 20f);
        JsonData json = new JsonData();
        json["type"] = type;
        SocketController.api("Maid.RefreshMaid", json, RefreshMaidCB);
    }

    private void RefreshMaidCB(JsonData obj)
    {
        Debug.Log("关闭加载MaidOut:RefreshMaidCB()");
        DataPort.loader.Close();
        try
        {
            // Reading gameObject on a destroyed panel throws, and the catch lets a late reply skip
            // the rescheduling and still update the data below.
            if (gameObject)
            {
                CancelInvoke();
                Invoke("closeLoad", 1f);
            }
        }
        catch (Exception)
        {

        }
        // Names are rebuilt from scratch. A duplicate uid makes Add throw, which ends the rest of
        // this callback.
        nameD.Clear();
        if (obj.Contains("other_info"))
        {
            JsonData otherInfo = obj["other_info"];
            if (otherInfo.IsArray)
            {
                for (int i = 0; i < otherInfo.Count; i++)
                {
                    nameD.Add((int)otherInfo[i]["uid"], (string)otherInfo[i]["name"]);
                }
            }
        }
        // Without other_maid, the earlier friend list and models stay, and only updataUI runs.
        if (obj.Contains("other_maid"))
        {
            DataPort.maid.LoadFriend(obj["other_maid"]);
            print("网友长度" + obj["other_maid"].Count);
            listMaidFriend = DataPort.maid.getAllFirend();
            updataLoadModule();
        }
        updataUI();
    }

    public void closeLoad()
    {
        try
        {
            DataPort.loader.Close();
            CancelInvoke();
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Destroys every previous model, then builds one per friend, with friend i under
    /// contSpines[i]. A friend with no slot or no name in nameD throws inside the try and is left
    /// out of listModels.
    /// </summary>
    private void updataLoadModule()
    {
        if (listModels.Count > 0)
        {
            for (int i = 0; i < listModels.Count; i++)
            {
                Destroy(listModels[i].gameObject);
            }
        }
        listModels.Clear();

        for (int i = 0; i < listMaidFriend.Count; i++)
        {
            GameObject modelRes = Instantiate(moduleRes) as GameObject;
            MaidOutModel model = modelRes.GetComponent<MaidOutModel>();
            try
            {
                model.setData(listMaidFriend[i], contSpines[i].transform, nameD[listMaidFriend[i].uid]);
                listModels.Add(model);
            }
            catch (Exception)
            {

            }
        }
    }

    void Update()
    {
        t += Time.deltaTime;
        if (t > 1)
        {
            t = 0;
            if (isToJava > 0)
            {
                isToJava--;
                return;
            }
            if (vo != null)
            {
                // Seconds until the whole outing ends, counted across all trips.
                hasTime = vo.ET - Singleton.Instance.curServerTime;
                if (hasTime > 0)
                {
                    if (!cellOutIng.gameObject.activeSelf)
                        cellOutIng.gameObject.SetActive(true);
                    if (cellOneKeyOut.gameObject.activeSelf)
                        cellOneKeyOut.gameObject.SetActive(false);
                    // num is the count of finished trips. With Hours 7200, travelMaxNum 3 and
                    // hasTime 9000: num = (21600 - 9000) / 7200 = 1, overTime = 1800, over = 0.25,
                    // so the slider shows 0.75.
                    int num = (Hours * DataPort.maid.travelMaxNum - hasTime) / Hours;

                    int lastOverTime = overTime;
                    overTime = hasTime % Hours;
                    float over = (float)overTime / Hours;
                    if (overTime == 0 || lastOverTime > 0 && overTime - lastOverTime > Hours / 2)
                    {
                        // At a trip boundary the server is asked for the one-trip award, also when a
                        // tick skipped the boundary second (the seconds left then jump up by almost
                        // a whole trip). isToJava then skips the next five ticks so the request is
                        // not sent again while it is pending.
                        toJava();
                    }
                    cellOutIng.setSlide(1 - over, overTime, num);
                }
                else
                {
                    // overTime is -1 unless the previous tick was still in a trip. The final
                    // trip's award is requested on the first tick at or past the end, and only
                    // once, because overTime is reset to -1 just after.
                    if (overTime != -1)
                    {
                        toJava();
                    }
                    overTime = -1;
                    if (cellOutIng.gameObject.activeSelf)
                        cellOutIng.gameObject.SetActive(false);
                    if (!cellOneKeyOut.gameObject.activeSelf)
                        cellOneKeyOut.gameObject.SetActive(true);
                    // After the outing, the collect button shows while travel records exist and no
                    // award request is pending. Otherwise the remaining-outings text and the
                    // one-key buttons show, with the disabled button once maidNum reaches
                    // travelMaxNum.
                    if (listTravel.Count > 0 && isToJava == 0)
                    {
                        txt_travel.text = Language.Get("maid28");
                        btnGet.gameObject.SetActive(true);


                        btnOneKey.gameObject.SetActive(false);
                        btnOneKeyImg.gameObject.SetActive(false);

                        btnOneKeyDisable.gameObject.SetActive(false);
                    }
                    else
                    {
                        // For example, with travelMaxNum 3 and maidNum 1, the text gets 2 and 3.
                        txt_travel.text = Language.Get("maid29", (DataPort.maid.travelMaxNum - DataPort.user.data.maidNum).ToString(), DataPort.maid.travelMaxNum.ToString());

                        btnGet.gameObject.SetActive(false);
                        if (DataPort.user.data.maidNum >= DataPort.maid.travelMaxNum)
                        {
                            btnOneKeyDisable.gameObject.SetActive(true);
                            btnOneKey.gameObject.SetActive(false);
                            btnOneKeyImg.gameObject.SetActive(true);
                        }
                        else
                        {
                            btnOneKey.gameObject.SetActive(true);
                            btnOneKeyImg.gameObject.SetActive(true);
                            btnOneKeyDisable.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Raids are refused with a tip when the VIP headoff limit minus headoffNum is 0, or when the
    /// maid feature is not open. MaidTipKill calls this before every fight request.
    /// </summary>
    public static Boolean isCanFight()
    {
        User_maid maidOut = DataPort.maid.GetCurrMaid();
        Base_vip vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);

        if (vip.headoff - DataPort.user.data.headoffNum == 0)
        {
            DataPort.tip.ViewSys(Language.Get("maid18"));
            return false;
        }
        if (!OpenFunc.IsOpen(BtnFuncCellType.n女仆))
        {
            DataPort.tip.ViewSys(Language.Get("FUN41"));
            return false;
        }

        return true;
    }

    private void toJava()
    {
        // While this countdown runs, Update returns early and skips the rest of each tick.
        // OneTimeAward resets it to 0 so ticks resume at once.
        isToJava = 5;
        SocketController.api("Maid.OneTimeAward", new JsonData(), OneTimeAward);
    }

    private void OneTimeAward(JsonData obj)
    {
        isToJava = 0;
    }

    /// <summary>
    /// Both overloads send user and maid changes to updataUI.
    /// </summary>
    private void setEvent(User obj)
    {
        updataUI();
    }

    private void setEvent(User_maid obj)
    {
        updataUI();
    }

    void Start()
    {
        // instance stays null until Start runs, so MaidTipKill.ClickFormat needs the panel to have
        // started.
        instance = this;
    }

    public void updataUI()
    {
        // Nothing updates while a fight is loaded and not yet ended.
        if (GameInfo.isLoadFight && !GameInfo.isFightEnd)
            return;
        vo = DataPort.maid.GetOutMaid();
        vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        listTravel = DataPort.maid.GetDataAllTravel();
        cellOutIng.setData(vo, listTravel);
        // Remaining raids are the VIP headoff limit minus headoffNum; btnAdd shows when fewer than
        // 1 remain.
        txt_snatch.text = Language.Get("maid19", (vip.headoff - DataPort.user.data.headoffNum).ToString(), vip.headoff.ToString());
        if (vip.headoff - DataPort.user.data.headoffNum < 1)
        {
            btnAdd.gameObject.SetActive(true);
        }
        else
        {
            btnAdd.gameObject.SetActive(false);
        }
        // Forces Update to act now instead of waiting up to a second, so buttons and the slider
        // match the fresh data.
        t = 2;
        Update();
        UpdateRedMessage();
        UpdateCanMaidOut();
    }

    // 更新女仆出发时间
    private void UpdateCanMaidOut()
    {
        // Only the base_init timing mode shows the allowed outing window, and only while no friend
        // maids are listed.
        VersionEnum.MaidOpenType maidOpenType = VersionInit.Instance.versionVo.maidOpenType;

        switch (maidOpenType)
        {
            case VersionEnum.MaidOpenType.后台表_base_init里的maid_time:
                {
                    Base_init baseInit = DataPort.BaseInit;

                    if (listMaidFriend != null && listMaidFriend.Count > 0)
                    {
                        obj_outtime.SetActive(false);
                    }
                    else
                    {
                        obj_outtime.SetActive(true);
                        txt_outtime.text = Language.Get("UI_TIMEDOWN", Func.dateFormat("h:m", baseInit.maidst), Func.dateFormat("h:m", baseInit.maidet));
                    }

                    break;
                }
            default:
                break;
        }
    }

    private void UpdateRedMessage()
    {
        // Refreshes the four red-dot entries of the maid menus.
        DataPort.redMessage.UpdateMessageByName("maid/out/onekey", null);
        DataPort.redMessage.UpdateMessageByName("maid/out/record", null);
        DataPort.redMessage.UpdateMessageByName("maid/out", null);
        DataPort.redMessage.UpdateMessageByName("menu/maid", null);
    }

    //记录
    public void onClickLog()
    {
        MaidTipManage.instance.ShowLog(null);
    }

    //一键外出
    public void onClickOneKeyOut()
    {
        // Blocked with a tip once maidNum reaches travelMaxNum. After an outing, the callback
        // requests a type 0 refresh.
        if (DataPort.user.data.maidNum >= DataPort.maid.travelMaxNum)
        {
            DataPort.tip.ViewSys(Language.Get("maid30"));
            return;
        }

        MaidTipOutVo vo = new MaidTipOutVo();
        vo.OnMaidOneKeyOut = () =>
        {
            getMaidFriend(0);
        };
        MaidTipManage.instance.ShowOut(vo);
    }

    //领取
    public void onClickGet()
    {
        // Passes the current outing to the collect view.
        MaidTipManage.instance.ShowOutGet(vo);
    }

    // 一键加速
    public void onClickGetSpeed()
    {
        // Works only while a trip runs. The cost is ceil(whole minutes × speedup), and partial
        // minutes are dropped first: overTime 1830 gives 30 minutes, and with speedup 1.5 the cost
        // is 45.
        if (this.overTime != -1)
        {
            // 避免频繁发送同一请求
            if (Singleton.Instance.curServerTime - this.SpeedGetTime < 2)
            {
                return;
            }

            this.SpeedGetTime = Singleton.Instance.curServerTime;

            int min = overTime / 60;
            int cost = (int)(Math.Ceiling(min * (float)baseOther.speedup));
            DataPort.tip.ViewAnswer(Language.Get("cas15", cost.ToString()), () =>
            {
                JsonData requestData = new JsonData();
                requestData["mid"] = vo.mid;
                SocketController.api("Maid.EndOnceTravel", requestData, this.EndOnceTravel);

            });
        }
    }

    private void EndOnceTravel(JsonData obj)
    {
        // Restarts the 2-second lock from the reply time and forces a full refresh.
        this.SpeedGetTime = Singleton.Instance.curServerTime;
        t = 2;
        updataUI();
    }

    //刷新
    public void onClickRefresh()
    {
        // With no refreshes left, the purchase flow opens instead. Otherwise a 4-second lock
        // guards repeated refresh requests.
        if (vip.headoff - DataPort.user.data.headoffNum < 1)
        {
            onClickAdd();
            return;
        }
        if (clickIng)
        {
            DataPort.tip.ViewSys(Language.Get("barrack20"));
            return;
        }
        clickIng = true;
        StartCoroutine(delayClick());
        getMaidFriend(0);
    }

    private IEnumerator delayClick()
    {
        yield return new WaitForSeconds(4);
        clickIng = false;
    }

    //增加刷新次数
    public void onClickAdd()
    {
        // Once all purchases allowed at the current VIP level are used, the first higher VIP level
        // that allows more is offered through the VIP page. If there is none, a tip is shown.
        // Otherwise the cost row for purchase number buyHeadoff + 1 is priced, and spar is checked
        // before BuyHeadOff is sent.
        Base_vip currentVip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);

        // 买完再次购买
        if (currentVip.buyHeadOff == DataPort.user.data.buyHeadoff)
        {
            // 查看是否有下一级vip特权
            List<Base_vip> vips = DataPort.vip.ListBase.FindAll((Base_vip p) =>
            {
                if (p.lv > DataPort.user.data.vip)
                    return true;
                else
                    return false;
            });
            if (vips != null && vips.Count > 0)
            {
                for (int i = 0; i < vips.Count; i++)
                {
                    if (vips[i].buyHeadOff > currentVip.buyHeadOff)
                    {
                        DataPort.tip.ViewAnswer(Language.Get("maid31", vips[i].lv.ToString(), vips[i].buyHeadOff.ToString()) + "\n" + Language.Get("maid32"), () =>
                        {
                            // The method returns right after this dialog is set up, so i no longer
                            // changes when the lambda runs.
                            MainController.OpenUI("VIP", null, new VipSelectType(vips[i].lv));
                        });

                        return;
                    }
                }
            }

            DataPort.tip.ViewSys(Language.Get("maid33"));


            return;
        }

        Base_cost_get baseGet = DB.DBManager.I.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=2 and num=" + (DataPort.user.data.buyHeadoff + 1), string.Empty);

        int num = currentVip.buyHeadOff - DataPort.user.data.buyHeadoff;

        DataPort.tip.ViewAnswer(Language.Get("maid34", baseGet.cost.ToString(), baseGet.get.ToString()) + "\n" + Language.Get("maid35") + (num == 0 ? "<color=#ff0000>0</color>" : num.ToString()) + "/" + currentVip.buyHeadOff, () =>
        {
            if (baseGet.cost > DataPort.user.data.spar)
            {
                DataPort.tip.ViewAnswerGo(Language.Get("maid36"), Language.Get("FunRename12"), () =>
                 {
                     MainController.OpenUI("Charge");
                 });
                return;
            }

            // 发送购买请求
            JsonData requestData = new JsonData();
            SocketController.api("Maid.BuyHeadOff", requestData, BuyHeadOff);
        });
    }

    private void BuyHeadOff(JsonData obj)
    {
    }

    // 调整布局
    public void onClickFormat()
    {
        // modulesCont is hidden while the Formation view is open, and formatCB shows it again once
        // that view has entered its Hide state.
        ForamtionData forData = new ForamtionData();
        forData.curFormationType = FormationType.MAID;
        UIViewSwitcher.LoadToState(MainController.ContainerNormal.transform, "Formation", ViewState.Show, forData, true, false, false, (GameObject o) =>
        {
            modulesCont.gameObject.SetActive(false);
            UIView curView = o.GetComponent<UIView>();
            curView.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(formatCB);
        });
    }

    private void formatCB()
    {
        modulesCont.gameObject.SetActive(true);
    }

    // 规则
    public void onClickRule()
    {
        DataPort.tip.ViewExplain(2);
    }

    void OnDestroy()
    {
        // Cancels pending closeLoad calls, removes both event handlers and clears the static
        // instance.
        CancelInvoke();
        StopCoroutine(delayClick());
        DataPort.user.onValueChanged -= setEvent;
        DataPort.maid.onValueChanged -= setEvent;
        instance = null;
    }
}

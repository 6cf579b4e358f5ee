/*
 * Runs the stamina panel, which has two parts: timed free stamina claims and paid stamina
 * purchases limited by VIP level. `Awake` builds the slot configuration from
 * `DataPort.BaseInit.actionPro`, and each show asks the server for claim data.
 * `setUserActivityAction` rebuilds one `UserActionGet` per slot from that configuration and from
 * `DataPort.actionGet`, then redraws both parts. Clicking a cell claims a slot or, after
 * confirming, repicks a missed slot for spar. The buy button checks spar and remaining purchases
 * before calling "Main.addAction". Server pushes from `ReNewBuyAction` also trigger a redraw while
 * the panel is enabled.
 */
using GM;
using System;
using System.Collections.Generic;
using DB;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
public class TipBuyActionController : UIViewController
{
    /// <summary>
    /// One cell per claim slot; `UpdateGetActionUI` expects `userAction` to hold at least as many
    /// entries as there are cells.
    /// </summary>
    [SerializeField] private UserBuyActionCell[] cells;
    [SerializeField] private Text txt_cost;
    [SerializeField] private Text txt_action;
    [SerializeField] private Text txt_vipleast;
    private int OpenTime = -1;
    private int currentTimerIndex = -1;
    private List<UserActionGet> userAction;
    private Base_actionGet baseAcitvity;
    [SerializeField] private GameObject objCan;
    [SerializeField] private GameObject objNon;
    [SerializeField] private GameObject bg;
    /// <summary>
    /// Spar price of the next purchase, set by `UpdateBuyActionUI` and checked by
    /// `OnClickBuyAction`.
    /// </summary>
    int sparCostGet;
    /// <summary>
    /// Purchases still allowed at the current VIP level; zero or less sends the player to the VIP
    /// prompt.
    /// </summary>
    int leastTime;
    /// <summary>
    /// Slot boundaries in seconds: a leading 0, then each slot's start and end, then 86400 for the
    /// midnight refresh. For example, two slots give 0, s0, e0, s1, e1, 86400.
    /// </summary>
    List<int> listTimerRefresh;

    private void OnEnable()
    {
        // Subscribed on enable and removed on disable, so the handler is attached at most once
        // while the panel is enabled.
        if (ReNewBuyAction.Instance != null)
            ReNewBuyAction.Instance.OnServerCallBack += SetGetActionUI;
    }
    private void OnDisable()
    {
        if (ReNewBuyAction.Instance != null)
        {
            ReNewBuyAction.Instance.OnServerCallBack -= SetGetActionUI;
        }
    }

    void OnDestroy()
    {
        baseAcitvity = null;
        userAction = null;
        if (listTimerRefresh != null) listTimerRefresh.Clear();
        listTimerRefresh = null;
    }

    protected override void Awake()
    {
        base.Awake();
        if (userAction == null)
        {
            userAction = new List<UserActionGet>();
        }
        if (baseAcitvity == null)
        {
            baseAcitvity = new Base_actionGet();
            baseAcitvity.property = DataPort.BaseInit.actionPro;
        }

        // The number of slots is the length of the server status array; each slot's config is read
        // from `propertyData` under the keys "0", "1" and so on.
        int aciNum = DataPort.actionGet.userActivityAction.status.Length;
        if (listTimerRefresh == null)
        {
            listTimerRefresh = new List<int>();
            for (int i = 0; i < aciNum; i++)
            {
                int start = int.Parse(baseAcitvity.propertyData[$"{i}"]["timeS"].ToString());
                int end = int.Parse(baseAcitvity.propertyData[$"{i}"]["timeE"].ToString());
                listTimerRefresh.Add(start);
                listTimerRefresh.Add(end);
            }
            listTimerRefresh.Add(3600 * 24);//0点刷新一次
            listTimerRefresh.Insert(0, 0);
        }

        // The first data request is sent at creation; `OnAfterShow` repeats it on every later
        // show.
        RefreshTimer();
    }
    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }
    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        RefreshTimer();
    }

    /// <summary>
    /// 请求体力领取数据并刷新界面
    /// </summary>
    void RefreshTimer()
    {
        // The reply is handled by `setUserActivityAction`, which ignores its argument and reads
        // `DataPort.actionGet` instead.
        SocketController.api("ActionGet.getActionData", new JsonData(), setUserActivityAction, true);
    }
    void SetGetActionUI() {
        setUserActivityAction(null);
    }
    /// <summary>
    /// 局部刷新数据
    /// </summary>
    /// <param name="obj"></param>
    void setUserActivityAction(JsonData obj)
    {

        // The background is switched on when data arrives, in case it was hidden.
        if (bg != null && bg.activeSelf == false)
        {
            bg.SetActive(true);
        }
        int aciNum = DataPort.actionGet.userActivityAction.status.Length;



        UserActionGet userAct;
        // The repick price is the second ':'-separated field of the "cost" config and is the same
        // for every slot.
        string[] costStr = baseAcitvity.propertyData["cost"].ToString().ToArray(':',true,true);
        for (int i = 0; i < aciNum; i++)
        {
            userAct = new UserActionGet();
            userAct.id = i + 1;
            userAct.status = int.Parse(DataPort.actionGet.userActivityAction.status[i]);
            userAct.repickSpar = int.Parse(costStr[1]);
            string[] awardStr = baseAcitvity.propertyData[$"{i}"]["awards"].ToString().ToArray(':',true,true);
            // A slot's stamina amount is the second ':'-separated field of its "awards" string;
            // the full string is kept for the award popup.
            userAct.actionNum = int.Parse(awardStr[1]);
            userAct.award = baseAcitvity.propertyData[$"{i}"]["awards"].ToString();
            // Slot times are in seconds and shown as whole hours, e.g. timeS 43200 gives 12.
            int s = int.Parse(baseAcitvity.propertyData[$"{i}"]["timeS"].ToString()) / 3600;
            int e = int.Parse(baseAcitvity.propertyData[$"{i}"]["timeE"].ToString()) / 3600;
            userAct.titleStr = Language.Get(42001,new string[] { s.ToString(),e.ToString()});
            // Once the list holds every slot, entries are replaced in place, so repeated refreshes
            // do not grow it.
            if (userAction.Count >= aciNum)
            {
                userAction[i] = userAct;
            }
            else
            {
                userAction.Add(userAct);
            }
        }
        UpdateGetActionUI();
        UpdateBuyActionUI();

    }

    public void UpdateGetActionUI()
    {
        for (int n = 0; n < cells.Length; n++)
        {
            cells[n].SetData(userAction[n], n);
            // The click handler is attached only when none is set, so refreshes do not stack
            // handlers.
            if (cells[n].OnClickCell == null) cells[n].OnClickCell = OnClickBuyTimeAction;
        }
        // Refreshes the "actionGet" red-dot marker after the cells change.
        DataPort.redMessage.UpdateMessageByName("actionGet",null);
    }

    public void UpdateBuyActionUI()
    {
        // The VIP row whose level equals the user's VIP level; `buyPhyT` is the purchase limit for
        // that level.
        Base_vip v = DataPort.vip.ListBase.Find((d) => DataPort.user.GetUser().vip == d.lv);
        int maxTims = v.buyPhyT;
        // For example, a limit of 5 with 2 purchases made leaves 3, and the price row looked up
        // below is purchase number 3.
        leastTime = maxTims - DataPort.user.data.numAddAction;
        if (leastTime > 0)
        {
            objCan.SetActive(true);
            objNon.SetActive(false);

            // Cost rows of type 1 are stamina purchases indexed by purchase number; when no row
            // exists, the panel shows the no-purchase state.
            Base_cost_get cost = DBManager.I.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=" + "1" + " and " + "num=" + (DataPort.user.data.numAddAction + 1));
            if (cost == null)
            {
                objCan.SetActive(false);
                objNon.SetActive(true);
                return;
            }
            sparCostGet = cost.cost;
            txt_cost.text = Func.Obj2StringNumber(cost.cost, -1);
            txt_action.text = Func.Obj2StringNumber(cost.get, -1);
            txt_vipleast.text = Language.Get(42002, new string[] { DataPort.user.GetUser().vip.ToString(),leastTime.ToString() });
        }
        else
        {
            objCan.SetActive(false);
            objNon.SetActive(true);
        }
    }

    public void UpdateUI()
    {
        // Redraws the claim cells from current data; `setUserActivityAction` already redraws the
        // buy section too, so it runs twice here.
        SetGetActionUI();
        UpdateBuyActionUI();
    }

    //cell点击
    public void OnClickBuyTimeAction(UserActionGet uua, int index)
    {
        switch (uua.status)
        {
            // Status 0 claims the slot directly. The server id is the zero-based cell index, not
            // `UserActionGet.id`, which is index + 1.
            case 0:
                {
                    JsonData js = new JsonData();
                    js["id"] = index;
                    SocketController.api("ActionGet.getActionAwards", js, (d) =>
                    {
                        DataPort.tip.ViewAwardList(userAction[index].award);
                        setUserActivityAction(null);
                    }, false);
                    break;
                }
            case 1:
                {
                    // Status 1 asks for confirmation, showing the spar cost and stamina amount,
                    // before sending the repick request. Other statuses do nothing.
                    DataPort.tip.ViewAnswer(Language.Get(42003,new String[] { uua.repickSpar.ToString(),uua.actionNum.ToString() }),()=> {
                        JsonData js = new JsonData();
                        js["id"] = index;
                        SocketController.api("ActionGet.repick", js, (d) =>
                        {
                            DataPort.tip.ViewAwardList(userAction[index].award);
                            setUserActivityAction(null);
                        }, false);
                    });
                    break;
                }
        }
    }

    //购买体力
    public void OnClickBuyAction()
    {
        // Spar is checked before the purchase limit, so a player short on both sees the charge
        // prompt first.
        long spar = DataPort.user.GetUser().spar;
        if (spar < sparCostGet)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () => { MainController.OpenUI("Charge", null, null, false, false, (go)=> { 
                UIView v = go.GetComponent<UIView>();
                // When the charge screen opened here is hidden, this panel refreshes so the new
                // spar balance and price show.
                v.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(()=> {
                    UpdateUI();
                });

            }); });
            return;
        }
        if (leastTime <= 0)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(42004), Language.Get(42005), () => { MainController.OpenUI("VIP"); });
            return;
        }

        SocketController.api("Main.addAction", null, (d) =>
        {
            // The row is looked up at the current purchase count, not count + 1 as in
            // `UpdateBuyActionUI`, and its stamina amount is shown as an "action:" award.
            Base_cost_get cost = DBManager.I.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=" + "1" + " and " + "num=" + (DataPort.user.data.numAddAction));
            DataPort.tip.ViewAwardList("action:" + cost.get.ToString());
            UpdateBuyActionUI();
        });
    }

    /// <summary>
    /// 打开vip界面
    /// </summary>
    public void OnClickOpenVIPUI()
    {
        // The panel closes before the VIP screen opens.
        MainController.CloseUI("TipBuyAction");
        MainController.OpenUI("VIP");
    }

    public void OnClickCloseUI()
    {
        MainController.CloseUI("TipBuyAction");
    }
}

/// <summary>
/// Holds what one claim-slot cell shows: the server status, the stamina given, the repick spar
/// price, the hour-range title and the raw award string.
/// </summary>
public class UserActionGet {
    public int id;
    public int status;//0-可领取，1-可补领
    public int actionNum;//领取体力
    public int repickSpar;//补领花费
    public string titleStr = string.Empty;
    public string award = string.Empty;

}

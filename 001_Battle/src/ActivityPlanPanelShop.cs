/*
 * Shows a time-limited plan shop as a scrolling table, with countdowns to the plan's end and to
 * the next stock refresh. SetData stores the plan, reads the refresh period from its JSON
 * property, wires the table delegates and requests shop data. Each reply only reloads the table,
 * whose rows are read from DataPort every time the table asks. Update drives a countdown that runs
 * once per server second and asks the server for a reset when the refresh cycle wraps. Row clicks
 * go through OnClickBtn, which checks end time, VIP level, currency and a one-second throttle
 * before sending the purchase.
 */
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ActivityPlanPanelShop : MonoBehaviour
{
    [SerializeField]
    private TableView view;
    [SerializeField]
    private GameObject cellRes;

    [SerializeField]
    private GameObject[] cellResObjs;
    [SerializeField]
    Text txt_refreshTime;
    [SerializeField]
    Text txt_endTime;

    long endTimer;
    /// <summary>
    /// Server time of the last accepted purchase click; starting at -1 lets the first click pass
    /// the throttle.
    /// </summary>
    private int time = -1;

    private Base_plan bp;
    float t = 0;

    /// <summary>
    /// Last server second handled by ViewTime, so the countdown work runs once per second rather
    /// than every frame.
    /// </summary>
    private int timeCur = 0;
    /// <summary>
    /// Refresh period in seconds, read from the plan's property JSON.
    /// </summary>
    private int reTime = 0;
    private int timeEnd = 0;
    /// <summary>
    /// Countdown value of the previous tick; starting it at reTime means the first tick cannot look
    /// like a wrap.
    /// </summary>
    int timeRe_last = 0;

    private void Awake()
    {
        cellRes.gameObject.SetActive(false);
    }

    private void Start()
    {

    }



    public void SetData(Base_plan basePlan)
    {
        bp = basePlan;
        endTimer = int.Parse( bp.time_e);
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(bp.property);
        reTime = timeRe_last=(int)data["reTime"];
        cellRes.gameObject.SetActive(false);
        // Delegates are wired before the request so the reply's reload has them.
        setView();
        toapi(false);
    }

    public void onEnterBefof()
    {

    }





    private void Update()
    {
        ViewTime();
    }

    private void ViewTime()
    {
        if (bp == null || timeCur == Singleton.Instance.curServerTime) return;
        timeCur = Singleton.Instance.curServerTime;

        // Seconds left in the current refresh cycle, counted from the plan start. With reTime
        // 3600, start 1000 and now 4700: 3700 % 3600 = 100, so 3500 remain.
        var cur = reTime - ((timeCur - int.Parse(bp.time_s)) % reTime);
        timeEnd = int.Parse(bp.time_e) - timeCur;
        if (timeEnd > 0)
        {
            // More than an hour left uses the format with days.
            if (timeEnd > 3600) { txt_endTime.text = Language.Get(48006, Func.dateFormat("d h:m:s", timeEnd)); }
            else if (timeEnd != 0) { txt_endTime.text = Language.Get(48006, Func.dateFormat("h:m:s", timeEnd)); }
            txt_refreshTime.text = Language.Get(48007, Func.dateFormat("h:m:s", cur));
            // The countdown normally drops by one per tick. A rise of more than 10 means a new
            // cycle began (last 1, now 3600), so the shop data is requested again with a reset.
            if (timeRe_last + 10 < cur)
            {
                toapi(true);
            }
            timeRe_last = cur;
        }
        else
        {
            txt_refreshTime.text = Language.Get(48008);
            txt_endTime.text = Language.Get(48009);
        }

    }

    void changData(User_activity p)
    {
        setData();
    }

    public void toapi(bool isReset = false)
    {
        var jsonData = new JsonData();
        jsonData["pid"] = bp.id;
        jsonData["isReset"] = isReset;
        SocketController.api("Plan.getShopData", jsonData, _data =>
        {
            setData();
        });
    }
    private List<Base_planShop> listData { get { return DataPort.activityYY.planShop.baseActShop; } }

    public void setData()
    {
        view.ReloadData(-2, false);
    }



    private void setView()
    {
        view.delegateNumberOfCells = (TableView t) =>
        {
            return listData.Count;
        };
        // Every shop type gets the same row height of 185.
        view.delegateSizeOfIndex = (TableView t, int i) =>
        {
            switch (VersionInit.Instance.versionVo.planShopType)
            {
                case VersionEnum.PlanShopType.OTHER:
                    return 185;
                case VersionEnum.PlanShopType.XINGKONG:
                    return 185;
                default:
                    return 185;
            }
        };
        view.delegateTransformOfIndex = (TableView t, int i) =>
        {
            // A recycled row is reused; otherwise the hidden template is cloned.
            RectTransform cellRect = t.DequeueReusabelCell(i);
            PlanCellShop cell;
            if (cellRect == null)
            {
                var resObj = cellRes;
                cellRect = Instantiate(resObj).gameObject.GetComponent<RectTransform>();
                cell = cellRect.gameObject.GetComponent<PlanCellShop>();
            }
            else
            {
                cell = cellRect.gameObject.GetComponent<PlanCellShop>();
            }
            // Clicks on the row come back to OnClickBtn with that row's data.
            cell.setData(listData[i], (Base_planShop p) => { OnClickBtn(p); }, bp);
            return cellRect;
        };
    }
    void OnClickBtn(Base_planShop dataBase)
    {
        if (timeEnd <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(48010), false);
            return;
        }
        else if (dataBase.vip > DataPort.user.data.vip)
        {
            DataPort.tip.ViewSys(Language.Get(48011), false);
            return;
        }
        else if (DataPort.user.data.spar < dataBase.curPrice)//仙玉不足
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
            {

                MainController.OpenUI("Charge", null, null, false, false, null);
            });
            return;
        }
        // Accepts a click only when more than one server second has passed since the last accepted
        // one.
        if (Singleton.Instance.curServerTime - this.time > 1)
        {
            this.time = Singleton.Instance.curServerTime;
        }
        else
        {
            return;
        }

        var jsonData = new JsonData();
        jsonData["aid"] = dataBase.id;
        jsonData["pid"] = bp.id;
        SocketController.api("Plan.buyShop", jsonData, _data =>
        {
            // After a purchase, the granted items are shown and the table is reloaded from
            // DataPort.
            DataPort.tip.ViewAwardList(_data["addWards"].ToString());
            setData();
        });
    }


    private void OnDestroy()
    {
    }
}

/*
 * Shows a scrollable grid of point-shop entries that are bought with pump score. Awake requests
 * "BoxPump.openShop" from the server. The reply and the two point-change events on DataPort.box
 * all call updataUI, which rebuilds dataList from DataPort.box.boxPointsShopTW and reloads the
 * grid at the top. OnUpdateCell gives each cell its entry and a click handler that opens a buy
 * tip. Cells call toApiUpdata when their timers run out, and it repeats the server request at most
 * once per 30 seconds of server time.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class CardShopController : GridDataListController<CardShopItemCellVo>
{
    [SerializeField]
    Text txtScore;
    #region U3功能
    /// <summary>
    /// 单例
    /// </summary>
    public static CardShopController Instance;
    /// <summary>
    /// 是延迟更新
    /// </summary>
    public bool isToApi;
    /// <summary>
    /// Server time of the last throttled request, used only by toApiUpdata; it starts at 0 because
    /// Awake's first request does not set it.
    /// </summary>
    private int currTime;
    #endregion

    #region U3方法
    protected override void Awake()
    {
        prefabCell.gameObject.SetActive(false);
        base.Awake();
        Instance = this;
        JsonData data = new JsonData();
        SocketController.api("BoxPump.openShop", data, cbOpen, true);
    }

    /// <summary>
    /// 延迟更新30s的
    /// </summary>
    public void toApiUpdata()
    {
        // Throttle: with currTime 1000, a call at server time 1020 returns (20 < 30); a call at
        // 1030 passes and stores 1030, so every expired cell calling this each second produces one
        // request per 30 seconds.
        if (Singleton.Instance.curServerTime - currTime < 30) { return; }
        currTime = Singleton.Instance.curServerTime;
        JsonData data = new JsonData();
        SocketController.api("BoxPump.openShop", data, cbOpen, true);
    }

    void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable; OnDestroy removes them again, which
        // has no effect if they are already gone.
        DataPort.box.onValueChangedPointTW += ChangeValue;
        DataPort.box.onValueChangedPointShopTW += ChangeValue;
    }
    void OnDisable()
    {
        DataPort.box.onValueChangedPointTW -= ChangeValue;
        DataPort.box.onValueChangedPointShopTW -= ChangeValue;
    }

    /// <summary>
    /// 积分变化UI刷新
    /// </summary>
    /// <param name="obj"></param>
    void ChangeValue(object obj)
    {
        updataUI();
    }

    /// <summary>
    /// 抽卡信息的回调
    /// </summary>
    /// <param name="obj"></param>
    void cbOpen(JsonData obj)
    {
        updataUI();
    }

    void Start()
    {

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (dataList != null)
        {
            dataList.Clear();
        }
        // Clearing Instance lets cells whose timers are still running see that no controller
        // exists and skip the refresh call.
        dataList = null;
        Instance = null;
        DataPort.box.onValueChangedPointTW -= ChangeValue;
        DataPort.box.onValueChangedPointShopTW -= ChangeValue;
    }
    protected override void OnNewCell(RectTransform cell, int i)
    {
        base.OnNewCell(cell, i);
    }
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        base.OnUpdateCell(cell, i);
        CardShopItemCell cardShopitem = cell.GetComponent<CardShopItemCell>();
        // Assigned only while empty, so a cell that is reused keeps the same handler instead of
        // having it set again on each update.
        if (cardShopitem.OnClickCell == null)
        {
            cardShopitem.OnClickCell = OnClickPointShopCell;
        }
        cardShopitem.Data = dataList[i];
    }

    /// <summary>
    /// 卡片商店格子回调
    /// </summary>
    /// <param name="vo"></param>
    private void OnClickPointShopCell(CardShopItemCellVo vo)
    {
        TipBuyVo buyvo = new TipBuyVo();
        buyvo.baseId = vo.baseData.id;
        buyvo.currency = Currency.Pump;
        // numOrScore[1] is the price and numOrScore[0] is the amount, joined as "award:amount" for
        // CommonCellData; the same split is used by CardShopItemCell.UpdateUI.
        buyvo.price = vo.baseData.numOrScore[1];
        CommonCellData cell = new CommonCellData(vo.baseData.award + ":" + vo.baseData.numOrScore[0]);
        buyvo.originData = cell;
        // Items of type "pf" get localized text 22016 appended to their name, matching how the
        // cell labels them.
        if (cell.strType.Equals("pf"))
        {
            buyvo.name = cell.name + Language.Get(22016);
        }
        else
        {
            buyvo.name = cell.name;
        }
        buyvo.content = cell.info;
        buyvo.isChangeNum = false;
        buyvo.onSuccess = () =>
        {
        };
        DataPort.tip.ViewBuy(buyvo);
    }

    public override void Reload()
    {
        base.Reload();
    }
    public override void ReloadToTop()
    {
        base.ReloadToTop();
    }
    public override void ReloadToTopWithAnimation()
    {
        base.ReloadToTopWithAnimation();
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void updataUI()
    {
        if (dataList == null) { dataList = new List<CardShopItemCellVo>(); }
        // The list is cleared before the null check, so with no shop data the old entries are
        // gone, but the grid is not reloaded and the score text is not updated.
        dataList.Clear();
        var m = DataPort.box.boxPointsShopTW;
        if (m == null)
        {
            return;
        }
        // Entries from rpid come first, with rtime and isReadCard true; entries from opid follow,
        // with otime and false; each id becomes a database lookup in the entry's constructor.
        string[] idssa = m.rpid.ToArray(',', true, true);
        for (int i = 0; i < idssa.Length; i++)
        {
            CardShopItemCellVo vo = new CardShopItemCellVo(idssa[i], m.rtime, true);
            dataList.Add(vo);
        }
        idssa = m.opid.ToArray(',', true, true);
        for (int i = 0; i < idssa.Length; i++)
        {
            CardShopItemCellVo vo = new CardShopItemCellVo(idssa[i], m.otime, false);
            dataList.Add(vo);
        }
        txtScore.text = Func.Obj2StringNumber(DataPort.user.data.pumpScore, -1);
        ReloadToTop();
    }

    public void OnClickGoToCard()
    {
        // Closes whichever parent panel is open, Exchange if found, otherwise CardShop, before the
        // card-draw view is opened.
        if (UIViewManager.FindPanel("Exchange"))
        {
            MainController.CloseUI("Exchange", false);
        }
        else
        {
            MainController.CloseUI("CardShop", false);
        }
        // ChouCardV2 opens only if no DrawHeroCardV2 instance exists; PUMP_TW servers pass
        // Type_Limit as its data, and other servers pass null.
        if (DrawHeroCardV2.instance == null)
        {
            if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.PUMP_TW)
            {
                MainController.OpenUI("ChouCardV2", null, DrawHeroCardV2.Type_Limit, false, false, null);
            }
            else
            {
                MainController.OpenUI("ChouCardV2", null, null, false, false, null);
            }

        }
    }
    #endregion
}

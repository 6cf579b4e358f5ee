/*
 * Displays one point-shop entry: a CommonCell icon, a name, a cost and a countdown to the entry's
 * time. A repeating one-second timer updates the countdown, and once it reaches zero it asks the
 * live CardShopController to refresh the shop; the controller limits those refreshes to one per 30
 * seconds. A click passes the entry to OnClickCell, which the controller sets. CardShopItemCellVo
 * loads its Base_box_score_shop row from the award "pf_" plus the id. ExchangeOpenVO carries the
 * options used to open the Exchange view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 抽卡商店子节点
/// </summary>
public class CardShopItemCell : UIViewController<CardShopItemCellVo>
{
    /// <summary>
    /// 内容GameObject
    /// </summary>
    CommonCell cell;

    /// <summary>
    /// 内容装饰Transform
    /// </summary>
    [SerializeField]
    Transform trans_cell;

    /// <summary>
    /// 名字
    /// </summary>
    [SerializeField]
    Text txt_name;
    /// <summary>
    /// 消耗
    /// </summary>
    [SerializeField]
    Text txt_cost;
    /// <summary>
    /// 时间显示
    /// </summary>
    [SerializeField]
    Text txtTime;

    /// <summary>
    /// 消耗的资源
    /// </summary>
    [SerializeField]
    Image img_cost;

    /// <summary>
    /// 买商品回调
    /// </summary>
    public Action<CardShopItemCellVo> OnClickCell;
    string timeTipL = string.Empty;
    string timeTipR = string.Empty;
    private int currTime;
    #region U3方法
    protected override void Awake()
    {
        base.Awake();
    }
    void Start()
    {
        // Runs updataTime at once and then every second until OnDestroy cancels it.
        InvokeRepeating("updataTime", 0, 1);
    }

    void OnDestroy()
    {
        CancelInvoke();
        if (cell != null)
        {
            cell.Clear();
        }

        if (OnClickCell != null)
        {
            OnClickCell = null;
        }
    }
    #endregion
    #region 内容更新
    /// <summary>
    /// 更新内容
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        string aaa = Data.baseData.award;
        int[] d = Data.baseData.numOrScore;
        // Needs numOrScore to hold at least two values: index 0 is the amount shown in the icon
        // and index 1 is the cost shown below.
        var commoncell = new CommonCellData(aaa + ":" + d[0]);
        // The CommonCell is created under trans_cell on the first update only; later updates reuse
        // it by replacing its Data.
        if (cell == null)
        {
            this.cell = CommonCell.Create(trans_cell, commoncell);
        }
        else
        {
            cell.Data = commoncell;
        }

        if (this.cell.Data.strType.Equals("pf"))
        {
            txt_name.text = this.cell.Data.name + Language.Get(22016);
        }
        else
        {
            txt_name.text = this.cell.Data.name;
        }
        txt_cost.text = Func.Obj2StringNumber(d[1], -1);

        updataTime();
    }
    #endregion

    /// <summary>
    /// 更新时间
    /// </summary>

    public void updataTime()
    {
        // Remaining seconds are the entry's end time minus server time, for example 5000 - 4990 =
        // 10; a negative result is clamped to 0 and triggers a shop refresh request on every tick
        // until new data arrives.
        currTime = Data.time - Singleton.Instance.curServerTime;
        if (currTime < 0)
        {
            currTime = 0;
            if (CardShopController.Instance)
            {
                CardShopController.Instance.toApiUpdata();
            }
        }
        txtTime.text = Language.Get(22034, new string[] { Func.dateFormatDay(currTime) });
    }

    public void OnBtnClickCell()
    {
        if (OnClickCell != null)
        {
            OnClickCell(Data);
        }
    }
}

public class CardShopItemCellVo
{
    public int time;
    public string pid;
    public bool isReadCard;
    public Base_box_score_shop baseData;

    public CardShopItemCellVo(string _pid, int _time, bool _isReadCArd)
    {
        this.time = _time;
        this.pid = _pid;
        this.isReadCard = _isReadCArd;
        // The id is matched against award "pf_<pid>", with single quotes doubled for the SQL
        // literal and a null pid treated as empty; baseData is whatever SelectFirstDB returns for
        // that filter.
        baseData = DB.DBManager.I.DBH.SelectFirstDB<Base_box_score_shop>("base_box_score_shop", "award='pf_" + (pid ?? string.Empty).Replace("'", "''") + "'", string.Empty);
    }
}
/// <summary>
/// 兑换界面
/// </summary>
public class ExchangeOpenVO
{
    /// <summary>
    /// 如果是积分兑换的就填 ExchangeOpenVO.TYPE_SCORE
    /// </summary>
    public string typeOpen = string.Empty;
    /// <summary>
    /// 是否每个界面都关，true代表关闭到主界面false关自己
    /// </summary>
    public bool typeCloseToMain = true;
    /// <summary>
    /// 打开Exchange界面里需要表现的tab的类型
    /// </summary>
    public string typeData = string.Empty;

    /// <summary>
    /// _typeData is optional and defaults to an empty string, the same as the field's initial
    /// value.
    /// </summary>
    public ExchangeOpenVO(string _typeOpen, bool _typeCloseToMain, string _typeData = "")
    {
        typeOpen = _typeOpen;
        typeCloseToMain = _typeCloseToMain;
        typeData = _typeData;
    }
}

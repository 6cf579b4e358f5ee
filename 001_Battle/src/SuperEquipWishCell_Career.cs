/*
 * Drives one selectable wish row. Each refresh shows the wish duration after the VIP reduction,
 * the guaranteed item, and the chance item with its rate raised by the current wish-level bonus.
 * It then shows the material and currency costs and works out a status from the user's active and
 * finished wish logs. That status, held in CurStatus, decides which buttons show and what a click
 * on the cost button does. A click either shows a tip or hands off to the owner: OnClickBtnAction
 * starts a wish and OnClickGain claims one, and both are null-checked before use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class SuperEquipWishCell_Career : UIDataController<Base_artifact_wish>
{
    [SerializeField] private TextMeshProUGUI txt_wishType;
    [SerializeField] private LanguageLabel txt_wishInfo;
    [SerializeField] private LanguageLabel txt_mightGet;
    [SerializeField] private TextMeshProUGUI txt_cost;
    [SerializeField] private TextMeshProUGUI txt_vip;

    [SerializeField] private RectTransform rect_must;
    [SerializeField] private RectTransform rect_might;
    [SerializeField] private RectTransform rect_container;

    /// <summary>
    /// Only the first prefab is used, as the template for every cost material cell.
    /// </summary>
    [SerializeField] private GameObject[] pref_cells;

    [SerializeField] private Button btn_wishing;
    [SerializeField] private TextMeshProUGUI txt_wishing;
    [SerializeField] private Button btn_cost;
    [SerializeField] private Button btn_vip;

    [SerializeField] private Image img_cost;
    /// <summary>
    /// Index 0 is used for gold costs and for any unmatched currency; index 1 is used for spar.
    /// </summary>
    [SerializeField] private Sprite[] spr_cost;

    private CommonCell cell_must;
    private CommonCell cell_might;

    /// <summary>
    /// Pool of material cells kept across refreshes; entries are reused by index, and surplus ones
    /// are hidden rather than destroyed.
    /// </summary>
    private List<WishCellMatrial> listMat;

    private int vipLv;

    /// <summary>
    /// Start callback; it receives the wish row's id, not its artifact id.
    /// </summary>
    public Action<int> OnClickBtnAction;
    /// <summary>
    /// Claim callback for a finished wish on this row, passed the row's data.
    /// </summary>
    public Action<Base_artifact_wish> OnClickGain;

    private int _status;

    /// <summary>
    /// 祝福状态
    /// 自身值：
    ///         0：未开始祝福
    ///         2：正在祝福
    ///       
    /// 他系值
    ///         3：vip 不足
    ///         4：已祝福结束
    ///         5：置灰不让点击
    /// </summary>
    private int CurStatus
    {
        set
        {
            _status = value;
        }
        get
        {
            return _status;
        }
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        Base_vip bv = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip);
        // Duration in seconds is hours times 3600, shortened by the VIP level's wish time
        // fraction; for example, 2 hours with 0.1 gives 7200 × 0.9 = 6480.
        int time = (int)(1f * Data.time * 60f * 60f * (1f - bv.wishtime));
        txt_wishInfo.text = Language.Get(10072, new string[] { Func.dateFormat("h:m:s", time), Func.Obj2StringNumber(Data.exp) }, '#');

        if (cell_must == null)
        {
            cell_must = CommonCell.Create(rect_must);
        }
        cell_must.Data = new CommonCellData(Data.mustOP);

        // The chance entry has the form item|rate: the first part feeds the chance cell, and the
        // second is the base rate as a fraction.
        string[] arr2 = Data.rateOP.ToArray('|');
        if (cell_might == null)
        {
            cell_might = CommonCell.Create(rect_might);
        }
        cell_might.Data = new CommonCellData(arr2[0]);


        float tmpUp = 0;
        // The bonus for the user's current wish level is added to the base rate; if no upgrade row
        // matches that level, the bonus stays 0.
        Base_artifact_wish_upgrade baw = DataPort.artifact.ListbaseArtifactWishUpgrade.Find(d => d.lv == DataPort.artifact.userWish.lv);
        if (baw != null)
        {
            tmpUp = baw.up;
        }
        float rated = Func.str2NumberFloat(arr2[1], NumberStyles.Any);
        rated += tmpUp;
        // Shown as a whole percent; for example, base 0.25 plus bonus 0.05 gives 30.
        float rate = rated * 100;

        txt_mightGet.text = Language.Get(10073, new string[] { rate.ToString("f0") });

        HandlerCostData(Data.cost);


        // Currency is a key:amount pair, and only the amount after the colon is displayed.
        int currencyNum = Func.str2NumberInt(Data.currency.ToArray(':')[1], NumberStyles.Any);

        // Type 0 rows have no VIP requirement, so the cost button shows and the VIP button hides.
        if (Data.type == 0)
        {
            btn_vip.gameObject.SetActive(false);
            btn_cost.gameObject.SetActive(true);
            txt_wishType.text = Language.Get(10070);
            txt_cost.text = Language.Get(10075, new string[] { Func.Obj2StringNumber(currencyNum) });
        }
        else
        {
            txt_wishType.text = Language.Get(10071);
            vipLv = DataPort.user.GetUser().vip;
            // Other row types need the user's VIP level to reach Data.vip before they can be paid
            // for.
            if (vipLv >= Data.vip)
            {
                btn_vip.gameObject.SetActive(false);
                btn_cost.gameObject.SetActive(true);

                txt_cost.text = Language.Get(10075, new string[] { Func.Obj2StringNumber(currencyNum) });
            }
            else
            {
                btn_vip.gameObject.SetActive(true);
                btn_cost.gameObject.SetActive(false);

                txt_vip.text = Language.Get(10074, new string[] { Func.Obj2StringNumber(Data.vip) });
                btn_wishing.gameObject.SetActive(false);
                CurStatus = 3;
                // Returning here leaves the currency icon untouched and skips HanderStatus, so
                // status 3 overrides any wish log state for this row.
                return;
            }
        }

        // The icon is picked by substring match on the currency key.
        if (Data.currency.Contains("gold"))
        {
            img_cost.sprite = spr_cost[0];
        }
        else if (Data.currency.Contains("spar"))
        {
            img_cost.sprite = spr_cost[1];
        }
        else
        {
            img_cost.sprite = spr_cost[0];
        }

        HanderStatus();
    }

    /// <summary>
    /// 设置当前状态
    /// </summary>
    private void HanderStatus()
    {
        // Both logs belong to the user, not to a row, so each row compares them against its own
        // aid and id.
        User_artifact_wish_log uawlNoWished = DataPort.artifact.GetUserArtifactWishOnWishing();
        User_artifact_wish_log uawlWished = DataPort.artifact.GetUserArtifactWishOnWished();

        bool isStartedWish = uawlNoWished != null;
        bool isEndedwish = uawlWished != null;

        // With no active or finished wish, the cost and VIP buttons stay as UpdateUI set them.
        if (!isStartedWish && !isEndedwish)
        {
            //未祝福
            CurStatus = 0;
            btn_wishing.gameObject.SetActive(false);
        }
        else if (isStartedWish)
        {
            // Only the row that started the wish shows the in-progress button; every other row
            // becomes status 5 and is blocked.
            if (uawlNoWished.BaseData.aid == Data.aid && uawlNoWished.BaseData.id == Data.id)
            {
                btn_vip.gameObject.SetActive(false);
                btn_cost.gameObject.SetActive(false);

                btn_wishing.gameObject.SetActive(true);
                txt_wishing.text = Language.Get(10037);

                CurStatus = 2;
            }
            else
            {
                btn_wishing.gameObject.SetActive(false);
                CurStatus = 5;
            }

        }
        else if (isEndedwish)
        {
            // The row whose wish finished switches to the claim state 4, and the other rows are
            // blocked while it waits.
            if (uawlWished.BaseData.aid == Data.aid && uawlWished.BaseData.id == Data.id)
            {
                btn_vip.gameObject.SetActive(false);
                btn_cost.gameObject.SetActive(false);

                btn_wishing.gameObject.SetActive(true);
                txt_wishing.text = Language.Get(10054);

                CurStatus = 4;
            }
            else
            {
                btn_wishing.gameObject.SetActive(false);
                CurStatus = 5;
            }
        }
    }

    /// <summary>
    /// 处理消耗物品的个数
    /// </summary>
    /// <param name="data"></param>
    private void HandlerCostData(string data)
    {
        if (listMat == null)
        {
            listMat = new List<WishCellMatrial>();
        }

        // Cost is a comma list with one entry per material; for example, three existing cells and
        // a two-entry cost reuse cells 0 and 1 and hide cell 2.
        string[] arr = data.ToArray(',');
        WishCellMatrialVo wcmv = null;
        WishCellMatrial wcm = null;

        if (arr.Length < listMat.Count)
        {
            for (int i = arr.Length; i < listMat.Count; i++)
            {
                listMat[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < arr.Length; i++)
        {
            if (i < listMat.Count)
            {
                // For a reused cell, only the cost entry in its existing value object is replaced.
                wcm = listMat[i];
                wcmv = wcm.Data;
                wcmv.costData = arr[i];
            }
            else
            {
                // A new cell is created from the template and appended, so its index matches i.
                GameObject pref_cell = UnityEngine.Object.Instantiate(pref_cells[0]);
                wcm = pref_cell.GetComponent<WishCellMatrial>();
                wcmv = new WishCellMatrialVo();
                wcmv.costData = arr[i];
                pref_cell.transform.SetParent(rect_container, false);

                listMat.Add(wcm);
            }

            if (!listMat[i].gameObject.activeSelf)
            {
                listMat[i].gameObject.SetActive(true);
            }
            // Data is reassigned in both branches so the cell receives its new cost entry.
            wcm.Data = wcmv;
        }
    }

    /// <summary>
    /// 点击祝福按钮
    /// </summary>
    public void OnClickBtnCost()
    {
        // Status dispatch: statuses 5, 3 and 2 only show a tip, 4 claims, and 0 runs the checks
        // below. With the statuses this class assigns, only a status 0 click that passes every
        // check reaches StartWish.
        if (CurStatus == 5)
        {
            DataPort.tip.ViewSys(Language.Get(10053));
            return;
        }
        else if (CurStatus == 4)
        {
            if (OnClickGain != null)
            {
                OnClickGain(Data);
            }

            return;
        }
        if (CurStatus == 3)
        {
            DataPort.tip.ViewSys(Language.Get(10074));
            return;
        }
        else if (CurStatus == 0)
        {
            // The artifact must be in the user's collection; otherwise the click is dropped
            // without a tip.
            User_artifact ua = DataPort.artifact.queueNotSort.Find(d => d.aid == Data.aid);
            if (ua == null)
            {
                return;
            }
            // The level gate applies to type 0 rows only. The tip gets "+N" with N = open − 1 when
            // open is above 1 (for example, open 3 gives "+2"), and an empty string otherwise.
            if (ua.lv < Data.open && Data.type == 0)
            {
                DataPort.tip.ViewSys(Language.Get(292, new string[] { Data.open > 1 ? "+" + (Data.open - 1) : string.Empty }));
                return;
            }

            // The first element of the result picks the outcome: 0 and 1 each show their own tip,
            // and any other value moves on to the material check.
            int[] arr = DataPort.artifact.IsWishCurrenyEnough(Data.currency);
            switch (arr[0])
            {
                case 0:
                    DataPort.tip.ViewSys(Language.Get(65));
                    return;
                case 1:
                    DataPort.tip.ViewSys(Language.Get(12042));
                    return;
                default:
                    if (!DataPort.artifact.IsUpgradeItemEnough(Data.cost))
                    {
                        DataPort.tip.ViewSys(Language.Get(10033));
                        return;
                    }
                    break;
            }
        }
        else if (CurStatus == 2)
        {
            DataPort.tip.ViewSys(Language.Get(10041));
            return;
        }


        StartWish();
    }

    /// <summary>
    /// 开始祝福
    /// </summary>
    private void StartWish()
    {
        if (OnClickBtnAction != null)
        {
            OnClickBtnAction(Data.id);
        }
    }

    private void OnDestroy()
    {
        // Clears both reward cells and drops the callbacks, so the destroyed row keeps no
        // reference to its owner.
        if (cell_might != null)
        {
            cell_might.Clear();
        }
        cell_might = null;

        if (cell_must != null)
        {
            cell_must.Clear();
        }
        cell_must = null;

        OnClickBtnAction = null;
        OnClickGain = null;
    }

    public void OnClickBtnVip()
    {
        // The tip shows the VIP level this row requires.
        DataPort.tip.ViewSys(Language.Get(57, new string[] { Data.vip.ToString() }));
    }
}

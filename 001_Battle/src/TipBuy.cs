/*
 * Shows a purchase-quantity popup for one item and sends the matching buy request. The view data
 * comes from `UIViewPipeline` under "TipBuy" (`OnBeforeEnter`) and fills the labels, the currency
 * icon and an item cell through `Reset`. The quantity buttons change `num` within 1..99, and
 * `UpdataNum` redraws the count and total after each change. `OnEnter` first checks the player's
 * balance for the chosen currency, then picks one of three server calls by currency. On a
 * successful reply, `BuySuccess` destroys the popup and runs the caller's success callback.
 */
using System;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 购买数量界面
/// </summary>
public class TipBuy : MonoBehaviour
{

    [SerializeField] LanguageLabel txt_group;//分组
    [SerializeField] GameObject img_hot;//热卖
    [SerializeField] GameObject cellPArent;//显示物品的地方
    [SerializeField] LanguageLabel txtName;//物品名称
    [SerializeField] LanguageLabel txtContent;//物品描述
    [SerializeField] Text txtPrice;//价格
    [SerializeField] Text txtNum;//购买数量
    [SerializeField] Image imgCurrency;//货币单位
    [SerializeField] Sprite[] listCurrency;//货币单位
    [SerializeField] Button btnCancel;//关闭
    [SerializeField] Button btnEnter;//确定
    [SerializeField] Image btn_subDisable;//禁用减号
    [SerializeField] Image btn_addDisable;//禁用加号
    [SerializeField] Button btnSub;//减号
    [SerializeField] Button btnAdd;//加号
    [SerializeField] Button btn_min;//最小值
    [SerializeField] Button btn_max;//最大值


    /// <summary>
    /// Starts with the disabled-button overlays, the group label and the hot-sale marker hidden,
    /// since nothing else shown here turns them on.
    /// </summary>
    private void Awake()
    {
        btn_subDisable.gameObject.SetActive(false);
        btn_addDisable.gameObject.SetActive(false);
        txt_group.gameObject.SetActive(false);
        img_hot.gameObject.SetActive(false);
    }

    //货币图片
    Sprite currencySpr(int id)
    {
        if (listCurrency.Length > id)
        {
            return listCurrency[id];
        }
        return null;
    }

    /// <summary>
    /// Index 1 of `listCurrency`, the same order `Reset` relies on: 0 gold, 1 spar, 2 point, 3
    /// pump.
    /// </summary>
    Sprite sparSpr
    {
        get
        {
            return currencySpr(1);
        }
    }

    Sprite goldSpr
    {
        get
        {
            return currencySpr(0);
        }
    }

    Sprite pointSpr
    {
        get
        {
            return currencySpr(2);
        }
    }

    CommonCell cell;



    private TipBuyVo tipVo;

    /// <summary>
    /// Reads the view data stored for "TipBuy" and rebuilds the whole popup from it, so the same
    /// instance can be reused for another item.
    /// </summary>
    public void OnBeforeEnter()
    {
        TipBuyVo vo = UIViewPipeline.Get("TipBuy") as TipBuyVo;
        Reset(vo);
    }

    void Reset(TipBuyVo vo)
    {
        // `tipVo` is kept for `OnEnter`, `UpdataNum` and `ResetItem`, which all read it later; the
        // quantity starts from the caller's `vo.num` rather than the field's default of 1.
        tipVo = vo;
        num = vo.num;
        txtName.text = vo.name;
        txtContent.text = vo.content;
        // The minus, plus, min and max buttons are shown only when the caller allows the quantity
        // to change; otherwise `vo.num` is final.
        btnSub.gameObject.SetActive(vo.isChangeNum);
        btnAdd.gameObject.SetActive(vo.isChangeNum);
        btn_min.gameObject.SetActive(vo.isChangeNum);
        btn_max.gameObject.SetActive(vo.isChangeNum);
        // A currency not listed here keeps whatever sprite the icon already had.
        switch (vo.currency)
        {
            case Currency.Gold:
                imgCurrency.sprite = goldSpr;
                break;
            case Currency.Spar:
                imgCurrency.sprite = sparSpr;
                break;
            case Currency.Point:
                imgCurrency.sprite = pointSpr;
                break;
            case Currency.Pump:
                imgCurrency.sprite = currencySpr(3);
                break;
        }
        // `UpdataNum` needs `tipVo` set above because it multiplies `tipVo.price`.
        UpdataNum();
        ResetItem();
    }

    void ResetItem()
    {
        // The cell is created once under `cellPArent` and cleared on later resets, so repeated
        // opens reuse one cell instead of stacking new ones.
        if (!cell)
        {
            cell = CommonCell.Create(cellPArent.transform);
        }
        else if (cell)
        {
            cell.Clear();
        }
        // Exact type match: only an object whose runtime type is `CommonCellData` is used as is;
        // anything else, including a subclass, is wrapped in a new `CommonCellData`.
        if(tipVo.originData.GetType() == typeof(CommonCellData))
        {
            cell.Data = tipVo.originData as CommonCellData;
        }
        else
        {
            cell.Data = new CommonCellData(tipVo.originData);
        }

    }

    void UpdataNum()
    {
        txtNum.text = num.ToString();
        // The total is price times quantity, e.g. price 20 and num 3 shows 60 after formatting.
        txtPrice.text = Func.Obj2StringNumber(tipVo.price * num);
    }

    /// <summary>
    /// Default before `Reset` runs; `Reset` overwrites it with the caller's quantity.
    /// </summary>
    int num = 1;

    public void OnCancel()
    {
        // Hides the view before calling back, so the callback runs with the popup already on its
        // way out.
        UIViewSwitcher.SetState(nameof(TipBuy), ViewState.Hide);
        if (tipVo.onCancel != null)
        {
            tipVo.onCancel();
        }
    }

    /// <summary>
    /// Only gold and spar are checked; every other currency returns false. A spar shortfall also
    /// offers a dialog that closes the card animation and opens the charge screen.
    /// </summary>
    public bool CheckMoney()
    {
        if (tipVo.currency == Currency.Gold)
        {
            return DataPort.user.data.gold >= tipVo.price * num;
        }
        else if (tipVo.currency == Currency.Spar)
        {
            bool check = DataPort.user.data.spar >= tipVo.price * num;
            if (!check)
            {
                DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
                {
                    if (CardAnimManager_TW.instance) CardAnimManager_TW.instance.Close();
                    MainController.OpenUI("Charge");
                });
            }
            return check;
        }
        return false;
    }

    public void OnEnter()
    {
        // Copies the chosen quantity back into `tipVo` before the checks, since the requests below
        // read `tipVo.num`.
        tipVo.num = num;
        // Each currency branch compares the balance with price times quantity. On a shortfall it
        // shows a message and returns before any request is sent.
        if (tipVo.currency == Currency.Gold)
        {
            if (DataPort.user.data.gold < tipVo.price * num)
            {
                DataPort.tip.ViewSys(Language.Get(65), false);
                return;
            }
        }
        else if (tipVo.currency == Currency.Spar)
        {
            if (DataPort.user.data.spar < tipVo.price * num)
            {
                DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
                {
                    if (CardAnimManager_TW.instance) CardAnimManager_TW.instance.Close();
                    MainController.OpenUI("Charge");
                });
                return;
            }
        }
        else if (tipVo.currency == Currency.Point)
        {
            if (DataPort.user.data.point < tipVo.price * num)
            {
                DataPort.tip.ViewSys(Language.Get(186), false);
                return;
            }
        }
        else if (tipVo.currency == Currency.Pump)
        {
            if (DataPort.user.data.pumpScore < tipVo.price * num)
            {
                DataPort.tip.ViewSys(Language.Get(50043), false);
                return;
            }
        }

        // Point purchases send goods id and count; pump exchanges send only the id, with no count;
        // all other currencies go through the item shop with item id, count and `tableType`.
        if(tipVo.currency == Currency.Point)
        {
            JsonData jsObj = new JsonData();
            jsObj["gid"] = tipVo.baseId;
            jsObj["num"] = tipVo.num;
            SocketController.api("Point.BuyGoods", jsObj, (js) => {
                // `BuySuccess` destroys the popup, but Unity defers destruction to the end of the
                // frame and `OnDestroy` does not clear `tipVo`, so the award check below still
                // works.
                BuySuccess();
                if (tipVo.showAwardList)
                {
                    // The server reply's "addWards" field is passed on as a string to the award
                    // list view.
                    DataPort.tip.ViewAwardList(js["addWards"].ToString());
                }
            });
        }
        else if (tipVo.currency == Currency.Pump)
        {
            JsonData jsObj = new JsonData();
            jsObj["id"] = tipVo.baseId;
            SocketController.api("BoxPump.exchange", jsObj, (js) => {
                BuySuccess();
                if (tipVo.showAwardList)
                {
                    DataPort.tip.ViewAwardList(js["addWards"].ToString());
                }
            });
        }
        else
        {
            JsonData jsObj = new JsonData();
            jsObj["iid"] = tipVo.baseId;
            jsObj["num"] = tipVo.num;
            jsObj["tableType"] = tipVo.tableType;
            SocketController.api("Item.BuyItem", jsObj, (js) => {
                BuySuccess();
                if (tipVo.showAwardList)
                {
                    DataPort.tip.ViewAwardList(js["addWards"].ToString());
                }
                // Only the item-shop path refreshes the top bar, after the success callback.
                if(MainTop.instances != null)
                {
                    MainTop.instances.upDataUI();
                }
            });
        }    
    }

    //add 增加(true)还是减少(false)购买数量
    public void OnUpdataNum(bool add)
    {
        if (add)
        {
            // Adding stops at 99.
            if (num < 99)
            {
                num++;
            }
        }
        else
        {
            // `num -= 1` decrements in place and `Math.Max` then lifts it back to at least 1, e.g.
            // 1 becomes 0 and is reset to 1.
            num = Math.Max(1, num -= 1);
        }
        UpdataNum();
    }

    public void OnClickMaxMin(bool isAdd)
    {
        // Jumps to the next or previous multiple of ten rather than to the absolute limits.
        num = getNumFormat(num, isAdd);
        UpdataNum();
    }

    int getNumFormat(int _num,bool _isAdd)
    {
        int t = 0;
        if (_isAdd)
        {
            // Rounds up to the next ten: 23 gives 23 - 3 + 10 = 30, and 30 gives 40.
            t = _num % 10;
            t = _num - t + 10;
        }
        else
        {
            // Rounds down to the previous ten: 23 gives 20, and a value already on a ten such as
            // 30 drops a full step to 20.
            t = _num % 10;
            t = t == 0 ? _num - 10 : _num - t;
        }
        //限制最大值和最小值
        if (t > 99)
        {
            t = 99;
        }
        if(t < 1)
        {
            t = 1;
        }
        return t;
    }

    void BuySuccess()
    {
        // Destroy is requested first and the success callback runs afterwards in the same frame.
        Destroy(gameObject);
        if (tipVo.onSuccess != null)
        {
            tipVo.onSuccess();
        }
    }

    void OnDestroy()
    {
        // Clears the reused cell so it drops its data when the popup goes away.
        if (cell)
        {
            cell.Clear();
        }
        cell = null;
    }
}

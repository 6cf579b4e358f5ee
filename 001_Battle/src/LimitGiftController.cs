/*
 * Drives the limited-time gift window: a TableView of tabs, one per User_charge_gift from
 * DataPort.limitGift, plus a LimitGiftPanelController that shows the selected gift. UpdateUI
 * reloads the list, resolves the selection through curGid and closes the window when no gift is
 * left. It runs after each DataPort.limitGift change while the window is enabled, and after each
 * tab click. A buy click on the panel passes a two-step throttle and then goes to the payment SDK.
 * The SDK callbacks ask the server to complete the purchase and refresh the window when the reply
 * reports giftBuySuccess 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using TMPro;
using UnityEngine.UI;

public class LimitGiftController : UIViewController<LimitGiftVo>
{
    [SerializeField]
    TableView tbView;

    [SerializeField]
    LimitGiftPanelController panel_limitGift;
    [SerializeField]
    GameObject pref_btn;

    int curGid = -1;

    List<User_charge_gift> listChargetGift;

    protected override void Awake()
    {
        base.Awake();
        // Starting at -1 lets the first buy click pass the throttle in OnClickPanelCharge.
        limitClickTime = -1;

        panel_limitGift.OnClickCharge = OnClickPanelCharge;
        panel_limitGift.OnTimeEnd = OnActTimeEnd;
        listChargetGift = new List<User_charge_gift>();
        tbView.delegateNumberOfCells = (t) =>
        {
            return listChargetGift.Count;
        };
        tbView.delegateSizeOfIndex = (t, i) =>
        {
            return 130;
        };
        // Rows are taken from the table's reuse queue when possible and instantiated from pref_btn
        // otherwise. Each row gets a fresh VO and the tab click handler, and shows the selected
        // look only when its ggid equals curGid.
        tbView.delegateTransformOfIndex = (t, i) =>
        {
            var cell = t.DequeueReusabelCell(i);
            LimitGiftPageCell c;
            if (cell == null)
            {
                cell = Instantiate(pref_btn).gameObject.GetComponent<RectTransform>();
                c = cell.gameObject.GetComponent<LimitGiftPageCell>();
            }
            else
            {
                c = cell.gameObject.GetComponent<LimitGiftPageCell>();
            }

            LimitGiftPageCellVo vo = new LimitGiftPageCellVo();
            vo.user_data = listChargetGift[i];
            c.OnClickPage = OnClickChangePage;
            c.Data = vo;
            c.SetCurrStatus(curGid == listChargetGift[i].ggid);
            return cell;
        };
    }


    public void OnEnable()
    {
        // Subscribing only while enabled keeps a hidden window from rebuilding on data changes.
        DataPort.limitGift.OnValueChanged += UpdateUICallBack;
    }


    public void OnDisable()
    {
        DataPort.limitGift.OnValueChanged -= UpdateUICallBack;
    }

    private void OnClickChangePage(LimitGiftPageCellVo obj)
    {
        curGid = obj.user_data.ggid;
        UpdateUI();
    }

    private void UpdateUICallBack(List<User_charge_gift> list)
    {

        UpdateUI();
    }

    void OnActTimeEnd(LimitGiftPanelVo obj)
    {
        // When the panel countdown reaches zero, the gift data is requested again; the response
        // callback does nothing here.
        SocketController.api("RechargeGift.GetData", new JsonData(), (d) => { }, true);

    }




    User_charge_gift _ucg;
    User_charge_gift ucg
    {
        set
        {
            _ucg = value;
        }
        get
        {
            return _ucg;
        }
    }

    protected override void OnBeforeShow()
    {

    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        SocketController.api("RechargeGift.GetData", new JsonData(), (d) =>{ }, true);
        
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        panel_limitGift.GetComponent<CanvasGroup>().alpha = 1;
        // The selection is resolved against the fresh list before the table reloads, so the
        // highlighted row and the panel agree on curGid.
        listChargetGift = DataPort.limitGift.GetListUserChargetGift();
        if (UpdateSelectedPage() == true)
        {
            tbView.ReloadData(-2);
            UpdatePanelLimitGift();
        }
        else
        {
            //当前没有页面显示，关闭当前界面
            OnClickClose();
            return;
        }
    }
    void UpdatePanelLimitGift()
    {
        if (ucg != null)
        {
            LimitGiftPanelVo vo = new LimitGiftPanelVo();
            vo.ucg = ucg;
            panel_limitGift.Data = vo;
        }
    }

    /// <summary>
    /// 记录上次点击的时间
    /// </summary>
    int limitClickTime;

    /// <summary>
    /// 记录当前订单的gid
    /// </summary>
    LimitGiftOrderInfo info = new LimitGiftOrderInfo();

    void OnClickPanelCharge(LimitGiftPanelVo obj)
    {
        int curTime = Singleton.Instance.curServerTime;
        // Clicks less than two server-time units after the last accepted one are dropped. After an
        // accepted click at 1000, a click at 1001 is ignored and one at 1002 goes through.
        if (curTime - limitClickTime < 2)
        {
            return;
        }
        limitClickTime = curTime;

        string name = obj.ucg.name;
        string description = obj.ucg.title;
        // The gift type and gid are kept in info so PageCallBack2 can name the gift when it
        // reports to the server.
        info.gtype = obj.ucg.type;
        info.gid = obj.ucg.gid;
        try
        {
            string orderView = "0  " + obj.ucg.fpid + "  " + obj.ucg.price.ToString() + "  " + obj.ucg.property + "  " + obj.ucg.type + "  " + obj.ucg.gid;

        }
        catch (System.Exception e)
        {
        }


        VelvaRaSDK.Instance.pay(
            0,
            obj.ucg.fpid,
            obj.ucg.price.ToString(),
            description, name,
            obj.ucg.property,
            PayCallBack,
            PageCallBack2
            , obj.ucg.type
            , obj.ucg.gid
        );
    }

    void PayCallBack(bool success, string msg)
    {
        if (success == true)
        {

            // A successful payment asks the server to execute the recharge. Only a reply
            // containing giftBuySuccess equal to 1 shows the success tip and refreshes the window.
            SocketController.api("Recharge.execute", null, (obj) =>
            {
                if ((obj as IDictionary).Contains("giftBuySuccess"))
                {
                    int v = (int)obj["giftBuySuccess"];
                    if (v == 1)
                    {
                        DataPort.tip.ViewSys(Language.Get(51005), false);
                        UpdateUI();
                    }

                }
            });
        }
    }



    void PageCallBack2(bool b, int i)
    {
        // On a false result, the gift type and gid stored at the last buy click are sent to
        // RechargeGift.TestBuy. The reply is handled as in PayCallBack.
        if (b == false)
        {

            LitJson.JsonData data = new LitJson.JsonData();
            data["type"] = info.gtype;
            data["gid"] = info.gid;

            SocketController.api("RechargeGift.TestBuy", data, (obj) =>
            {
                if ((obj as IDictionary).Contains("giftBuySuccess"))
                {
                    int v = (int)obj["giftBuySuccess"];
                    if (v == 1)
                    {
                        DataPort.tip.ViewSys(Language.Get(51005), false);
                        UpdateUI();
                    }
                }
            });
        }
    }


    /// <summary>
    /// 更新选中的page
    /// </summary>
    /// <returns></returns>
    bool UpdateSelectedPage()
    {
        // Returns false only for an empty list. With ggids [5, 7], curGid -1 selects 5 and curGid
        // 7 keeps 7. A curGid of 9, no longer in the list, falls back to 5 and rewrites curGid.
        ucg = null;
        if (listChargetGift.Count == 0)
        {
            return false;
        }
        if (curGid == -1)
        {
            ucg = listChargetGift[0];
        }
        else
        {
            ucg = listChargetGift.Find((d) => { return d.ggid == curGid; });
        }
        if (ucg != null)
        {
            curGid = ucg.ggid;
        }
        else
        {
            curGid = listChargetGift[0].ggid;
            ucg = listChargetGift[0];
        }
        return true;
    }
    public void OnClickClose()
    {
        MainController.CloseUI("LimitGift");
    }
}



//无参数的VO实例
public class LimitGiftVo
{

}



public class LimitGiftOrderInfo
{
    /// <summary>
    /// Both stay -1 until the first buy click fills them.
    /// </summary>
    public int gtype = -1;
    public int gid = -1;
}

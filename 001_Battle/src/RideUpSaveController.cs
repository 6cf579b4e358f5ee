/*
 * Confirms saving an outfit of dresses and rides. UpdateUI splits the unowned items in data into a
 * buyable row and a greyed unbuyable row, sums shop prices into expectSpar and resizes the panel
 * for the rows that remain. One button equips everything after a spar check, and the other equips
 * only owned items; both send Dress.EquipDressAndRide and call ContinueClose on reply. The static
 * CB continuation runs on those paths, but OnClickBtnClose discards it.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RideUpSaveController : UIViewController<List<System.Object>>
{
    /// <summary>
    /// CON_BUY_H and CON_CANTBUY_H are the amounts subtracted from container's sizeDelta.y when the
    /// buyable row or the unbuyable row is hidden.
    /// </summary>
    const float TOTAL_H = 600f;
    const float CON_BUY_H = 240f;
    const float CON_CANTBUY_H = 180f;

    [SerializeField]
    GameObject[] bgContainers;
    [SerializeField]
    Transform container;
    [SerializeField]
    GameObject[] conRow;
    [SerializeField]
    GameObject[] conComCell;
    [SerializeField]
    Text[] txtSpar;
    [SerializeField]
    Text txtTotalSpar;
    [SerializeField]
    Text txtReminder;
    [SerializeField]
    LanguageLabel txtBtnCancel;
    [SerializeField]
    LanguageLabel txtBtnConfirm;

    /// <summary>
    /// Sum of the shop prices of the buyable items shown; it stays 0 when nothing is buyable or no
    /// shop record is found, which switches the view to its no-purchase texts.
    /// </summary>
    int expectSpar;
    /// <summary>
    /// Set when every item is already owned; OnAfterShow then saves without waiting for a button.
    /// </summary>
    bool saveDirectly;

    // 存储弹出使用 防止被梯模式后外部变成null报错
    public static Action CB;

    List<CommonCell> comCells = new List<CommonCell>();

    public override void UpdateUI()
    {
        base.UpdateUI();
        var rBuy = new List<System.Object>();
        var rNotBuy = new List<System.Object>();
        // Owned items are skipped. An unowned item goes to rNotBuy if its shopId is 0 or its vip
        // exceeds the user's, otherwise to rBuy. Objects of other types are ignored.
        foreach(var o in data)
        {
            var t = o.GetType();
            if(t == typeof(Base_dress))
            {
                var dress = o as Base_dress;
                if(!DataPort.dress.IsContainDressId(dress.id))
                {
                    // vip不满足不计入相减cost 商城不卖计入相减cost
                    if(dress.shopId == 0 || (o as Base_dress).vip > DataPort.user.GetUser().vip)
                        rNotBuy.Add(dress);
                    else
                        rBuy.Add(dress);
                }
            }
            else if(t == typeof(Base_ride))
            {
                var ride = o as Base_ride;
                if(!DataPort.ride.IsContainRideId(ride.id))
                {
                    // vip不满足不计入相减cost 商城不卖计入相减cost
                    if(ride.shopId == 0 || ride.vip > DataPort.user.GetUser().vip)
                        rNotBuy.Add(ride);
                    else
                        rBuy.Add(ride);
                }
            }
        }

        // With nothing unowned, the backgrounds are hidden and no cells are built; the save is
        // started from OnAfterShow.
        if(rBuy.Count == 0 && rNotBuy.Count == 0)
        {
            foreach(var bgc in bgContainers)
            {
                bgc.SetActive(false);
            }

            saveDirectly = true;
            return;
        }

        expectSpar = 0;
        if(rBuy.Count > 0)
        {
            // Each row has five slots: rBuy fills conComCell[0..4], and only its first five items
            // add to expectSpar; unused slots are hidden. For example, prices 100, 200 and 50 give
            // expectSpar 350. A missing shop record blanks the label and adds nothing.
            for(int i=0;i<5;i++)
            {
                if(i < rBuy.Count)
                {
                    var t = rBuy[i].GetType();
                    Base_shop shop;
                    if(t == typeof(Base_dress))
                    {
                        shop = DB.DBManager.I.DBH.GetBaseData<Base_shop>((rBuy[i] as Base_dress).shopId);
                    }
                    else
                    {
                        shop = DB.DBManager.I.DBH.GetBaseData<Base_shop>((rBuy[i] as Base_ride).shopId);
                    }

                    if(shop != null)
                    {
                        expectSpar += shop.price;
                        txtSpar[i].text = Func.Obj2StringNumber(shop.price.ToString(), -1);
                    }
                    else
                    {
                        txtSpar[i].text = string.Empty;
                    }

                    var comCell = CommonCell.Create(conComCell[i].transform, rBuy[i]);
                    comCells.Add(comCell);
                }
                else
                {
                    conComCell[i].SetActive(false);
                }
            }

            long spar = DataPort.user.data.spar;
            // The total is shown in red when the player's spar is below it, e.g. spar 300 against
            // 350.
            txtTotalSpar.text = (spar - expectSpar >= 0) ? Func.Obj2StringNumber(expectSpar, -1) : "<color=red>" + Func.Obj2StringNumber(expectSpar, -1) + "</color>";
        }
        else
        {
            // No buyable items: row 0 is hidden, row 1 moves up by 240 into its place, and the
            // container shrinks by the same 240.
            conRow[0].SetActive(false);
            var rt1 = conRow[1].transform as RectTransform;
            var pos = rt1.anchoredPosition;
            pos.y += CON_BUY_H;
            rt1.anchoredPosition = pos;
            var rt2 = container as RectTransform;
            var size = rt2.sizeDelta;
            size.y -= CON_BUY_H;
            rt2.sizeDelta = size;
        }

        if(rNotBuy.Count > 0)
        {
            // Unbuyable items use slots five to nine and are greyed.
            for(int i=0;i<5;i++)
            {
                if(i < rNotBuy.Count)
                {
                    var comCell = CommonCell.Create(conComCell[i + 5].transform, rNotBuy[i]);
                    comCell.setGrey(true);
                    comCells.Add(comCell);
                }
                else
                {
                    conComCell[i + 5].SetActive(false);
                }
            }
        }
        else
        {
            // No unbuyable items: row 1 is hidden and the container loses 180.
            conRow[1].SetActive(false);
            var rt2 = container as RectTransform;
            var size = rt2.sizeDelta;
            size.y -= CON_CANTBUY_H;
            rt2.sizeDelta = size;
        }

        // 默认状态是可购买的
        if(expectSpar > 0)
        {
            txtReminder.text = Language.Get(177, null, '#');
            txtBtnConfirm.text = Language.Get(3, null, '#');
            txtBtnCancel.text = Language.Get(30020, null, '#');
        }
        // 不可购买
        else
        {
            // Reached when expectSpar is 0, either because nothing is buyable or because no
            // buyable item had a shop record; the confirm button is centred and cancel is hidden.
            txtReminder.text = Language.Get(30021, null, '#');
            txtBtnConfirm.text = Language.Get(30022, null, '#');
            (txtBtnConfirm.transform.parent as RectTransform).SetAnchorPositionX(0f);
            txtBtnCancel.transform.parent.gameObject.SetActive(false);
        }
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        // A local_timeout event closes the view through OnClickBtnClose, which drops CB without
        // running it.
        Server.SocketServer.AddHandleOnce("local_timeout", (j) => {
            OnClickBtnClose();
        });

        if(saveDirectly)
        {
            Invoke("OnClickBtnBuyAndSave", 0f);
        }
    }

    /// <summary>
    /// Runs the stored callback, hides the RideUp models if that view still exists, then hides this
    /// view.
    /// </summary>
    void ContinueClose()
    {
        if(CB != null)
        {
            CB();
        }

        if(RideUpController.Instance != null)
        {
            RideUpController.Instance.HideModels();
        }
        UIViewSwitcher.SetState("DressUpSave", ViewState.Hide);
    }

    public void OnClickBtnNotBuy()
    {
        // 脱掉没买的服饰和坐骑
        string dIds = string.Empty;
        string rIds = string.Empty;
        // Collects only the ids the player already owns, so the request equips those and leaves
        // out every unbought item. Ids are built with a leading comma, e.g. ",11,12", which
        // Substring(1) trims to "11,12".
        foreach(var o in data)
        {
            var t = o.GetType();
            
            if(t == typeof(Base_dress))
            {
                var dress = o as Base_dress;

                if(DataPort.dress.IsContainDressId(dress.id))
                {
                    dIds += "," + dress.id;
                }
            }
            else if(t == typeof(Base_ride))
            {
                var ride = o as Base_ride;

                if(DataPort.ride.IsContainRideId(ride.id))
                {
                    rIds += "," + ride.id;
                }
            }
        }

        dIds = dIds.Length > 0 ? dIds.Substring(1) : string.Empty;
        rIds = rIds.Length > 0 ? rIds.Substring(1) : string.Empty;

        // If nothing is owned, no request is sent and the view closes at once.
        if(dIds.Length > 0 || rIds.Length > 0)
        {
            var json = new JsonData();
            json["did"] = dIds;
            json["rid"] = rIds;
            SocketController.api("Dress.EquipDressAndRide", json, (j) => {
                ContinueClose();
            });
        }
        else
        {
            ContinueClose();
        }
    }

    public void OnClickBtnBuyAndSave()
    {
        long spar = DataPort.user.data.spar;
        // Every listed id, owned or not, is sent when spar covers expectSpar; spar equal to
        // expectSpar counts as enough.
        if(spar - expectSpar >= 0)
        {
            // 保存当前RideUp展示的ride和dress
            string dIds = string.Empty;
            string rIds = string.Empty;
            foreach(var o in data)
            {
                var t = o.GetType();
                
                if(t == typeof(Base_dress))
                {
                    var dress = o as Base_dress;
                    dIds += "," + dress.id;
                }
                else if(t == typeof(Base_ride))
                {
                    var ride = o as Base_ride;
                    rIds += "," + ride.id;
                }
            }

            dIds = dIds.Length > 0 ? dIds.Substring(1) : string.Empty;
            rIds = rIds.Length > 0 ? rIds.Substring(1) : string.Empty;

            var json = new JsonData();
            json["did"] = dIds;
            json["rid"] = rIds;
            SocketController.api("Dress.EquipDressAndRide", json, (j) => {
                ContinueClose();
            });
        }
        else
        {
            // With too little spar, a prompt appears whose callback opens the Charge UI; this view
            // stays open.
            DataPort.tip.ViewAnswer(Language.Get(30023, null, '#'), () => {
                MainController.OpenUI("Charge");
            });
        }
    }

    public void OnClickBtnClose()
    {
        // Clearing CB before hiding means the caller's continuation never runs on this path.
        CB = null;
        UIViewSwitcher.SetState("DressUpSave", ViewState.Hide);
    }

    void OnDestroy()
    {
        foreach(var cc in comCells)
        {
            cc.Clear();
        }
    }
}

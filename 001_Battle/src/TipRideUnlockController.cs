/*
 * Shows a ride to unlock with its cost items and price, and buys it on request. UpdateUI reuses
 * one ride cell, turns the comma-separated cost string into table rows and formats the price.
 * OnClickBuy checks IsRideCanBuy and sends Ride.Buy; the reply runs the data's OnSucceed and then
 * OnActionBought.
 */
using System;
using System.Collections.Generic;
using LitJson;
using TMPro;
using UnityEngine;

public class TipRideUnlockController : TipRideUnlockBaseController
{
    [SerializeField]
    RectTransform rect_ride;
    [SerializeField]
    TableView tableView;

    [SerializeField]
    GameObject[] obj_prefs; // 0: CommonItemNum
    [SerializeField]
    TextMeshProUGUI txt_cost;

    List<string> listData;
    CommonCell cell_ride;

    protected override void Awake()
    {
        base.Awake();
        // listData is assigned only in UpdateUI, just before ReloadData; every row is 180 high.
        tableView.delegateNumberOfCells = (t) => listData.Count;
        tableView.delegateSizeOfIndex = (t, i) => 180;
        tableView.delegateTransformOfIndex = (t, i) =>
        {
            // A row is reused when the table has one to dequeue and is otherwise built from
            // obj_prefs[0]; either way it gets a fresh CommonItemNumVo holding its cost entry.
            RectTransform rt = t.DequeueReusabelCell(i);
            CommonItemNum ccon;
            if (rt == null)
            {
                rt = GameObject.Instantiate(obj_prefs[0]).gameObject.GetComponent<RectTransform>();
                ccon = rt.gameObject.GetComponent<CommonItemNum>();
            }
            else
            {
                ccon = rt.gameObject.GetComponent<CommonItemNum>();
            }
            var vo = new CommonItemNumVo();
            vo.cost = listData[i];
            ccon.Data = vo;
            return rt;
        };
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        if (cell_ride == null)
        {
            cell_ride = CommonCell.Create(rect_ride);
        }
        cell_ride.Data = new CommonCellData(Data.ride);

        // An empty cost string leaves listData and the table as they were.
        if (!string.IsNullOrEmpty(Data.ride.cost))
        {
            listData = new List<string>(Data.ride.cost.ToArray(','));
            tableView.ReloadData();
        }

        if (!string.IsNullOrEmpty(Data.ride.price))
        {
            // Only the part after ':' in the first comma entry of price is used, e.g. "1:500,2:80"
            // shows 500.
            txt_cost.text = Language.Get(282, new string[] { Func.Obj2StringNumber(Data.ride.price.ToArray(',')[0].ToArray(':')[1]) }, '#');
        }
    }

    public void OnClickBuy()
    {
        var r = DataPort.ride.IsRideCanBuy(Data.ride);
        // A first element of 1 or 2 shows a tip and stops; any other value sends the purchase.
        switch(r[0])
        {
            case 1:
                DataPort.tip.ViewSys(Language.Get(14, null, '#'));
                break;
            case 2:
                DataPort.tip.ViewSys(Language.Get(10033, null, '#'));
                break;
            default:
            {
                var json = new JsonData();
                json["rid"] = Data.ride.id;
                SocketController.api("Ride.Buy", json, (d) => {
                    if (Data.OnSucceed != null)
                    {
                        Data.OnSucceed(Data.ride);
                    }
                    if(OnActionBought != null)
                    {
                        OnActionBought(Data);
                    }
                });
                break;
            }
        }
    }
    
    protected override void OnDestroy()
    {
        if(cell_ride != null)
        {
            cell_ride.Clear();
        }
        cell_ride = null;
    }
}

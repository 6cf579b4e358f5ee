/*
 * Lists seven-day login rewards in day order. It fetches data from the server first and reloads
 * after each claim.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActivityCrazySevenLogin : DataListController<User_activity_7th>
{
    private List<User_activity_7th> listData;

    public void SetContent()
    {
        JsonData data = new JsonData();
        SocketController.api("Activity_7th.sevenDayData", data, delegate (JsonData d)
        {
            LoadList();           
        });
    }

    private void LoadList()
    {
        listData = DataPort.activityCrazy.GetListUserActivity7th();
        // Sorted by ascending day, so the rows run in day order.
        listData.Sort((x, y) => x.day.CompareTo(y.day));
        dataList = listData;
        Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        SevenLoginCell tmp = cell.GetComponent<SevenLoginCell>();
        // Each cell gets GetPrize as its claim callback.
        tmp.SetContent(dataList[i], GetPrize);
    }

    private void GetPrize(User_activity_7th obj)
    {
        JsonData data = new JsonData();
        // Claims by day number. Any addWards in the reply are shown, then the list is reread and
        // redrawn.
        data["day"] = obj.day;
        SocketController.api("Activity_7th.sevenDayGift", data, delegate (JsonData d)
        {
            if (d.Keys.Contains("addWards"))
            {
                DataPort.tip.ViewAwardList(d["addWards"].ToString());
            }
            LoadList();
        });
    }
}

/*
 * Lists the rank reward rows from ListBasePeakAthletic, binding each cell to its entry, and can
 * close its own window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivityCrazyNewRankPrize : DataListController<Base_peak_athletic>
{
    public void BeforeShowEnter()
    {
        dataList = DataPort.activityCrazy.ListBasePeakAthletic;
        Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        ActivityCrazyNewRankPrizeCell tmp = cell.GetComponent<ActivityCrazyNewRankPrizeCell>();
        tmp.SetContent(dataList[i]);
    }

    public void OnClickCloseUI()
    {
        MainController.CloseUI("ActivityCrazyNewRankPrize");
    }
}

/*
 * Turns one seven-day entry into sorted task rows. Each line of its property text becomes an
 * ActivityCrazyPanelData that joins config fields with the player's progress from GetUserSeven.
 * The rows are then ordered so claimable ones come first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityCrazyPanelO : DataListController<ActivityCrazyPanelData>
{
    private Base_seven baseSeven;

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        ActivityCrazyCell activityCrazyCell = cell.GetComponent<ActivityCrazyCell>();
        activityCrazyCell.SetContent(dataList[i]);
    }

    public void SetContent(Base_seven _baseSeven)
    {
        baseSeven = _baseSeven;

        User_seven userSeven = DataPort.seven.GetUserSeven(baseSeven.id);

        string[] content = baseSeven.property.ToArray('\n', true);
        int i = 0, imax = content.Length;
        string[] arrItems;
        ActivityCrazyPanelData acpd;
        List<ActivityCrazyPanelData> acpdList = new List<ActivityCrazyPanelData>();

        // With a single sum value, every line shares it; otherwise line i uses sum[i].
        int sumMax = userSeven.sum.Length;
        for (; i < imax; i++)
        {
            arrItems = content[i].ToArray('#');
            acpd = new ActivityCrazyPanelData();
            acpd.id = baseSeven.id;
            acpd.status = int.Parse(userSeven.gets[i]);
            acpd.sum = sumMax > 1 ? Func.str2NumberInt(userSeven.sum[i]) : Func.str2NumberInt(userSeven.sum[0]);
            acpd.days = baseSeven.days;
            acpd.sumMax = Func.str2NumberInt(arrItems[0].ToString());
            acpd.type = baseSeven.type;
            acpd.index = i;
            // Sort keys: status 1 gives 0 (top), status 0 gives 1 and status 2 gives 2. Any other
            // status keeps 0.
            if (acpd.status == 0) acpd.sortId = 1;
            else if (acpd.status == 1) acpd.sortId = 0;
            else if (acpd.status == 2) acpd.sortId = 2;
            if (acpd.type == 1)
            {
                acpd.isAddUp = content[i].Contains("RMB");
                // For type 1, once the day is past, or is the current day after the activity
                // ended, lines with status 0 and no RMB get key 4 and sink to the bottom.
                if (ActivityCrazyController.instances.openDay > acpd.days || ActivityCrazyController.instances.openDay == acpd.days && DataPort.seven.sevenActEndTime < Singleton.Instance.curServerTime)
                {
                    if (!acpd.isAddUp && acpd.status != 1 && acpd.status != 2)
                    {
                        acpd.sortId = 4;
                    }
                }
            }
            // Types 7, 13, 14 and 15 have one extra field before the awards, so awards, title and
            // jump key shift by one position.
            switch (baseSeven.type)
            {
                case 13:
                case 14:
                case 15:
                case 7:
                    acpd.awards = arrItems[2];
                    acpd.title = arrItems[3];
                    acpd.jumpKey = arrItems[4].Replace("\r", string.Empty);
                    break;
                default:
                    acpd.awards = arrItems[1];
                    acpd.title = arrItems[2];
                    acpd.jumpKey = arrItems[3].Replace("\r", string.Empty);
                    break;
            }
            acpdList.Add(acpd);
        }
        acpdList.Sort((x, y) =>
        {
            // Equal keys fall back to the line index, so rows keep their config order within each
            // group.
            if (x.sortId == y.sortId) return x.index.CompareTo(y.index);
            else return x.sortId.CompareTo(y.sortId);
        });

        dataList = acpdList;
        ReloadToTop();
    }
}
/// <summary>
/// One row of the list panel. sortId is the ordering key and index is the line's position in the
/// property text.
/// </summary>
public class ActivityCrazyPanelData
{
    public int id;
    public string title;
    public string awards;
    public int status;
    public int sum;
    public int sumMax;
    public string jumpKey;
    public int days;
    public bool isAddUp;
    public int type;
    public int sortId;
    public int index;
}

/*
 * Award row for a daily sum entry. After the base fills the shared fields, it rebuilds up to one
 * CommonCell per fixed slot from the comma-separated prize string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActivityYYPanelDayCell : ActivityYYPanelSumCell
{
    [SerializeField] private RectTransform[] commonCellTrans;

    List<CommonCell> listCells = new List<CommonCell>();

    public override void SetContent(ActivityYYSumData _activityYYSumData)
    {
        base.SetContent(_activityYYSumData);
        SetAwardLists();
    }

    void SetAwardLists()
    {
        // Old cells are cleared first so that a refill does not keep earlier awards.
        listCells.ForEach((CommonCell d) => { d.Clear(); });
        listCells.Clear();
        string[] temp = activityYYSumData.prizeStr.ToArray(',', true, true);
        // Extra prizes are dropped: 3 slots and 5 prizes give 3 cells, while 2 prizes leave slot 2
        // empty.
        for (int i = 0; i < commonCellTrans.Length; i++)
        {
            if (i < temp.Length)
            {
                CommonCellData data = new CommonCellData(temp[i]);
                CommonCell cell = CommonCell.Create(commonCellTrans[i], data);
                listCells.Add(cell);
            }
        }
    }
}

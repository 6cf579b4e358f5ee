/*
 * Displays one award of a limited gift. The first UpdateUI creates a CommonCell under trans_cell,
 * later updates reuse it with a new CommonCellData built from the award string, and OnDestroy
 * clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LimitGiftCell : UIDataController<LimitGiftCellVo>
{

    [SerializeField]
    RectTransform trans_cell;

    CommonCell cell;
    public override void UpdateUI()
    {
        base.UpdateUI();
        if(cell==null)
        {
            cell = CommonCell.Create(trans_cell);
        }
        CommonCellData cellData = new CommonCellData(Data.award);
        cell.Data = cellData;
    }

    private void OnDestroy()
    {
        if(cell!=null){
            cell.Clear();
        }
        cell = null;
    }
}

public class LimitGiftCellVo
{
    public string award;
}

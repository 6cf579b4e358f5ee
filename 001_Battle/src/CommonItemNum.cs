/// <summary>
/// Defines the <see cref="CommonItemNumVo" />.
/// </summary>
using System;
using TMPro;
using UnityEngine;

public class CommonItemNumVo
{
    /// <summary>
    /// The cost.
    /// </summary>
    public string cost;

    public int max = 99;
}
/// <summary>
/// Defines the <see cref="CommonItemNum" />.
/// </summary>
public class CommonItemNum : UIDataController<CommonItemNumVo>
{
    /// <summary>
    /// Defines the cell.
    /// </summary>
    private CommonCell cell;

    /// <summary>
    /// Defines the rect_cell.
    /// </summary>
    [SerializeField]
    private RectTransform rect_cell;//消耗物品

    /// <summary>
    /// Defines the txt_num.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI txt_num;//数字

    /// <summary>
    /// The UpdateUI.
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        if (cell == null) {
            cell = CommonCell.Create(rect_cell);
        }
        // The cost string holds both the item and the required amount, e.g. "i_101:5" needs 5 of
        // item 101.
        var commonData = new CommonCellData(Data.cost);
        commonData.hideNum = true;
        cell.Data = commonData;
        var costNum = cell.Data.num;
        // A missing bag entry counts as holding 0.
        var item = DataPort.item.GetUserBag(cell.Data.baseId);
        if (item != null) {
            txt_num.text = Func.FormatItemNum(item.num, costNum, Data.max, "red");
        } else {
            txt_num.text = Func.FormatItemNum(0, costNum, Data.max, "red");
        }
    }

    public virtual void OnDestroy()
    {
        if (cell != null) {
            // Clears the cell before the reference is dropped, so the pooled cell is handed back.
            cell.Clear();
        }

        cell = null;
    }

}

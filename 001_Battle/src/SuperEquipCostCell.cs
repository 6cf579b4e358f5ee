/*
 * Shows one upgrade cost: a CommonCell icon for the cost item and a text of the owned count over
 * the required count, with shortages in red.
 */
using TMPro;
using UnityEngine;

public class SuperEquipCostCell : UIDataController<SuperEquipCostCellVo>
{
    [SerializeField]
    private RectTransform rect_cell;
    [SerializeField]
    private TextMeshProUGUI txt_num;
    private CommonCell cell;
    public override void UpdateUI()
    {
        base.UpdateUI();
        if (cell == null)
        {
            // The CommonCell is created once and reused on later refreshes.
            cell = CommonCell.Create(rect_cell);
        }
        var cellData = new CommonCellData(Data.cost,0);
        cellData.hideNum = true;
        cell.Data = cellData;
        var num = cell.Data.num;
        var userhas = DataPort.item.GetUserBag(cell.Data.baseId);
        if (userhas != null)
        {
            // The 99+ check comes first, so 150 owned against 200 needed shows 99+/200 without
            // red, while 5 owned against 10 shows a red 5/10.
            if(userhas.num>99)
            {
                txt_num.text = "99+/" + num;
            }
            else if(userhas.num<num)
            {
                txt_num.text = "<color=#ff0000ff>" + userhas.num + "</color>/" + num;
            }
            else
            {
                txt_num.text = userhas.num + "/" + num;
            }
        }
        else
        {
            txt_num.text = "<color=#ff0000ff>0</color>/" + num;
        }
    }
}

public class SuperEquipCostCellVo
{
    public string cost;
}

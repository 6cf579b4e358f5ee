/*
 * Shows a User_gem entry by creating one CommonCell under this transform on first update and
 * giving it freshly wrapped data on every update.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class EquipStoneDataCell : UIViewController<User_gem>
{
    CommonCell commonCell;
    public EquipStoneDataCell()
    {
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(transform);
        }
        commonCell.Data = new CommonCellData(Data);
    }
    private void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
    }
}

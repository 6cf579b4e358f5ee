/*
 * Displays either an equipped pet or an item. It sets the name label by runtime type and shows the
 * object in a CommonCell created lazily under rect_cell.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EquipPetCheckCell : UIDataController<object>
{
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private RectTransform rect_cell;

    CommonCell cell;//物品

    public override void UpdateUI()
    {
        base.UpdateUI();
        // Only the exact types User_equippet and Base_item set the name; any other type leaves the
        // previous text.
        Type type = Data.GetType();
        if (type == typeof(User_equippet))
        {
            User_equippet uep = Data as User_equippet;
            txt_name.text = uep.BaseEquipPet.name;
        }
        else if (type == typeof(Base_item))
        {
            Base_item bi = Data as Base_item;
            txt_name.text = bi.name;
        }

        // The cell is created on the first update and reused on every update after that.
        if (cell == null)
        {
            cell = CommonCell.Create(rect_cell);
        }
        cell.Data = new CommonCellData(Data);

    }
}

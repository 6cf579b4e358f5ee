/*
 * Shows one item of the decompose screen as a CommonCell under trans_cell with the item's name
 * beside it, and clears that cell when the object is destroyed.
 */
using M;
using M.Common;
using UnityEngine;
using UnityEngine.UI;

public class EquipPetDecomposeCell : UIViewController<EquipPetDecomposeCellVo>
{
    [SerializeField]
    private Text txt_name;

    [SerializeField]
    private RectTransform trans_cell;

    private CommonCell cell;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        // The CommonCell is built only once per object and reused on later updates; its pointer
        // handlers are set to empty lambdas.
        if (cell == null)
        {
            cell = CommonCell.Create(trans_cell);
            cell.onPointerDown = _ => { };
            cell.onPointerUp = _ => { };
            cell.onPointerExit = _ => { };
            cell.onPointerClick = _ => { };
        }
        // Data.item is either a User_equippet or an award string, depending on which table filled
        // this cell.
        CommonCellData c = new CommonCellData(Data.item);
        cell.Data = c;
        txt_name.text = c.name;
    }

    private void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }
        cell = null;
    }
}

public class EquipPetDecomposeCellVo
{
    public object item;
}

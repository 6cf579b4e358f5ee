/*
 * Grid cell for one dress entry that forwards a click to DressController to open its detail panel.
 * It can also show a brief tooltip with the dress's name, properties and ownership text. Pointer
 * up or exit cancels any pending ActiveLongPress invoke and hides the tooltip.
 */
using UnityEngine;
using System.Collections.Generic;

public class DressComCell : DressUpComCell<Base_dress>
{
    bool cancelClick = false;

    /// <summary>
    /// 更新单元格数据
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();

        // The handler is attached only once, so repeated UpdateUI calls on a recycled cell leave
        // it in place.
        if (comCell.onPointerDown == null)
        {
            comCell.onPointerDown = OnPointerDownCommonCell;
        }
    }

    /// <summary>
    /// 单击
    /// </summary>
    protected override void OnClickCommonCell(CommonCell c)
    {
        base.OnClickCommonCell(c);

        bool isEquiped = DressUpController.Instance.IsDressEquiped(Data.id);
        bool isContain = DataPort.dress.IsContainDressId(Data.id);
        List<Base_dress> list = null;
        Base_dress dr = Data;
        DressController.Instance.OnClickDressBase(dr);
    }

    /// <summary>
    /// 开始长按
    /// </summary>
    void ActiveLongPress()
    {
        cancelClick = true;

        // Tooltip text is label 30001, then the property entries from ToStringArray with a colon
        // separator joined by two spaces, then label 30002 only when the dress is owned.
        string str = Language.Get(30001);
        Property p = new Property();
        p.InitValueFromJson(data.property);
        str += p.ToStringArray(":", false).ToString("  ");
        str += DataPort.dress.IsContainDressId(data.id) ? Language.Get(30002) : string.Empty;
        DataPort.tip.ViewBriefShow(new TipBriefVO(data.name, str, transform.position));
    }

    void OnPointerDownCommonCell(CommonCell c)
    {
    }

    void OnPointerUpCommonCell(CommonCell c)
    {
        // IsInvoking guards CancelInvoke, so release and exit share one cleanup whether or not the
        // long press already fired.
        if (IsInvoking("ActiveLongPress"))
        {
            CancelInvoke("ActiveLongPress");
        }
        DataPort.tip.ViewBriefHide();
    }

    void OnPointerExitCommonCell(CommonCell c)
    {
        if (IsInvoking("ActiveLongPress"))
        {
            CancelInvoke("ActiveLongPress");
        }
        DataPort.tip.ViewBriefHide();
    }
}

/*
 * Displays one material in the picker grid, with a CommonCell icon, an optional name, a pick-count
 * badge and a clear button. Clicking the icon advances the teaching step and raises onAddNum; the
 * clear button raises onClearNum. The owning grid handles both and sends the new count back
 * through SetSelectNumber.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TipMaterialCell : UIDataController<CommonCellData>
{
    public Action<TipMaterialCell> onAddNum;
    public Action<TipMaterialCell> onClearNum;

    [SerializeField] private Text txtNum;
    [SerializeField] private GameObject btnClear;
    [SerializeField] private Text txt_name;

    private CommonCell cCell;

    public override void UpdateUI()
    {
        base.UpdateUI();

        if (cCell == null)
        {
            // The icon is created once and placed first among the children so it draws behind the
            // badge and the clear button.
            cCell = CommonCell.Create(transform);
            cCell.transform.SetAsFirstSibling();
            cCell.onPointerClick = OnCommonCellClick;
            cCell.Data = data;
        }
        else
        {
            cCell.Data = data;
        }
    }

    public void SetSelectNumber(int num)
    {
        bool value;
        // A count of 0 hides the badge and the clear button, leaving the old text in place until
        // the next nonzero count.
        if (num == 0)
        {
            value = false;
        }
        else
        {
            value = true;
            txtNum.text = num.ToString();
        }
        GameObject go = txtNum.transform.parent.gameObject;
        // SetActive is called only when the state differs from the current one.
        if (value != go.activeSelf)
        {
            txtNum.transform.parent.gameObject.SetActive(value);
        }
        if (value != btnClear.activeSelf)
        {
            btnClear.SetActive(value);
        }
    }

    public void SetName(bool value)
    {
        if (Data != null && txt_name != null)
        {
            txt_name.text = Data.name;
            txt_name.gameObject.SetActive(value);
        }
    }

    void OnCommonCellClick(CommonCell c)
    {
        // The teaching step advances only when a handler is attached.
        if (onAddNum != null)
        {
            Teach.StepNext(-1,-1);
            onAddNum(this);
        }
    }

    public void OnClearNumButtonClick()
    {
        if (onClearNum != null)
        {
            onClearNum(this);
        }
    }

    void OnDestroy()
    {
        if(cCell != null){
            cCell.Clear();
        }
        
        onAddNum = null;
        onClearNum = null;
    }
}

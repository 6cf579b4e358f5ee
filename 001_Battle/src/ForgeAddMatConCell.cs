/*
 * Shows one material slot: SetContent puts the given data into a CommonCell created once under
 * objHero, and shows the cell and clear button only when data is not null; the add button runs the
 * stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ForgeAddMatConCell : MonoBehaviour
{
    [SerializeField]
    private GameObject btnClear;
    [SerializeField]
    private GameObject objHero;
    private CommonCell cCell;

    private CommonCellData data;
    public CommonCellData Data
    { get { return this.data; } }

    private Action selectCallBack;

    public void SetContent(CommonCellData _data, Action _selectCallBack)
    {
        this.data = _data;
        this.selectCallBack = _selectCallBack;

        if (this.cCell == null)
        {
            this.cCell = CommonCell.Create(objHero.transform);
            // First sibling so the cell is drawn beneath the slot's other children.
            this.cCell.transform.SetAsFirstSibling();
        }

        if (this.data != null)
        {
            // Sets hideNum on the caller's data object itself, not a copy.
            this.data.hideNum = true;
        }
        this.cCell.Data = data;
        this.cCell.gameObject.SetActive(this.data != null);
        this.btnClear.gameObject.SetActive(this.data != null);
    }

    public void OnClickAddHeroMat()
    {
        if (selectCallBack != null)
        {
            selectCallBack.Invoke();
        }
    }

    /// <summary>
    /// Clears and drops the cell, so the next SetContent creates a fresh one.
    /// </summary>
    public void OnClickClearHero()
    {
        if (this.cCell != null)
            this.cCell.Clear();
        this.cCell = null;
        this.data = null;
        this.btnClear.gameObject.SetActive(this.data != null);
    }

    void OnDestroy()
    {
        if (this.cCell != null)
            this.cCell.Clear();
        this.cCell = null;
    }
}

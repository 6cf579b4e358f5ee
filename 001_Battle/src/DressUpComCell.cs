/*
 * Base class for dress cells. It creates a single CommonCell child on the first UpdateUI, feeds it
 * new data on every refresh and forwards its clicks to OnClickCommonCell, which subclasses
 * override. An optional mark object can also be toggled and read.
 */
using UnityEngine;

public class DressUpComCell<T> : UIDataController<T>
{
    [SerializeField]
    private GameObject objMark;

    protected CommonCell comCell;

    public override void UpdateUI()
    {
        base.UpdateUI();
        // Created only once per cell; later refreshes reuse it and only replace its data.
        if (comCell == null)
        {
            comCell = CommonCell.Create(transform);

            comCell.onPointerClick = OnClickCommonCell;
        }
        comCell.Data = new CommonCellData(data);
        // Kept as the first child so it draws behind siblings such as the mark.
        comCell.transform.SetAsFirstSibling();
    }

    public void SetMark(bool mark)
    {
        if (objMark != null)
            objMark.SetActive(mark);
    }

    public bool IsMark()
    {
        return objMark != null ? objMark.activeSelf : false;
    }

    /// <summary>
    /// comCell exists only after the first UpdateUI, so this must not be called before that.
    /// </summary>
    protected void SetGrey(bool grey)
    {
        comCell.setGrey(grey);
    }

    void OnDestroy()
    {
        if (comCell != null)
        {
            comCell.Clear();
        }
    }

    protected virtual void OnClickCommonCell(CommonCell c)
    {
    }
}

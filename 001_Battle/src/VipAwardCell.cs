/*
 * List cell that creates one CommonCell under its own transform on demand, passes data to it and
 * clears it when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using GM;
using DB;


public class VipAwardCell : MonoBehaviour
{

    CommonCell commonCell;
    object data;


    public void setCreate()
    {
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(transform);
        }
    }
    /// <summary>
    /// setCreate must run first so that commonCell exists; VipView.OnUpdateCell calls the two in
    /// that order.
    /// </summary>
    public void setData(CommonCellData _data)
    {
        commonCell.Data = _data;
    }

    private void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
        data = null;
    }
}

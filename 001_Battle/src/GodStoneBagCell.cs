/*
 * Wraps one CommonCell created under this transform on the first setData call and reused by later
 * calls; OnDestroy clears it and drops the reference.
 */
using UnityEngine;

public class GodStoneBagCell : MonoBehaviour
{
    CommonCell commonCell;
    object data;
    public  void setData(CommonCellData _data)
    {
        if (commonCell == null) {
            commonCell = CommonCell.Create(transform);
        }
        commonCell.Data = _data;
    }

    public CommonCell CommomCell { get { return commonCell; } }
    void OnDestroy()
    {
        if(commonCell!=null)
        {
            commonCell.Clear();
        }
        commonCell = null;
        data = null;
    }
}

/*
 * Hosts one pooled CommonCell under this object. The cell is created on the first SetContent and
 * reused after that, then returned to the pool through Clear when this object is destroyed.
 */
using UnityEngine;

public class CommonCellContainer : MonoBehaviour
{
    private CommonCell commonCell;
    private CommonCellData commonCellData;

    public void SetContent (CommonCellData _commonCellData)
    {
        commonCellData = _commonCellData;

        if (commonCell == null)
        {
            commonCell = CommonCell.Create(transform);
        }
        commonCell.Data = commonCellData;
    }

    private void OnDestroy ()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
    }
}

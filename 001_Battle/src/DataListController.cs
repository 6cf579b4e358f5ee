/// <summary>
/// Defines the <see cref="DataListController{T}" />.
/// </summary>
/// <typeparam name="T"></typeparam>
using System.Collections.Generic;
using UnityEngine;

public class DataListLoadMode
{
    /// <summary>
    ///     -1 为默认
    /// </summary>
    public static int LOAD_DEFAULT = -1;
    public static int LOAD_DIFFERENT = 0;
}

/// <summary>
/// Defines the <see cref="DataListController{T}" />.
/// </summary>
/// <typeparam name="T"></typeparam>
public class DataListController<T> : UIViewController
{
    public List<T> dataList;
    public TableView tbView;

    /// <summary>
    /// Defines the prefabCell.
    /// </summary>
    public RectTransform prefabCell;

    /// <summary>
    /// Defines the isSetTableView.
    /// </summary>
    protected bool isSetTableView;

    /// <summary>
    /// Gets or sets the cellHeight.
    /// </summary>
    public float cellHeight = 100;

    /// <summary>
    /// Defines the <see cref="GetInstantiateTransform" />.
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public delegate int GetInstantiateTransform(int i);

    /// <summary>
    /// Defines the GetInstanceObj.
    /// </summary>
    public GetInstantiateTransform GetInstanceObj;

    /// <summary>
    /// Defines the prefabCells.
    /// </summary>
    public RectTransform[] prefabCells;

    /// <summary>
    /// The Awake.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        SetTableView();
    }

    /// <summary>
    /// The SetTableView.
    /// </summary>
    protected virtual void SetTableView()
    {
        if (!isSetTableView) {

            // dataList must be set before the table first asks for its count, or this throws.
            tbView.delegateNumberOfCells = (TableView t) => dataList.Count;
            tbView.delegateSizeOfIndex = (t, i) => {
                return cellHeight;
            };
            tbView.delegateTransformOfIndex = (t, i) => {
                var obj = t.DequeueReusabelCell(i);
                if (obj == null) {
                    RectTransform ins_obj = null;
                    if (GetInstanceObj != null) {
                        // The delegate picks the prefab per row: -1 gives the default prefab, an
                        // index past the array also falls back to it, and a null slot falls
                        // back to it as well.
                        int index = GetInstanceObj(i);
                        if (index == DataListLoadMode.LOAD_DEFAULT) {
                            ins_obj = prefabCell;
                        } else if (index < prefabCells.Length) {
                            var newPrefabCell = prefabCells[index];
                            if (newPrefabCell != null) {
                                ins_obj = newPrefabCell;
                            } else {
                                ins_obj = prefabCell;
                            }
                        } else {
                            ins_obj = prefabCell;
                        }
                    } else {
                        ins_obj = prefabCell;
                    }
                    // Only rows with no reusable cell are instantiated and sent to OnNewCell;
                    // every row, new or reused, then goes to OnUpdateCell.
                    obj = GameObject.Instantiate(ins_obj);
                    OnNewCell(obj, i);
                }
                OnUpdateCell(obj, i);
                return obj;
            };
            isSetTableView = true;
        }
    }

    /// <summary>
    /// The OnNewCell.
    /// </summary>
    /// <param name="cell">The cell.</param>
    /// <param name="i">The i.</param>
    protected virtual void OnNewCell(RectTransform cell, int i)
    {

    }

    /// <summary>
    /// The OnUpdateCell.
    /// </summary>
    /// <param name="cell">The cell.</param>
    /// <param name="i">The i.</param>
    protected virtual void OnUpdateCell(RectTransform cell, int i)
    {

    }

    /// <summary>
    /// The Reload.
    /// </summary>
    public virtual void Reload()
    {
        // The argument sets the scroll after the reload: -2 for this reload, 0 jumps to the top,
        // -1 goes to the top with animation.
        tbView.ReloadData(-2);
    }

    /// <summary>
    /// The ReloadToTop.
    /// </summary>
    public virtual void ReloadToTop()
    {
        tbView.ReloadData(0);
    }

    /// <summary>
    /// The ReloadToTopWithAnimation.
    /// </summary>
    public virtual void ReloadToTopWithAnimation()
    {
        tbView.ReloadData(-1);
    }

    /// <summary>
    /// The OnDestroy.
    /// </summary>
    public virtual void OnDestroy()
    {
        GetInstanceObj = null;
    }
}

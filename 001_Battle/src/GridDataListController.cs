/*
 * Shows a flat data list as a grid in a TableView. Each table row is a container holding columnNum
 * child cells. SetTableView installs three delegates once, guarded by isSetTableView: the row
 * count, a fixed row height and a row factory that builds or reuses a container and then refreshes
 * its children. Awake calls SetUpCallback before the base class Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>  
/// 多列TableView数据Controller
/// </summary>  
public class GridDataListController<T> : DataListController<T>
{
    public float columnWdith             = 100;
    public int   columnNum               = 4;
    

    protected override void Awake()
    {
        SetUpCallback();

        base.Awake();
    }

    protected override void SetTableView()
    {
        if (!this.isSetTableView)
        {
            this.isSetTableView = true;
            //[必须] 有多少个Cell  
            this.tbView.delegateNumberOfCells = (TableView t) =>
            {
                // Rows are the item count divided by the column count, rounded up; for example, 10
                // items in 4 columns give ceil(2.5) = 3 rows, the last one half filled.
                return (int)Mathf.Ceil(1f * this.dataList.Count / this.columnNum);
            };
            //[必须]每个Cell的尺寸  
            this.tbView.delegateSizeOfIndex = (TableView t, int i) =>
            {
                return cellHeight;
            };

            #region 划分多列

            // Centers the columns on the row origin; with a width of 100 and 4 columns the offset
            // is 150, so the columns sit at -150, -50, 50 and 150.
            float gridOffset = columnWdith * (columnNum - 1) * 0.5f;
            System.Action<RectTransform, int> columnPos = null;
            if (this.tbView.vertical)
            {
                //垂直布局
                columnPos = (RectTransform ct, int j) =>
                {
                    ct.localPosition = new Vector3(-gridOffset + j * columnWdith, 0, 0);
                };
            }else
            {
                //水平布局
                columnPos = (RectTransform ct, int j) =>
                {
                    // In a horizontal table the same spacing runs along y, with the first column
                    // at the top (+150).
                    ct.localPosition = new Vector3(0, gridOffset - j * columnWdith, 0);
                };
            }

            #endregion

            //[必须] 返回Cell的实例（包括了Cell的初始化）  
            this.tbView.delegateTransformOfIndex = (TableView t, int i) =>
            {
                RectTransform ct = t.DequeueReusabelCell(i);
                // Only a newly created container gets children built; the refresh loop below reads
                // them back by child index, so their order must match the column order.
                if (ct == null)
                {
                    ct = new GameObject("Cell").AddComponent<RectTransform>();
                    //实例化列(实例化具体的Cell)
                    for (int j = 0; j < this.columnNum; j++)
                    {
                        RectTransform cell = prefabCell;
                        if (this.GetInstanceObj != null)
                        {
                            // The prefab is picked by row index; -1, an index past prefabCells or
                            // a null slot all leave prefabCell in place.
                            int instanceIdx = this.GetInstanceObj(i);
                            if(instanceIdx == -1)
                            {
                                cell = prefabCell;
                            }else
                            {
                                if (instanceIdx < this.prefabCells.Length)
                                {
                                    RectTransform prefab = this.prefabCells[instanceIdx];
                                    if (prefab != null)
                                    {
                                        cell = prefab;
                                    }
                                }
                                else
                                {
                                    cell = prefabCell;
                                }
                            }
                        }
                        else
                        {
                            cell = prefabCell;
                        }
                        
                        // Every column is instantiated from the prefab chosen above, which
                        // falls back to prefabCell.
                        RectTransform subCell = Instantiate(cell);

                        subCell.SetParent(ct);
                        columnPos(subCell, j);

                        // OnNewCell receives the row index, not a data index.
                        this.OnNewCell(subCell, i);
                    }
                }

                //刷新Cell数据
                for (int j = 0; j < this.columnNum; j++)
                {
                    RectTransform subCell = ct.GetChild(j) as RectTransform;
                    // This is the flat data index; for example, row 2, column 1 with 4 columns is
                    // item 9.
                    int index = i * this.columnNum + j;
                    if (index >= this.dataList.Count)
                    {
                        // Columns past the end of the list, as in a partial last row, are hidden
                        // rather than removed, so a reused container keeps all columnNum children.
                        subCell.gameObject.SetActive(false);
                    }
                    else
                    {
                        // A container that was deactivated is switched back on before its cells
                        // are filled.
                        if (!ct.gameObject.activeSelf) ct.gameObject.SetActive(true);
                        subCell.gameObject.SetActive(true);
                        this.OnUpdateCell(subCell, index);
                    }
                }
                return ct;
            };
        }
    }

}

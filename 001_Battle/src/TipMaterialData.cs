/*
 * Holds the model for one tab of the material picker: its items, the cell size, whether names are
 * shown and the per-item pick counts. The two delegates let the first pick narrow the visible
 * items and set a new limit.
 */
using System;
using System.Collections.Generic;


public class TipMaterialData
{
    public delegate int MaertialClickSelectedLimitNum(CommonCellData d);
    public delegate Predicate<CommonCellData> MaterialClickFilter(CommonCellData d);

    public string tabName;
    public List<CommonCellData> dataList;
    public int cellWidth = 120;
    public int cellHeight = 120;
    public bool isName = false;
    public MaterialClickFilter OnMaterialClickFilter;
    public MaertialClickSelectedLimitNum OnMaterialClickSelectedLimitNum;
    /// <summary>
    /// Indexed like dataList: sldNum[i] counts picks of dataList[i].
    /// </summary>
    public int[] sldNum;
    public int limit;

    public TipMaterialData(string name, List<CommonCellData> data, int[] sld = null, int cellWidth = 120, int cellHeight = 120, bool isName = false)
    {
        tabName = name;

        dataList = data;
        // With no array given, a zeroed one sized to data is made, so data must not be null. A
        // given array is kept as the same reference and must match data's length.
        if (sld == null)
        {
            sldNum = new int[dataList.Count];
            for (int i = 0; i < sldNum.Length; i++)
            {
                sldNum[i] = 0;
            }
        }
        else
        {
            sldNum = sld;
        }

        this.cellWidth = cellWidth;
        this.cellHeight = cellHeight;
        this.isName = isName;
    }


}

/*
 * Provides a tabbed grid for picking materials and counts. OnBeforeShow reads "limit" and "data"
 * from the pipeline, adds one tab button per TipMaterialData and opens tab 0. Each tab keeps
 * per-item pick counts in sldNum, parallel to its full dataList. Clicking a cell adds one pick,
 * and its clear button removes all of that item's picks. totalSldNum is checked against
 * sldNumLimit, where -1 means no limit. The first pick may narrow the grid and replace the limit,
 * and both are restored when the total drops back to zero. Confirm turns every tab's counts into
 * single-unit copies for onConfirmAddMaterial, then hides the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;


public class TipMaterial : GridDataListController<CommonCellData>
{
    public System.Action<List<CommonCellData>> onConfirmAddMaterial;
    private List<TipMaterialData> tipDatalist;
    private TipMaterialData curTipMatData;
    [SerializeField]
    private Transform tabBar;
    [SerializeField]
    private List<Button> tabBtns;
    [SerializeField]
    private Text txtNum;
    [SerializeField]
    private TabController tabController;

    private int sldNumLimit = -1;
    private int sldNumLimitOri = -1;
    private int totalSldNum;
    private List<TipMaterialCell> listCurTipMaterialCell;
    /// <summary>
    /// Created on first access; it holds every cell made by OnNewCell, so selections can be cleared
    /// on tab switch.
    /// </summary>
    public List<TipMaterialCell> ListCurTipMaterialCell
    {
        get
        {
            if (listCurTipMaterialCell == null)
            {
                listCurTipMaterialCell = new List<TipMaterialCell>();
            }
            return listCurTipMaterialCell;
        }
        set { listCurTipMaterialCell = value; }
    }

    int GetLimitByIndex(int index)
    {
        return 0;
    }

    protected override void OnNewCell(RectTransform cell, int i)
    {
        base.OnNewCell(cell, i);
        var tc = cell.GetComponent<TipMaterialCell>();
        tc.onAddNum = OnAddMaterialNum;
        tc.onClearNum = OnClearMaterialNum;
        // Registered only when a cell is created, so reused cells are not added twice.
        ListCurTipMaterialCell.Add(tc);
    }

    /// <summary>
    /// Zeroes the counts of the current tab's items that are shown by created cells and subtracts
    /// them from the total. Cells whose data is not in the tab are skipped. If any cell exists,
    /// curTipMatData must already be set.
    /// </summary>
    private void ClearAllSelectCell()
    {
        if (ListCurTipMaterialCell.Count > 0)
        {
            foreach (var c in ListCurTipMaterialCell)
            {
                var index = curTipMatData.dataList.IndexOf(c.Data);
                if (index == -1)
                {
                    continue;
                }
                var lastSelect = curTipMatData.sldNum[index];
                curTipMatData.sldNum[index] = 0;
                totalSldNum = totalSldNum - lastSelect;
            }
        }
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        base.OnUpdateCell(cell, i);

        var tc = cell.GetComponent<TipMaterialCell>();
        var d = dataList[i];
        tc.Data = d;
        tc.SetName(curTipMatData.isName);
        // The index comes from the tab's full dataList, not the grid's possibly filtered dataList,
        // because sldNum follows the full list.
        var index = curTipMatData.dataList.IndexOf(d);
        tc.SetSelectNumber(curTipMatData.sldNum[index]);
    }

    private void UpdateUI()
    {
        if (sldNumLimit == -1)
        {
            txtNum.gameObject.SetActive(false);
        }
        else
        {
            txtNum.gameObject.SetActive(true);
            // Shows "total/limit" through entry 32017 only when a limit is in force.
            txtNum.text = Language.Get(32017, new string[] { totalSldNum.ToString(), sldNumLimit.ToString() });
        }
        Reload();
    }

    void OnAddMaterialNum(TipMaterialCell tc)
    {
        CommonCellData cData = tc.Data;
        var index = curTipMatData.dataList.IndexOf(cData);
        // A pick is refused once the item's count reaches its available num, or once the total
        // reaches the limit. Example: limit 3 with total 3 ignores further clicks.
        if (curTipMatData.sldNum[index] >= cData.num) return;
        if (sldNumLimit != -1 && totalSldNum >= sldNumLimit) return;

        // On the first pick of a selection, the filter builds a predicate from the clicked item to
        // narrow the grid, and the limit callback may replace the limit.
        if (totalSldNum == 0)
        {
            if (curTipMatData.OnMaterialClickFilter != null)
            {
                dataList = curTipMatData.dataList.FindAll(curTipMatData.OnMaterialClickFilter(cData));
            }
            if (curTipMatData.OnMaterialClickSelectedLimitNum != null)
            {
                sldNumLimit = curTipMatData.OnMaterialClickSelectedLimitNum(cData);
            }
        }

        curTipMatData.sldNum[index]++;
        totalSldNum++;

        UpdateUI();
    }

    void OnClearMaterialNum(TipMaterialCell tc)
    {
        var index = curTipMatData.dataList.IndexOf(tc.Data);
        var lastSelect = curTipMatData.sldNum[index];
        curTipMatData.sldNum[index] = 0;
        totalSldNum -= lastSelect;

        // When nothing is picked any more, the full list and the limit read at show time come
        // back.
        if (totalSldNum == 0)
        {
            if (curTipMatData.OnMaterialClickFilter != null)
            {
                dataList = curTipMatData.dataList;
            }
            if (curTipMatData.OnMaterialClickSelectedLimitNum != null)
            {
                sldNumLimit = sldNumLimitOri;
            }
        }

        UpdateUI();
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        List<TextMeshProUGUI> tmp = new List<TextMeshProUGUI>();
        Dictionary<string, object> vo = (Dictionary<string, object>)GetPinelineData();
        sldNumLimit = (int)vo["limit"];
        sldNumLimitOri = sldNumLimit;
        tipDatalist = (List<TipMaterialData>)vo["data"];
        // Tab count follows tipDatalist. tabBtns[0] serves as the template, and each extra tab
        // clones it under tabBar.
        for (int i = 0; i < tipDatalist.Count; i++)
        {
            if (i > 0)
            {
                Button button = (Instantiate(tabBtns[0])).GetComponent<Button>();
                button.gameObject.name = "Tab";
                button.transform.parent = tabBar;
                tabBtns.Add(button);
            }
            // A per-iteration copy is captured, because all lambdas would otherwise share the loop
            // variable and see its final value.
            int index = i;
            tabBtns[i].onClick.AddListener(() => { SwitchTab(index); });
            tabBtns[i].onClick.AddListener(() => { tabController.OnSwitchTab(index); });
            TextMeshProUGUI textUi = tabBtns[i].GetComponentInChildren<TextMeshProUGUI>();
            textUi.text = tipDatalist[i].tabName;
            tmp.Add(textUi);
        }
        tabController.btnTabs = tabBtns.ToArray();
        tabController.txtBtnTitle = tmp.ToArray();
        tabController.OnSwitchTab(0);
        SwitchTab(0);
    }

    public void SwitchTab(int index)
    {
        // Runs before curTipMatData changes, so it clears the tab being left.
        ClearAllSelectCell();
        curTipMatData = tipDatalist[index];
        dataList = tipDatalist[index].dataList;
        // Cell size comes from the new tab, so the grid can lay out each tab differently.
        cellHeight = tipDatalist[index].cellHeight;
        columnWdith = tipDatalist[index].cellWidth;
        UpdateUI();
    }

    public void OnConfirmClick()
    {
        List<CommonCellData> sldMaterialDatalist = new List<CommonCellData>();
        foreach (var t in tipDatalist)
        {
            for (int i = 0; i < t.dataList.Count; i++)
            {
                if (t.sldNum[i] > 0)
                {
                    // Example: a count of 3 adds three copies, each with num 1 and hideNum set.
                    for (int j = 0; j < t.sldNum[i]; j++)
                    {
                        var mdCopy = t.dataList[i].Copy();
                        mdCopy.num = 1;
                        mdCopy.hideNum = true;
                        sldMaterialDatalist.Add(mdCopy);
                    }
                }
            }
        }

        // The callback runs only when at least one unit was picked.
        if (sldMaterialDatalist.Count > 0 && onConfirmAddMaterial != null)
        {
            onConfirmAddMaterial(sldMaterialDatalist);
        }

        UIViewSwitcher.SetState(this.name, ViewState.Hide);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (listCurTipMaterialCell != null)
        {
            listCurTipMaterialCell.Clear();
        }
        listCurTipMaterialCell = null;
        onConfirmAddMaterial = null;
    }
}

/*
 * Lists the tower floor rows that unlock something. On Start it reads the tower table and removes
 * each row whose intervalAward and openRide are both null or empty. It then reloads the list, and
 * each cell is filled with its row.
 */
using M.Common;
using UnityEngine;
using UnityEngine.UI;
using DB;
using TMPro;
using System;

namespace TowerUI {
public class TipTowerUnLock : DataListController<Base_copyActivityTower>
{
    void Start()
    {
        base.prefabCell.gameObject.SetActive(false);
        this.dataList = DBManager.I.DBH.SelectDB<Base_copyActivityTower>("Base_copyActivity_tower", "1", string.Empty);
        if (this.dataList != null)
        {
            for (int i = 0; i < this.dataList.Count; i++)
            {
                if (this.dataList[i].intervalAward == null || this.dataList[i].intervalAward.Equals(string.Empty))
                {
                    if (this.dataList[i].openRide == null || this.dataList[i].openRide.Equals(string.Empty))
                    {
                        this.dataList.RemoveAt(i);
                        // After RemoveAt, the next row shifts down into index i. Stepping i back
                        // makes sure that row is checked and not skipped.
                        i--;
                    }
                }
            }

            this.Reload();
        }
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        TowerCell_UnLockRes rankingCell = cell.GetComponent<TowerCell_UnLockRes>();
        cell.gameObject.SetActive(true);
        rankingCell.setData(this.dataList[i]);
    }

    public void OnClickClose()
    {
        UIViewSwitcher.LoadToState(null, "TipTowerUnLock", ViewState.Hide, null, false);
    }
}
}

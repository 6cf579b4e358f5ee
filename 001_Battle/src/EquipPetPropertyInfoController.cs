/*
 * Lists the upgrade rows of one User_equippet in a TableView with row heights from each cell's
 * data. UpdateUI rebuilds one EquipPetPropertyCellVo for each Base_equippet_upgrade row with this
 * eid, in ascending level order and skipping level 0. Rows without a skill and rows with a skill
 * are numbered on separate counters.
 */
using System.Collections.Generic;
using DB;
using LitJson;
using UnityEngine;
using M;
using UnityEngine.UI;

public class EquipPetPropertyInfoVo
{
    public User_equippet uep;
}

public class EquipPetPropertyInfoController : UIDataController<EquipPetPropertyInfoVo>
{
    [SerializeField]
    private TableView tableV;

    [SerializeField]
    private GameObject pref_cell;

    private List<EquipPetPropertyCellVo> listData;

    private void Awake()
    {
        listData = new List<EquipPetPropertyCellVo>();
        // The table delegates read listData, which is rebuilt in place by UpdateUI.
        tableV.delegateNumberOfCells = t => { return listData.Count; };
        tableV.delegateSizeOfIndex = (t, i) => { return listData[i].GetHeight(); };
        tableV.delegateTransformOfIndex = (t, i) =>
        {
            RectTransform rect = t.DequeueReusabelCell(i);
            EquipPetPropertyCell cell;
            if (rect == null)
            {
                rect = Instantiate(pref_cell).gameObject.GetComponent<RectTransform>();
                cell = rect.gameObject.GetComponent<EquipPetPropertyCell>();
            }
            else
            {
                cell = rect.gameObject.GetComponent<EquipPetPropertyCell>();
            }
            cell.Data = listData[i];
            return rect;
        };
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        listData.Clear();
        if (Data.uep != null)
        {
            var list = DataPort.equippet.ListBaseEquipPetUpgrade.FindAll(d => d.eid == Data.uep.eid);
            // Sorts by ascending level so that positions and indexes follow upgrade order.
            list.Sort((x, y) => x.lv.CompareTo(y.lv));
            int sp1 = 0;
            int sp2 = 0;
            int listEP = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].lv == 0)
                {
                    continue;
                }
                var epp = new EquipPetPropertyCellVo();
                epp.ue = Data.uep;
                // Stores the sorted list index i, not list[i].lv; the cell later finds its upgrade
                // row by this value.
                epp.lv = i;
                // The sp1 and sp2 counters give plain rows and skill rows their own 0-based order;
                // listEP counts every added row.
                if (string.IsNullOrEmpty(list[i].skill) || list[i].skill == "-1")
                {
                    epp.position = sp1;
                    sp1++;
                }
                else
                {
                    epp.position = sp2;
                    sp2++;
                }
                epp.listPostion = listEP;
                listEP++;
                listData.Add(epp);
            }
        }

        // Reloads even when uep is null, which leaves the table empty.
        tableV.ReloadData(-2, false);
    }
}

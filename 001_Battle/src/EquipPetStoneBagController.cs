/*
 * An empty gem list hides the table. Otherwise the table is shown, the list is stored in dataList
 * and the table reloads.
 */
using System.Collections.Generic;
using DB;
using LitJson;
using UnityEngine;
using M;
using M.Common;

public class EquipPetStoneBagController : EquipStoneBagController
{
    public override void SetData(List<User_gem> list)
    {
        if (list.Count == 0)
        {
            tbView.gameObject.SetActive(false);
        }
        else
        {
            tbView.gameObject.SetActive(true);
            dataList = list;
            Reload();
        }
    }
}

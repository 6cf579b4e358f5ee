/*
 * Shows the one-key upgrade result: the whole data dictionary goes to the stat comparison
 * controller, and the mastery panel gets it only when it holds a master_type entry, otherwise the
 * panel is hidden.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class EquipUpLvOneKeySucceed : UIViewController<Dictionary<string,object>>
{
    [SerializeField]
    private EquipUpLvOneKeySucceedController equipUpLvOneKeySucceedController;
    [SerializeField]private EquipMasterSucceedController equipMasterSucceedController;

    public override void UpdateUI()
    {
        base.UpdateUI();
        equipUpLvOneKeySucceedController.Data = Data;
        if (Data.ContainsKey("master_type"))
        {
            equipMasterSucceedController.Data = Data;
        }else
        {
            equipMasterSucceedController.gameObject.SetActive(false);
        }
    }
}

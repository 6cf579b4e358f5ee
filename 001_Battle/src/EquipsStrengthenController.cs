/*
 * Hosts the equipment strengthening screen, which has an equipment list and, inside transParent,
 * either the rise panel or the upgrade panel for the selected piece. List clicks and refreshes go
 * through ChangePage, which picks the panel from the level cap and IsCanRiseEquip. The list's
 * red-dot delegate is set once in Awake and reports which indices to mark.
 */
using System;
using System.Collections.Generic;
using FluorineFx;
using M.Common;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EquipsStrengthenController : UIViewController<Dictionary<string, System.Object>>
{   
    [SerializeField]
    public EquipDataListController equipDataListController;
    [SerializeField]
    EquipUpgradeStrengthenController equipUpgradeStrengthenController;
    [SerializeField]
    EquipRiseController equipRiseController;

    public static EquipsStrengthenController Instance;
    [SerializeField]
    RectTransform transParent;

    bool isAwake = true;

    #region
    protected override void Awake()
    {
        base.Awake();
        equipDataListController.onClickEquipCell = new Action<User_equip>(OnClickEquip);
        // Returns list indices (type minus one) of equipment that is below the level cap, can
        // rise, and has enough materials and gold. Example: with EQUIP_LV_MAX at 100, an item at
        // lv 100 gives 101 > 100 and is skipped.
        equipDataListController.DelegateRedMessage = delegate (List<User_equip> listsEquip) {
            List<int> list = new List<int>();
            if (listsEquip != null)
            {
                for (int i = 0; i < listsEquip.Count; i++)
                {
                    User_equip item = listsEquip[i];
                    if (item.lv + 1 > DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX))
                    {
                        continue;
                    }
                    if (DataPort.equip.IsCanRiseEquip(item) && DataPort.equip.IsEquipMatrialAllEnough(item) && DataPort.equip.IsEquipRiseGoldEnough(item))
                    {
                        list.Add(item.BaseEquip.type - 1);
                    }
                }
            }
            return list;
        };
        Instance = this;
    }

    protected override void OnAfterShow()
    {
        if (isAwake)
        {
            // Runs the tutorial step only on the first show of this instance.
            Teach.StepNext(-1, -1);
            isAwake = false;
        }
    }

    #region Event

    void OnClickEquip(User_equip obj)
    {
        ChangePage(obj);
    }


    public void OnClickCloseBtn()
    {
        MainController.CloseUI("EquipsStrengthen", false);
    }
    #endregion
    #endregion

    #region Logic Method

    public override void UpdateUI()
    {
        base.UpdateUI();


        var equips = DataPort.equip.GetUserEquipList(1);
        equipDataListController.Data = DataPort.equip.GetUserEquipList(1);
        // With a position, the list selection moves there and ChangePage picks the panel. Without
        // one, the first equipment is shown directly in the upgrade panel, which requires a
        // non-empty list.
        if (Data != null)
        {
            equipDataListController.SetCurPosition(Convert.ToInt32(Data["position"]));
            User_equip ue = equipDataListController.CurUserEquip();
            ChangePage(ue);
        }
        else
        {
            //当前选择栏位来之前界面是null
            var e = equips[0];
            equipDataListController.SetCurPosition(e.BaseEquip.type - 1);
            UIViewSwitcher.LoadToggleState(transParent, "EquipUpgradePanel", ViewState.Show,ViewState.Show,e);
        }
    }

    public override void UpdateUINull()
    {
        base.UpdateUINull();

        //前置面板无数据
        var equips = DataPort.equip.GetUserEquipList(1);
        // With an empty list the selection becomes -1 and the upgrade panel opens with null.
        if (equips.Count > 0)
        {
            equipDataListController.Data = equips;

            equipDataListController.SetCurPosition(equips[0].BaseEquip.type - 1);
            ChangePage(equips[0]);
        }
        else
        {
            equipDataListController.SetCurPosition(-1);
            UIViewSwitcher.LoadToggleState(transParent, "EquipUpgradePanel", ViewState.Show,ViewState.Show,null);
        }
    }

    /// <summary>
    /// Reloads the list data and, when asked, redraws the panel for the current selection.
    /// </summary>
    public void UpdateCurrentPosition(bool updateUIImmediately = true){
        equipDataListController.Data = DataPort.equip.GetUserEquipList(1);
        User_equip ue = equipDataListController.CurUserEquip();

        if(updateUIImmediately){
            ChangePage(ue);
        }
    }

    /// <summary>
    /// 切换模式
    /// </summary>
    void ChangePage(User_equip ue)
    {
        // Equipment at the cap (lv+1 above EQUIP_LV_MAX) or able to rise gets the rise panel.
        // Everything else gets the upgrade panel, including null when IsCanRiseEquip returns false
        // for it.
        if ((ue != null && ue.lv + 1 > DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX)) || DataPort.equip.IsCanRiseEquip(ue))
        {
            UIViewSwitcher.LoadToggleState(transParent, "EquipRisePanel", ViewState.Show,ViewState.Show,ue);
        }
        else
        {
            UIViewSwitcher.LoadToggleState(transParent, "EquipUpgradePanel", ViewState.Show,ViewState.Show,ue);
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }
    #endregion
}

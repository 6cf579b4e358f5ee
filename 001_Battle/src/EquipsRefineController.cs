/*
 * Refine screen: a list of the player's gear plus a refine panel that is picked by version
 * equipType and created lazily from pref_obj inside rect_container. Choosing gear in the list, or
 * any refresh, passes the current User_equip to that panel. A red-dot delegate marks equip types
 * that can be refined. The static Instance is set in Awake and cleared in OnDestroy so other code
 * can reach the open screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipsRefineController : UIViewController<Dictionary<string,object>> {
    [SerializeField]
    EquipDataListController equipDataListController;
    [SerializeField]
    private EquipRefineBaseController equipUpgradeRefineController;
	public static EquipsRefineController Instance; 
    [SerializeField]
    private GameObject[] pref_obj;
    [SerializeField]
    private RectTransform rect_container;
    
    protected override void Awake()
    {
        base.Awake();

        equipDataListController.onClickEquipCell = OnClickEquip;
        // Red dots need at least one refine dust with num > 0. For each equip the next-rank row is
        // matched by quality (TYPE1) or by type (TYPE2), and the equip counts when its rank is at
        // most roleLv / 10. Example: role 35 gives 3, so rank 3 counts and rank 4 does not. The
        // index added is type - 1 and may repeat.
        equipDataListController.DelegateRedMessage =
            delegate(List<User_equip> list) {
                List<int> red = new List<int>();
                List<User_item> dustIdList = DataPort.item.GetAllEquipRefineDust().FindAll((User_item d) => {
                    return d.num > 0;
                });
                if (list != null && dustIdList.Count > 0) {
                    int roleLv = DataPort.user.Role.lv;
                    foreach (User_equip ue in list) {
                        Base_equip_refine ber = null;
                        switch (VersionInit.Instance.versionVo.equipType) {
                        case VersionEnum.EquipType.EQUIP_TYPE1:
                            ber = DataPort.equip.ListBaseEquipRefine.Find((Base_equip_refine d) => {
                                return d.rank == ue.rank + 1 && d.quality == ue.BaseEquip.quality;
                            }); 
                            break;
                        case VersionEnum.EquipType.EQUIP_TYPE2:
                            ber = DataPort.equip.ListBaseEquipRefine.Find((Base_equip_refine d) => {
                                return d.rank == ue.rank + 1 && d.type == ue.BaseEquip.type;
                            }); 
                            break;
                        }
                        if (ber != null) {
                            int ueRank = ue.rank;
                            if (ueRank <= roleLv / 10) {
                                red.Add(ue.BaseEquip.type - 1);
                            }
                        }
                    }
                }
                return red;
            };
		Instance = this;
    }

    void OnClickEquip(User_equip obj)
    {
        EquipUpgradeRefineController.Data = obj;
    }

    public void OnClickCloseBtn() {
        MainController.CloseUI("EquipsRefine",false);
    }
	
    /// <summary>
    /// Built on first access unless already assigned in the Inspector; the new panel receives the
    /// list's equip transforms and is placed in rect_container without keeping its world position.
    /// </summary>
    public EquipRefineBaseController EquipUpgradeRefineController
    {
        get
        {
            if (equipUpgradeRefineController == null)
            {
                GameObject obj = null;
                switch (VersionInit.Instance.versionVo.equipType)
                {
                    case VersionEnum.EquipType.EQUIP_TYPE1:
                        obj = Instantiate(pref_obj[0]);
                        break;

                    case VersionEnum.EquipType.EQUIP_TYPE2:
                        obj = Instantiate(pref_obj[1]);
                        break;
                }


                equipUpgradeRefineController = obj.GetComponent<EquipRefineBaseController>();
                equipUpgradeRefineController.listEquipList = equipDataListController.GetListEquipTrans();
                equipUpgradeRefineController.transform.SetParent(rect_container, false);
            }
            return equipUpgradeRefineController;
        }
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        equipDataListController.Data = DataPort.equip.GetUserEquipList(1);
        // Data["position"] chooses the slot to select, and the list's current equip is then shown
        // in the panel.
        equipDataListController.SetCurPosition(Convert.ToInt32(Data["position"]));
        User_equip curUe = equipDataListController.CurUserEquip();
        EquipUpgradeRefineController.Data = curUe;
    }

    public override void UpdateUINull()
    {
        base.UpdateUINull();
        // The list is still refreshed, but the panel is cleared.
        equipDataListController.Data = DataPort.equip.GetUserEquipList(1);
        EquipUpgradeRefineController.Data = null;
    }
    /// <summary>
    /// Like UpdateUI but keeps the list's current position, refreshing after the gear has changed.
    /// </summary>
    public void UpdateCurrentPosition() {
        equipDataListController.Data = DataPort.equip.GetUserEquipList(1);
        User_equip curUe = equipDataListController.CurUserEquip();
        EquipUpgradeRefineController.Data = curUe;
    }
    
    void OnDestroy()
    {
		Instance = null;
        // Only TYPE2 destroys the panel's GameObject here.
        switch (VersionInit.Instance.versionVo.equipType)
        {
            case VersionEnum.EquipType.EQUIP_TYPE1:
				break;
            case VersionEnum.EquipType.EQUIP_TYPE2:
				Destroy(equipUpgradeRefineController.gameObject);
                break;
        }
    }
}

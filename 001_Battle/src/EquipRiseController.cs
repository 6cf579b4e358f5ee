/*
 * Runs the rise (rank-up) panel for one User_equip. UpdateUI finds the rise-table rows for the
 * current riselv and for riselv + 1, fills the stone list from the current row, shows the gear in
 * the first data cell and a preview of the next tier in the second, and sets the cost and the
 * upgrade button; with no next row it shows the full marker. OnClickUpgradeEquip checks a time
 * delay, role level, gold and materials, then calls Equip.RiseLv. On reply an effect chain runs on
 * Invoke timers (AddAfterEff, then UpdateFatherUI), blocking the view until the strengthen screen
 * is refreshed. Item changes also refresh the panel while it is active and a "Raids" panel is
 * found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using M;
using M.Common;


public class EquipRiseController : UIViewController<User_equip>
{
    [SerializeField]
    private EquipRiseStoneListController equipRiseStoneList;

    [SerializeField]
    private EquipDataCell[] listEquipDataCells;

    [SerializeField]
    private Text txtCost;

    [SerializeField]
    private GameObject btnUpgrade;
    [SerializeField]
    private GameObject next;

    [SerializeField]
    private GameObject obj_full;

    [SerializeField]
    private AudioClip audioClicpUpgrade;


    [SerializeField]
    Transform[] transformEquipsCell;
    [SerializeField]
    GameObject[] effequipsRise;//eff_upgrade

    int currTime;

    protected override void Awake()
    {
        base.Awake();
        // The subscription is removed again in OnDestroy.
        DataPort.item.onValueChanged += OnItemChange;
    }

    private void OnItemChange(User_item ui)
    {
        if (gameObject.activeSelf && UIViewManager.FindPanel("Raids"))
        {
            UpdateUI();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        // ber, the row for the current level, supplies the stones and the gold; nextber, the row
        // for riselv + 1, decides whether a further rise exists.
        Base_equip_rise ber = DataPort.equip.ListBaseEquipRise.Find(delegate (Base_equip_rise d)
        {
            return d.lv == Data.riselv;
        });
        Base_equip_rise nextber = DataPort.equip.ListBaseEquipRise.Find(delegate (Base_equip_rise d)
        {
            return d.lv == Data.riselv + 1;
        });
        if (ber != null)
        {

            UIUpdateEquipRiseStoneList(ber);
            listEquipDataCells[0].Data = new EquipDataCellVo(Data);
            if (nextber != null)
            {
                listEquipDataCells[1].gameObject.SetActive(true);
                // The preview template is the base equip with the same type and career as the gear
                // and with the next row's quality and strength.
                Base_equip be = DataPort.equip.ListBaseEquip.Find(delegate (Base_equip d)
                {
                    return d.quality == nextber.quality && d.type == Data.BaseEquip.type && d.career == Data.BaseEquip.career && d.strength == nextber.strength;
                });

                // The preview comes from Data.Copy(), given the new template id, the same lv and a
                // riselv one higher.
                User_equip ue = Data.Copy();
                ue.eid = be.id;
                ue.lv = Data.lv;
                ue.riselv++;
                listEquipDataCells[1].Data = new EquipDataCellVo(ue);

                btnUpgrade.gameObject.SetActive(true);
                next.SetActive(true);

                txtCost.text = Func.NumAddUint(cost(), true);
                SetFullObj(false);
            }
            else
            {
                next.SetActive(false);

                // At the top rise level the preview cell gets no data, the upgrade button hides
                // and the full marker shows.
                listEquipDataCells[1].Data = null;
                btnUpgrade.gameObject.SetActive(false);
                SetFullObj(true);
            }
        }
        else
        {

            // With no row for the current level, neither the full marker nor the upgrade button is
            // shown.
            SetFullObj(false);
            btnUpgrade.gameObject.SetActive(false);

        }
    }

    private void SetFullObj(bool visiable)
    {
        if (obj_full != null)
        {
            obj_full.SetActive(visiable);
        }
    }

    /// <summary>
    /// 更新强化石列表
    /// </summary>
    /// <param name="ber"></param>
    private void UIUpdateEquipRiseStoneList(Base_equip_rise ber)
    {
        // The props string is split on commas, one stone cell per entry (such as "i_4:1"). An
        // empty string gives an empty list, which is still set and reloaded, so old stones are
        // cleared.
        if (ber != null)
        {
            List<EquipRiseStoneCellVo> list = new List<EquipRiseStoneCellVo>();
            string stoneStr = ber.props;
            if (stoneStr != string.Empty)
            {
                string[] arr_stone = stoneStr.ToArray(',', true, true); // i_4:1

                foreach (var stone in arr_stone)
                {
                    EquipRiseStoneCellVo csdc = new EquipRiseStoneCellVo();
                    csdc.item = stone;
                    list.Add(csdc);
                }
            }
            equipRiseStoneList.dataList = list;
            equipRiseStoneList.Reload();
        }
    }
    /// <summary>
    /// 计算消耗
    /// </summary>
    /// <returns></returns>
    private int cost()
    {
        // The gold charged comes from the row for the current level, not the next one.
        Base_equip_rise ber = DataPort.equip.ListBaseEquipRise.Find(delegate (Base_equip_rise d)
        {
            return d.lv == Data.riselv;
        });
        return ber.gold;
    }

    /// <summary>
    /// 点击升级装备按钮
    /// </summary>
    public void OnClickUpgradeEquip()
    {
        // The delay key is marked complete only in the success callback below.
        if (!DataPort.timeDelay.IsTimeDelayComplete("equip", "equipUpgrade", 2))
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;

        Base_equip_rise ber = DataPort.equip.ListBaseEquipRise.Find(delegate (Base_equip_rise d)
        {
            return d.lv == Data.riselv + 1;
        });

        if (ber != null)
        {
            // The role-level check runs only when a next row exists; message 240 receives the
            // required level.
            if (ber.roleLv > DataPort.user.GetUser().lv)
            {
                DataPort.tip.ViewSys(Language.Get(240, new string[] { ber.roleLv.ToString() }, '#'), false);
                return;
            }
        }

        if (DataPort.user.GetUser().gold < cost())
        {
            DataPort.tip.ViewSys(Language.Get(12013, null, '#'), false);
            return;
        }


        if (!DataPort.equip.IsEquipMatrialAllEnough(Data))
        {
            DataPort.tip.ViewSys(Language.Get(12030, null, '#'), false);
            return;
        }

        JsonData data = new JsonData();
        data["id"] = Data.id;
        // The request carries only the equip id. On reply the first effect spawns on the current
        // cell, AddAfterEff follows 2 later, and the view stays blocked until UpdateFatherUI.
        SocketController.api("Equip.RiseLv", data, delegate (JsonData dataBack)
        {
            DataPort.timeDelay.SetTimeDelayComplete("equip", "equipUpgrade");
            WeakTip.onClickBtnNext(this.gameObject,"EquipRiseBtn");

            ObjectPoolManager.Spawn(effequipsRise[0], transformEquipsCell[0], 3);
            Invoke("AddAfterEff", 2);
            DataPort.tip.ViewBlock();
        }, true);
    }
    void OnDestroy()
    {
        // Pending invokes are cancelled so the effect chain does not run after destruction; the
        // item listener and the RaidsBase.awardNeed value set by stone cells are also cleared.
        if (IsInvoking("AddAfterEff"))
        {
            CancelInvoke("AddAfterEff");
        }
        if (IsInvoking("UpdateFatherUI"))
        {
            CancelInvoke("UpdateFatherUI");
        }
        DataPort.item.onValueChanged -= OnItemChange;
        RaidsBase.awardNeed = string.Empty;
    }
    void AddAfterEff()
    {
        // The second effect plays on the preview cell, with the upgrade sound if one is set, and
        // after a further 2 the parent screen is refreshed and the view unblocked.
        ObjectPoolManager.Spawn(effequipsRise[1], transformEquipsCell[1], 3);

        if (audioClicpUpgrade != null)
        {
            BaseINetSingleton<SoundManager>.I.PlayKeySound2D(audioClicpUpgrade);
        }
        Invoke("UpdateFatherUI", 2);
    }
    void UpdateFatherUI()
    {
        if (EquipsStrengthenController.Instance)
        {
            EquipsStrengthenController.Instance.UpdateCurrentPosition(true);
        }
        DataPort.tip.ViewUnblock();
    }
}

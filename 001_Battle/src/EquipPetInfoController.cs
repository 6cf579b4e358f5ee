/*
 * Shows a summary of one User_equippet: the have or empty panel, a CommonCell, the name with its
 * level and the property text, and optionally three gem slot cells. The gem cells are created once
 * and refilled on each update. Their clicks go to OnClickCell, which shows tip 53047 for status -1
 * or 0. Every other status is forwarded to OnClickGem with the slot index and this object's
 * position.
 */
using System;
using System.Collections.Generic;
using DB;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using M;
using M.Common;

public class EquipPetInfoVo
{
    public User_equippet uep;
}

public class EquipPetInfoController : UIDataController<EquipPetInfoVo>
{
    private CommonCell cell;

    [SerializeField]
    private RectTransform rect_cell;

    [SerializeField]
    private Text txt_name;

    [SerializeField]
    private Text txt_property;

    [SerializeField]
    private RectTransform trans_listCell;

    [SerializeField]
    private GameObject obj_have;

    [SerializeField]
    private GameObject obj_non;

    private List<EquipPetGemCell> gems;

    [SerializeField]
    private GameObject pref_gemcell;

    public Action<EquipPetInfoVo, int, Vector3> OnClickGem;

    public bool needGemUI = true;

    public override void UpdateUI()
    {
        base.UpdateUI();
        // With no equipment, only the empty panel shows and nothing else is filled.
        if (Data.uep != null)
        {
            obj_have.SetActive(true);
            obj_non.SetActive(false);
        }
        else
        {
            obj_non.SetActive(true);
            obj_have.SetActive(false);
            return;
        }
        if (cell == null)
        {
            cell = CommonCell.Create(rect_cell);
        }
        cell.Data = new CommonCellData(Data.uep);

        // Adds "+lv" only above level 0, for example level 3 gives "Name+3" while level 0 gives
        // just "Name".
        txt_name.text = Data.uep.BaseEquipPet.name + (Data.uep.lv == 0 ? string.Empty : "+" + Data.uep.lv);
        txt_property.text = Data.uep.BaseProperty.ToStringArray(":").ToString(" / ");

        UpdateGemUI();
    }

    private void UpdateGemUI()
    {
        if (!needGemUI)
        {
            // With needGemUI false, the whole slot container is hidden and no gem cells are made.
            trans_listCell.gameObject.SetActive(false);
            return;
        }
        gems = gems ?? new List<EquipPetGemCell>();
        // Always fills three slots. Each EquipPetGemCell decides from gem_num whether its index is
        // usable.
        for (int i = 0, len = 3; i < len; i++)
        {
            EquipPetGemCell gem;
            if (i < gems.Count)
            {
                gems[i].gameObject.SetActive(true);
                gem = gems[i];
            }
            else
            {
                GameObject obj = GameObject.Instantiate(pref_gemcell);
                gem = obj.GetComponent<EquipPetGemCell>();
                gem.transform.SetParent(trans_listCell, false);
                // The click handler is wired only when a cell is created; reused cells keep it
                // from then.
                gem.OnClickCell = OnClickCell;
                gems.Add(gem);
            }
            EquipPetGemCellVo data = new EquipPetGemCellVo();
            data.index = i;
            data.equipData = Data.uep;

            gem.Data = data;
        }
    }

    private void OnDestroy()
    {
        if (gems != null)
        {
            foreach (var item in gems)
            {
                // Destroys the gem cells this controller made and drops the outside click
                // listener.
                Destroy(item.gameObject);
            }
            gems.Clear();
        }
        OnClickGem = null;
    }

    private void OnClickCell(EquipPetGemCellVo vo, int curStatus)
    {
        switch (curStatus)
        {
            case -1:
            case 0:
                DataPort.tip.ViewSys(Language.Get(53047), false);
                return;
            case 1:
                break;
            case 2:
                break;
            default:
                break;
        }
        if (OnClickGem != null)
        {
            OnClickGem(Data, vo.index, gameObject.transform.position);
        }
    }
}

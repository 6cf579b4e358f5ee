/*
 * Shows one gem slot of a User_equippet by its index and reports a status code when the slot is
 * clicked. Slots at or beyond the base gem_num are drawn locked. Other slots take their state from
 * GetCurSlotStatus: an empty open slot, a locked slot, an open slot with a hole type label, or
 * otherwise a value matched against gem ids for the gem icon. From this, UpdateUI sets what is
 * visible, the border sprite and curStatus (-1 unavailable, 0 locked, 1 open, 2 gem).
 * OnClickBtnCell hands curStatus to OnClickCell.
 */
using System;
using DB;
using M;
using UnityEngine;
using UnityEngine.UI;
using M.Common;
using TMPro;

public class EquipPetGemCell : UIDataController<EquipPetGemCellVo>
{
    [SerializeField]
    protected GameObject obj_lock;

    [SerializeField]
    protected Image img_gem;

    [SerializeField]
    protected TextMeshProUGUI txt_add;

    [SerializeField]
    protected Image img_boader;

    [SerializeField]
    protected Sprite[] spr_boader;

    /// <summary>
    /// Receives this cell's Data and curStatus so the owner can tell whether the slot can be used.
    /// </summary>
    public Action<EquipPetGemCellVo, int> OnClickCell;

    protected int curStatus;

    public override void UpdateUI()
    {
        base.UpdateUI();
        // gem_num sets how many slots can be used. For example, with gem_num 2, index 2 falls to
        // the else branch and shows locked with curStatus -1.
        int endLv = Data.equipData.BaseEquipPet.gem_num;
        bool isShowLock = false;
        bool isShowText = false;
        bool isShowGem = false;
        // The border sprite index stays 1 unless a hole type row is found for this slot.
        int imgIndex = 1;
        string gemsprite = string.Empty;
        string gemString = string.Empty;
        if (Data.index < endLv)
        {
            base.gameObject.SetActive(true);
            var status = DataPort.equippet.GetCurSlotStatus(Data.equipData, Data.index);
            // HOLE_RANDOM is an open, empty slot and reports status 1.
            if (status == EquippetGemStatus.HOLE_RANDOM)
            {
                isShowLock = false;
                isShowText = true;
                isShowGem = false;
                curStatus = 1;
                gemString = Language.Get(53054);
            }
            else if (status == EquippetGemStatus.LOCK)
            {
                isShowLock = true;
                isShowText = false;
                isShowGem = false;
                curStatus = 0;
            }
            else if (status == EquippetGemStatus.OPEN)
            {
                isShowLock = false;
                isShowText = true;
                isShowGem = false;
                curStatus = 1;
                // An open slot gets a label and a border only when DicGemHole maps this index to a
                // known hole type.
                if (Data.equipData.DicGemHole.ContainsKey(Data.index))
                {
                    var typeid = Data.equipData.DicGemHole[Data.index];
                    var data = DataPort.equippet.ListBaseEquipPetHole.Find(d => d.id == typeid);
                    if (data != null)
                    {
                        gemString = SetCurText(data);
                        // The hole type id is used directly as an index into spr_boader, so ids
                        // must fit inside that array.
                        imgIndex = data.id;
                    }
                }
            }
            else
            {
                isShowLock = false;
                isShowText = false;
                isShowGem = true;
                // The status value is matched against gem ids. If no gem matches, the image is
                // hidden and curStatus becomes -1.
                var g = DataPort.gem.ListBaseGem.Find(d => d.id == status);
                if (Data.equipData.DicGemHole.ContainsKey(Data.index))
                {
                    var typeid = Data.equipData.DicGemHole[Data.index];
                    var data = DataPort.equippet.ListBaseEquipPetHole.Find(d => d.id == typeid);
                    if (data != null)
                    {
                        imgIndex = data.id;
                    }
                }
                if (g != null)
                {
                    gemsprite = g.urlPic;
                    curStatus = 2;
                }
                else
                {
                    isShowGem = false;
                    curStatus = -1;
                }
            }
        }
        else
        {
            isShowLock = true;
            isShowText = false;
            isShowGem = false;
            curStatus = -1;
        }

        obj_lock.SetActive(isShowLock);

        // txt_add and img_boader are optional and are skipped when not assigned.
        if (txt_add != null)
        {
            txt_add.gameObject.SetActive(isShowText);
            txt_add.text = gemString;
        }

        img_gem.gameObject.SetActive(isShowGem);
        if (isShowGem)
        {
            img_gem.sprite = LoadManager.GetBundleAsset<Sprite>("icon/gem", gemsprite);
        }

        if (img_boader != null)
        {
            // The border shows for every state except locked, including an unknown gem.
            if (!isShowLock)
            {
                img_boader.gameObject.SetActive(true);
                img_boader.sprite = spr_boader[imgIndex];
            }
            else
            {
                img_boader.gameObject.SetActive(false);
            }
        }
    }

    public void OnClickBtnCell()
    {
        if (OnClickCell != null)
        {
            OnClickCell(Data, curStatus);
        }
    }

    protected void OnDestroy()
    {
        OnClickCell = null;
    }

    /// <summary>
    /// Builds the label for an open hole from text 53045 and the hole's shortName. Subclasses can
    /// override it.
    /// </summary>
    protected virtual string SetCurText(Base_equippet_hole beh)
    {
        return Language.Get(53045, new string[] { beh.shortName });
    }
}

public class EquipPetGemCellVo
{
    public int index;
    public User_equippet equipData;
}

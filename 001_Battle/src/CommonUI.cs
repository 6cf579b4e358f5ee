/*
 * Two views for a pet's rune slots. RuneCell draws a slot's quality frame, its rune icon and an
 * add marker. RunePropertyCell shows the slot's rune in a shared cell with count text; on click it
 * equips the rune through the server, reports a level shortfall, or opens a way to obtain the
 * rune. Both look up the upgrade row for the pet's next upgrade step, keyed by pet type or by pet
 * id according to the version's rune mode, and both treat a slot string of "0" as empty.
 * RunePropertyCell needs UserPet set before BaseRune, because assigning BaseRune redraws at once
 * using the pet.
 */
using System;
using LitJson;
using BestHTTP;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using SimpleSQL;

public class RuneCell : MonoBehaviour
{
    [SerializeField]
    private Image runeIcon;
    [SerializeField]
    private Image addIcon;
    [HideInInspector]
    public Sprite[] addSprites;
    [SerializeField]
    private Image quailtyIcon;
    [HideInInspector]
    public Sprite[] qualityIconSpr;
    [HideInInspector]
    public User_pet userPet;
    [HideInInspector]
    public int quailtyIndex;
    private User_rune userRune;
    private int needNum;
    [HideInInspector]
    public Base_rune baseRune;
    [HideInInspector]
    public int index;
    private Base_runeUpgrade baseRuneUpgrade;
    private int addIndex;
    /// <summary>
    /// -1 when no marker is shown, 0 when the stock is enough, 1 when an obtaining copy is open.
    /// </summary>
    private int colorIndex;
    private bool isEnoughNum;

    /// <summary>
    /// Recomputes the slot from userPet and index. With no pet, only the frame is set and the icon
    /// keeps the sprite it had before.
    /// </summary>
    public void UpdateUI()
    {
        colorIndex = -1;
        quailtyIcon.sprite = qualityIconSpr[quailtyIndex];
        addIcon.gameObject.SetActive(false);
        if (userPet != null)
        {
            if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.ByStage)
            {
                baseRuneUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(userPet.upgrade + 1, userPet.BasePet.type);
            }
            else if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.ByPet)
            {
                baseRuneUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(userPet.upgrade + 1, userPet.pid);
            }
            // runeIdList is ordered by slot, so index selects this slot's rune id from the row for
            // the next upgrade step.
            baseRune = DataPort.rune.SelectFirstBase(baseRuneUpgrade.runeIdList[index]);
            userRune = baseRune == null ? null : DataPort.rune.getUserRune(baseRune.id);
            // Only an empty slot can get an add marker; a filled slot leaves the marker hidden.
            if (userPet.rune[index] == "0")
            {
                needNum = DataPort.rune.GetNeedRuneNum(index, userPet);
                isEnoughNum = false;
                // Full opacity is applied to the marker whether or not it ends up shown.
                Color color = addIcon.color;
                color.a = 1;
                // Enough stock means the owned count is at least the needed count: need 3 and own
                // 3 is enough, own 2 is not.
                if (userRune != null && userRune.num > 0)
                {
                    if (needNum <= userRune.num)
                    {
                        isEnoughNum = true;
                    }
                }
                if (isEnoughNum)
                {
                    addIcon.gameObject.SetActive(true);
                    addIndex = 0;
                    colorIndex = 0;
                }
                else if (DataPort.getWay.GetDataOpenCopy("f_" + baseRune.id))
                {
                    addIcon.gameObject.SetActive(true);
                    addIndex = 1;
                    colorIndex = 1;
                }
                addIcon.color = color;
            }
            // When the slot is filled, addIndex keeps its value from earlier calls, but the marker
            // is hidden then.
            addIcon.sprite = addSprites[addIndex];
            // An empty slot shows no rune art; a filled slot loads the rune's picture from the
            // icon/rune bundle.
            runeIcon.sprite = userPet.rune[index] == "0" ? null : LoadManager.GetBundleAsset<Sprite>("icon/rune", baseRune.urlPic);
        }
        // The icon object is shown only when a sprite was assigned, so an empty slot hides it.
        runeIcon.gameObject.SetActive(runeIcon.sprite != null);
    }

    public int GetColorIndex()
    {
        return colorIndex;
    }

    void OnDestroy()
    {
        baseRune = null;
        baseRuneUpgrade = null;
        runeIcon.sprite = null;
    }
}

public class RunePropertyCell : MonoBehaviour
{
    [SerializeField]
    private Image addIcon;
    [SerializeField]
    private TextMeshProUGUI num;
    /// <summary>
    /// Slot position in userPet.rune and in the needed-count lookup; set in the inspector.
    /// </summary>
    [SerializeField]
    private int index;
    public GameObject cellObj;
    [HideInInspector]
    public Sprite[] addSprites;
    private CommonCell commonCell;
    [HideInInspector]
    public HeroPetPropertyController heroPetPropertyController;
    private Base_rune baseRune;
    private Base_runeUpgrade baseRuneUpgrade;
    private User_rune userRune;
    private int needNum;
    private bool isEnoughNum;
    private bool isEnoughLv;
    private int addIndex;
    private User_pet userPet;
    private User_rune userRuneShowTip;

    /// <summary>
    /// Invoked after a successful equip so the owner can refresh related views.
    /// </summary>
    public System.Action callBackRefresh;

    /// <summary>
    /// Setting the pet caches the upgrade row for its next step but does not redraw.
    /// </summary>
    public User_pet UserPet
    {
        get
        {
            return userPet;
        }
        set
        {
            userPet = value;
            if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.ByStage)
            {
                baseRuneUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(userPet.upgrade + 1, userPet.BasePet.type);
            }
            else if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.ByPet)
            {
                baseRuneUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(userPet.upgrade + 1, userPet.pid);
            }
        }
    }

    public Base_rune BaseRune
    {
        get
        {
            return baseRune;
        }
        set
        {
            baseRune = value;
            // The redraw reads userPet, so UserPet must already be assigned.
            UpdateUI();
        }
    }

    /// <summary>
    /// The shared cell is created once and reused. The text and flags are then reset, so a filled
    /// slot draws plain and an empty one draws grey with a marker.
    /// </summary>
    private void UpdateUI()
    {
        // Dropping the cached tip makes the next click rebuild it with the current needed count.
        userRuneShowTip = null;
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(cellObj.transform);
            commonCell.onPointerClick = OnClickRune;
        }
        commonCell.Data = new CommonCellData(baseRune, 0);
        num.text = string.Empty;
        isEnoughNum = false;
        isEnoughLv = true;
        addIcon.gameObject.SetActive(false);
        addIndex = 0;
        if (userPet.rune[index] == "0")
        {
            userRune = DataPort.rune.getUserRune(baseRune.id);
            needNum = DataPort.rune.GetNeedRuneNum(index, userPet);
            addIcon.gameObject.SetActive(true);
            if (userRune != null)
            {
                if (needNum > userRune.num)
                {
                    isEnoughNum = false;
                }
                else
                {
                    isEnoughNum = true;
                }
            }
            // The level flag is set independently of stock, so addIndex can be 1 while the level
            // is too low; OnClickRune checks the level first.
            if (userPet.lv < BaseRune.lv)
            {
                isEnoughLv = false;
            }
            // addIndex 1 means the rune can be equipped and shows green owned/needed text (own 5,
            // need 3 gives "5/3"); 2 means a copy is open and shows yellow text; 0 means neither.
            if (isEnoughNum)
            {
                addIndex = 1;
                num.text = "<color=#00FF16FF>" + (userRune == null ? "0" : Func.Obj2StringNumber(userRune.num)) + "/" + Func.Obj2StringNumber(needNum) + "\n" + Language.Get(13054) + "</color>";
            }
            else
            {
                addIndex = DataPort.getWay.GetDataOpenCopy("f_" + baseRune.id) ? 2 : 0;
                if (!isEnoughNum && addIndex == 2)
                {
                    num.text = (userRune == null ? "0" : Func.Obj2StringNumber(userRune.num)) + "/" + Func.Obj2StringNumber(needNum) + "\n<color=#ffe519>" + Language.Get(13055) + "</color>";
                }
            }
            // Grey marks a rune that is not yet equipped in this slot.
            commonCell.setGrey(true);
        }
        else
        {
            commonCell.setGrey(false);
        }
        addIcon.sprite = addSprites[addIndex];
    }

    /// <summary>
    /// A filled slot shows a tip for the rune. An empty slot either asks about the level, sends an
    /// equip request, or opens the ways to obtain the rune.
    /// </summary>
    public void OnClickRune(CommonCell cc)
    {
        WeakTip.onClickBtnNext(gameObject, "Rune");
        if (userPet.rune[index] != "0")
        {
            // The tip object is built once per redraw and holds the needed count as its number.
            if (userRuneShowTip == null)
            {
                userRuneShowTip = new User_rune();
                userRuneShowTip.runeId = baseRune.id;
                userRuneShowTip.num = DataPort.rune.GetNeedRuneNum(index, userPet);
            }
            DataPort.tip.ShowTipAll(userRuneShowTip);
        }
        else
        {
            if (!isEnoughLv)
            {
                /**< 等级不足，需要提升英雄等级 **/
                DataPort.tip.ViewAnswer(Language.Get(13056, new string[] { baseRune.lv.ToString() }), () =>
                {
                    heroPetPropertyController.OpenExpAddView();
                });
            }
            else
            {
                // Equipping sends the slot index and pet id; the reply goes to callBackEquipRune.
                if (addIndex == 1)
                {
                    /**< 装备符文 **/
                    JsonData param = new JsonData();
                    param["index"] = index;
                    param["pid"] = userPet.pid;
                    SocketController.api("Rune.EquipRune", param, callBackEquipRune);
                }
                else
                {
                    /**< 跳转副本 - 获取符文 **/
                    string str = "f_" + baseRune.id + ":" + DataPort.rune.GetNeedRuneNum(index, userPet);
                    // The requirement string is "f_" plus the rune id, then ":" and the count,
                    // e.g. rune 12 needing 3 gives "f_12:3"; it is also stored in
                    // RaidsBase.awardNeed.
                    DataPort.tip.ViewGetWayTo(str);
                    RaidsBase.awardNeed = str;
                }
            }
        }
    }

    /// <summary>
    /// The pet is refetched before redrawing so the slot string reflects the equip. A pooled effect
    /// then plays for 1.67 seconds under the cell, along with a sound.
    /// </summary>
    private void callBackEquipRune(JsonData obj)
    {
        UserPet = DataPort.pet.GetUserPetPID(userPet.pid);
        UpdateUI();
        GameObject eff = ObjectPoolManager.Spawn(HeroPetProperty.instance.preEff[0]);
        eff.transform.parent = cellObj.transform;
        eff.transform.localPosition = Vector3.zero;
        eff.transform.localScale = Vector3.one;
        eff.AddComponent<ObjectDestroyInPool>().delayTime = 1.67f;
        DarkTonic.MasterAudio.MasterAudio.PlaySound("wearRune");
        if (callBackRefresh != null)
        {
            callBackRefresh();
        }
    }

    public bool IsCanGetRune()
    {
        // True only after a redraw found too little stock and an open copy.
        return addIndex == 2;
    }

    public bool is3StarCopy()
    {
        if (baseRune == null) return false;
        return DataPort.getWay.GetOpenCopy3Star("f_" + baseRune.id);
    }

    public bool isCanWearRune()
    {
        return addIndex == 1;
    }

    void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
    }
}

[Serializable]
public class ItemBorderVo
{
    public Sprite border;
    public Sprite borderChip;
    public Sprite shine;
}

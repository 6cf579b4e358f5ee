/*
 * Shows the upgrade panel for one god slot of a pet: the item it costs, how many the player holds,
 * the success chance, and each stat's value with its gain. SetContent must run first. It stores
 * the pet, both grade rows, the slot index and the callback, and the private helpers read those
 * fields. GetCurPro picks the slot's JSON stat string from a grade row, and GetUpGradeItem picks
 * the cost item by the pet's career. OnClickUpgrade then passes the stored "enough items" result
 * to the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HeroPetGodProperty : MonoBehaviour
{
    [SerializeField]
    private GameObject UpGradeObjNeedItem;
    [SerializeField]
    private UISliderController UpGradeObjSlider;
    [SerializeField]
    private LanguageLabel UpGradeObjSliderTxt;
    [SerializeField]
    private LanguageLabel UpGradeObjNeedItemNum;


    [SerializeField]
    private Image[] imgIcon;
    [SerializeField]
    private Image[] imgName;
    [SerializeField]
    private TextMeshProUGUI[] txtPro;

    [SerializeField]
    private Sprite[] sprIcon;
    [SerializeField]
    private Sprite[] sprName;

    [SerializeField]
    private TextMeshProUGUI[] txt_sprName;
    [SerializeField]
    private string[] sSprName;

    /// <summary>
    /// Created once, under UpGradeObjNeedItem, and reused by every later SetContent call.
    /// </summary>
    private CommonCell commonCellItem;
    private Base_god_grade baseGodGrade;
    private Base_god_grade baseGodGradeAdd;
    private Base_shop baseShop;
    private User_pet data;
    private int curToggleIndex;
    private int needNum;
    private int userNum;
    /// <summary>
    /// Set on each SetContent call. It is true only when the bag holds the item and its count is at
    /// least the number needed.
    /// </summary>
    private bool isEoungh;
    private Action<bool> callBack;
    private string[] upGradeItem;
    private static Dictionary<string, int> cfc;
    #region PublicFunction

    public void SetContent(User_pet _data, Base_god_grade _baseGodGrade, Base_god_grade _baseGodGradeAdd, int _curToggleIndex, Action<bool> _callBack)
    {
        data = _data;
        baseGodGrade = _baseGodGrade;
        baseGodGradeAdd = _baseGodGradeAdd;
        curToggleIndex = _curToggleIndex;
        callBack = _callBack;

        // Creating the cell only when none exists keeps repeated SetContent calls from stacking
        // new cells under the same parent.
        if (commonCellItem == null)
        {
            commonCellItem = CommonCell.Create(UpGradeObjNeedItem.transform);
        }

        // GetUpGradeItem indexes this array, so it has to be filled before the cell data is built
        // on the next line.
        upGradeItem = baseGodGrade.upGradeItem.ToArray(',', true, true);
        commonCellItem.Data = new CommonCellData(GetUpGradeItem()) { hideNum = true };
        User_item item = DataPort.item.GetUserBag(commonCellItem.Data.baseId);
        // Finds the first shop row whose award is "i_" followed by the cost item's id.
        baseShop = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_shop>("base_shop", "award = 'i_" + commonCellItem.Data.baseId + "'", string.Empty);
        float successChance = 0;
        float successChanceNumber = 0;
        // The slot's stored rate is a string, and "0" means no bonus. Otherwise it is parsed and
        // added to the base chance: a rate of "0.15" plus a base of 0.3 gives 0.45, which fills
        // 45% of the bar and shows the text 45%.
        if (data.godRate[curToggleIndex] == "0")
        {
            successChance = baseGodGrade.successChance;
            successChanceNumber = (baseGodGrade.successChance * 100);
        }
        else
        {
            successChance = float.Parse(data.godRate[curToggleIndex]) + baseGodGrade.successChance;
            successChanceNumber = (successChance * 100);
        }
        // Only the bar fill is capped at 1. A chance of 1.2 shows a full bar, but the text still
        // reads 120%.
        UpGradeObjSlider.fillAmount = successChance > 1 ? 1 : successChance;
        UpGradeObjSliderTxt.text = Language.Get(13026) + successChanceNumber.ToString("f0") + "%";

        needNum = commonCellItem.Data.num;
        userNum = 0;

        // With no bag entry, userNum stays 0, so the count reads zero of the number needed and the
        // upgrade counts as not affordable.
        if (item != null)
        {
            userNum = item.num;
            if (item.num < commonCellItem.Data.num)
            {
                isEoungh = false;
            }
            else
            {
                isEoungh = true;
            }
        }
        else
        {
            isEoungh = false;
        }

        UpGradeObjNeedItemNum.text = Func.FormatItemNum(userNum, needNum);

        // Both grade rows are parsed as JSON objects for the same slot. The keys of the current
        // row drive the loop, and each key is then looked up in the added row.
        JsonData JsonObjGrade = JsonMapper.ToObject(GetCurPro(baseGodGrade));
        JsonData JsonObjGradeAdd = JsonMapper.ToObject(GetCurPro(baseGodGradeAdd));
        IDictionary ObjGrade = JsonObjGrade;
        IDictionary ObjGradeAdd = JsonObjGradeAdd;
        // m is the next display row, filled in the order of the JSON keys. n is the stat's index
        // into the sprite and name arrays.
        int m = 0;
        int n = 0;

        float val = 0;
        string color = "#0DFD18FF";


        foreach (string Key in JsonObjGrade.Keys)
        {
            // The gain is added value minus current value, and it is shown in green only when
            // positive. For example, hp 100 with an added value of 120 renders as 100 followed by
            // a green +20.
            val = float.Parse(ObjGradeAdd[Key].ToString()) - float.Parse(ObjGrade[Key].ToString());
            switch (Key)
            {
                case "hp":
                    n = 0;
                    txtPro[m].text = float.Parse(ObjGrade[Key].ToString()) + (val > 0 ? "<color=" + color + ">+" + val + "</color>" : string.Empty);
                    break;
                case "attack":
                    n = 1;
                    txtPro[m].text = float.Parse(ObjGrade[Key].ToString()) + (val > 0 ? "<color=" + color + ">+" + val + "</color>" : string.Empty);
                    break;
                case "pDef":
                    n = 2;
                    txtPro[m].text = float.Parse(ObjGrade[Key].ToString()) + (val > 0 ? "<color=" + color + ">+" + val + "</color>" : string.Empty);
                    break;
                case "mDef":
                    n = 3;
                    txtPro[m].text = float.Parse(ObjGrade[Key].ToString()) + (val > 0 ? "<color=" + color + ">+" + val + "</color>" : string.Empty);
                    break;
                // The rate stats use the "p1" format, which multiplies by 100 and keeps one
                // decimal, so 0.05 shows as 5.0 with a percent sign.
                case "hitRate":
                    n = 4;
                    txtPro[m].text = float.Parse(ObjGrade[Key].ToString()).ToString("p1") + (val > 0 ? "<color=" + color + ">+" + val.ToString("p1") + "</color>" : string.Empty);
                    break;
                case "missRate":
                    n = 5;
                    txtPro[m].text = float.Parse(ObjGrade[Key].ToString()).ToString("p1") + (val > 0 ? "<color=" + color + ">+" + val.ToString("p1") + "</color>" : string.Empty);
                    break;
                case "critRate":
                    n = 6;
                    txtPro[m].text = float.Parse(ObjGrade[Key].ToString()).ToString("p1") + (val > 0 ? "<color=" + color + ">+" + val.ToString("p1") + "</color>" : string.Empty);
                    break;
                case "critDamageRate":
                    n = 7;
                    txtPro[m].text = float.Parse(ObjGrade[Key].ToString()).ToString("p1") + (val > 0 ? "<color=" + color + ">+" + val.ToString("p1") + "</color>" : string.Empty);
                    break;
                case "critReductionRate":
                    n = 8;
                    txtPro[m].text = float.Parse(ObjGrade[Key].ToString()).ToString("p1") + (val > 0 ? "<color=" + color + ">+" + val.ToString("p1") + "</color>" : string.Empty);
                    break;
            }
            // The UI arrays need at least as many entries as there are JSON keys. A key that
            // matches no case keeps the previous n and leaves txtPro[m] unchanged.
            imgIcon[m].sprite = sprIcon[n];
            imgName[m].sprite = sprName[n];
            imgIcon[m].SetNativeSize();
            imgName[m].SetNativeSize();
            txt_sprName[m].text = Language.Get(sSprName[n]);
            m++;
        }
    }

    /// <summary>
    /// Slot indices 0 to 3 select the heart, body, sprite and eye strings. Any other index returns
    /// an empty string.
    /// </summary>
    private string GetCurPro(Base_god_grade _baseGodgrade)
    {
        string s = string.Empty;
        switch (curToggleIndex)
        {
            case 0:
                s = _baseGodgrade.heartPro;
                break;
            case 1:
                s = _baseGodgrade.bodyPro;
                break;
            case 2:
                s = _baseGodgrade.spritePro;
                break;
            case 3:
                s = _baseGodgrade.eyePro;
                break;
        }
        return s;
    }

    /// <summary>
    /// Careers 1, 2 and 3 map to elements 0, 1 and 2 of the comma-split list. Any other career
    /// returns an empty string.
    /// </summary>
    private string GetUpGradeItem()
    {
        string s = string.Empty;
        switch (data.BasePet.career)
        {
            case 1:
                s = upGradeItem[0];
                break;
            case 2:
                s = upGradeItem[1];
                break;
            case 3:
                s = upGradeItem[2];
                break;
        }
        return s;
    }

    /// <summary>
    /// Reports the affordability worked out by the last SetContent call. Nothing happens if no
    /// callback was given.
    /// </summary>
    public void OnClickUpgrade()
    {
        if (callBack != null)
            callBack(isEoungh);
    }

    #endregion
}

/*
 * Lists a pet's fetters plus its restraint entry, one cell per entry.
 * HeroPetFetterController.SetData copies each FetterData entry into a new HeroPetFetterData,
 * scaling property values by 100 for percent display. It then appends FetterRestraintData, sorts
 * by sortId then fetterId, and reloads the list, and OnUpdateCell passes each entry with the pet
 * to HeroPetFetterCell.SetContent. The cell shows type 0 entries with level, bonus, next bonus,
 * status markers and next requirement, and other types with a name and info text. It then fills
 * its hero icon list with the current pet moved to the front.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroPetFetterCell : MonoBehaviour
{
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtNextNeed;
    [SerializeField]
    private Text txtProperty;
    [SerializeField]
    private Text txtPropertyNext;
    [SerializeField]
    private Text txtInfo;
    [SerializeField]
    private CellItemList cellHeroList;
    [SerializeField]
    private GameObject objGrey;
    [SerializeField]
    private GameObject[] imgActivity;
    [SerializeField]
    private GameObject[] sprBg;

    private HeroPetFetterData heroPetFetterData;
    private User_pet userPet;

    public void SetContent(HeroPetFetterData _heroPetFetterData, User_pet _userPet)
    {
        heroPetFetterData = _heroPetFetterData;
        userPet = _userPet;
        // Cells are reused, so every optional text is cleared before only the ones that apply are
        // filled.
        txtProperty.text = string.Empty;
        txtPropertyNext.text = string.Empty;
        txtNextNeed.text = string.Empty;
        txtInfo.text = string.Empty;
        if (heroPetFetterData.type == 0)
        {
            txtName.text = heroPetFetterData.name + Language.Get(15022) + heroPetFetterData.lv;
            // A fetter at level 0 or below has no current bonus, so the base values from
            // baseFetters are shown without decimals. Higher levels show the current bonus with
            // two decimals.
            if (heroPetFetterData.lv <= 0)
            {
                Property propertyF = new Property();
                propertyF.InitValueFromJson(heroPetFetterData.baseFetters.prop, "%", true);
                txtProperty.text = propertyF.ToStringArrayF(":", false, VersionInit.Instance.versionVo.numType == VersionEnum.NumberFormat.PointTwo? "f0": "N0").ToString("%\n") + "%";
            }
            else
            {
                txtProperty.text = heroPetFetterData.property.ToStringArrayF(":+", false, VersionInit.Instance.versionVo.numType == VersionEnum.NumberFormat.PointTwo ? "f2" : "N2").ToString("%\n") + "%";
            }
            // Each line of the next-level bonus is prefixed with the 13039 text and closed with
            // "%)".
            if (heroPetFetterData.propertyNext != null)
                txtPropertyNext.text = (Language.Get(13039) + heroPetFetterData.propertyNext.ToStringArrayF(":+", false, VersionInit.Instance.versionVo.numType == VersionEnum.NumberFormat.PointTwo ? "f2" : "N0").ToString("%)\n" + Language.Get(13039)) + "%)");

            // Status 0 and 1 each light one marker; any other status lights neither.
            imgActivity[0].gameObject.SetActive(heroPetFetterData.status == 0);
            imgActivity[1].gameObject.SetActive(heroPetFetterData.status == 1);

            string[] lvup = heroPetFetterData.lvup.ToArray(',');
            // lvup is indexed by the current level. Example: lv 1 with three entries shows entry
            // 1, while at lv 3 the length is not greater than 3, so no requirement text is shown.
            if (lvup.Length > heroPetFetterData.lv)
            {
                txtNextNeed.text = Language.Get(13040, new string[] { DataPort.pet.GetStarInfo(lvup[heroPetFetterData.lv]) });

            }

            sprBg[0].gameObject.SetActive(true);
            sprBg[1].gameObject.SetActive(false);
        }
        else
        {
            txtName.text = Language.Get(13041) + heroPetFetterData.name;
            txtInfo.text = heroPetFetterData.info;
            imgActivity[0].gameObject.SetActive(false);
            imgActivity[1].gameObject.SetActive(false);
            sprBg[0].gameObject.SetActive(false);
            sprBg[1].gameObject.SetActive(true);
        }
        // For type 0, an icon is grey unless the player has that pet at level above 0; owned pets
        // get their grow copied and are redrawn. Icons of other types are never grey.
        cellHeroList.OnUpdateCommonCell = (i, petItem) =>
        {
            petItem.setDefaultBg(false);
            petItem.setStar(false);
            if (heroPetFetterData.type == 0)
            {
                User_pet data = DataPort.pet.GetUserPetPID(petItem.Data.baseId);
                if (data != null && data.lv > 0)
                {
                    petItem.setGrey(false);
                    petItem.Data.grow = data.grow;
                    petItem.UpdateUI();
                }
                else
                {
                    petItem.setGrey(true, false);
                }
            }
            else
            {
                petItem.setGrey(false);
            }
        };
        string heros = heroPetFetterData.heros;
        // Moves the pet to the front. Example: heros "7,12,30" with pid 12 becomes "7,30" and then
        // "12,7,30". A pid already first has no leading comma, so it is left in place.
        if (heros.Contains("," + userPet.pid))
        {
            heros = heros.Replace("," + userPet.pid, string.Empty);
            heros = userPet.pid + "," + heros;
        }
        string[] arrHero = heros.ToArray(',');
        int len = arrHero.Length;
        heros = string.Empty;
        // Builds one "p_<id>:0" item per hero, joined by commas, in the format setData takes.
        for (int i = 0; i < len; i++)
        {
            heros = heros == string.Empty ? "p_" + arrHero[i] + ":0" : heros + ",p_" + arrHero[i] + ":0";
        }
        cellHeroList.setData(heros);
    }

    private void OnDestroy()
    {
    }
}

public class HeroPetFetterController : DataListController<HeroPetFetterData>
{
    private User_pet userPet;

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        HeroPetFetterCell heroPetFetterCell = cell.GetComponent<HeroPetFetterCell>();
        heroPetFetterCell.SetContent(dataList[i], userPet);
    }

    /// <summary>
    /// When isShow is false the panel is only hidden, and the previous pet and list stay as they
    /// were.
    /// </summary>
    public void SetData(User_pet _userPet, bool isShow)
    {
        gameObject.SetActive(isShow);
        if (!isShow)
        {
            return;
        }
        userPet = _userPet;
        List<HeroPetFetterData> heroPetFetterDatas = new List<HeroPetFetterData>();
        for (int i = 0, len = userPet.FetterData.Count; i < len; i++)
        {
            HeroPetFetterData heroPetFetterData = new HeroPetFetterData();
            heroPetFetterData.baseFetters = userPet.FetterData[i].baseFetters;
            heroPetFetterData.sortId = userPet.FetterData[i].sortId;
            heroPetFetterData.status = userPet.FetterData[i].status;
            heroPetFetterData.type = userPet.FetterData[i].type;
            heroPetFetterData.heros = userPet.FetterData[i].heros;
            // Scaled by 100 so fractions show as percentages; a missing next bonus stays null.
            heroPetFetterData.property = userPet.FetterData[i].property * 100;
            heroPetFetterData.propertyNext = userPet.FetterData[i].propertyNext != null ? userPet.FetterData[i].propertyNext * 100 : null;
            heroPetFetterData.name = userPet.FetterData[i].name;
            heroPetFetterData.info = userPet.FetterData[i].info;
            heroPetFetterData.lv = userPet.FetterData[i].lv;
            heroPetFetterData.lvup = userPet.FetterData[i].lvup;
            heroPetFetterData.fetterId = userPet.FetterData[i].fetterId;
            heroPetFetterDatas.Add(heroPetFetterData);
        }
        if (userPet.FetterRestraintData != null)
            heroPetFetterDatas.Add(userPet.FetterRestraintData);
        // Sorts by sortId, breaking ties by fetterId, so the order is stable across reloads.
        heroPetFetterDatas.Sort((x, y) =>
        {
            if (x.sortId == y.sortId)
            {
                return x.fetterId.CompareTo(y.fetterId);
            }
            return x.sortId.CompareTo(y.sortId);
        });
        dataList = heroPetFetterDatas;
        ReloadToTop();
    }

    private static Comparison<HeroPetFetterData> cen;
}

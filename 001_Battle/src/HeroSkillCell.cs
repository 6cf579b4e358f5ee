/*
 * Renders one hero skill as a cell and checks learn or upgrade taps before passing them to onLearn
 * or onUpgrade, together with the icon container's world position. UpdateUI needs userPet set
 * first. It looks up the skill's open row and next-level row, then shows one of three states:
 * locked (level 0), upgradable, or at the configured cap. Under V1, UpdateUIItemCells shows the
 * first cost item and records whether every cost item is held in enough quantity. OnUpgradeClick
 * reads that flag and costNum, so it relies on the latest UpdateUI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static GameCommon;
using DB;
using TMPro;
public class HeroSkillCell : UIDataController<User_skill>
{
    /// <summary>
    /// Raised only for a level-0 skill whose open level the hero has reached; onUpgrade is raised
    /// after the cost checks pass.
    /// </summary>
    public Action<HeroSkillCell, Vector3> onLearn;
    public Action<HeroSkillCell, Vector3> onUpgrade;

    [SerializeField]
    protected Image icon;
    [SerializeField]
    protected TextMeshProUGUI txtInfo;
    [SerializeField]
    protected TextMeshProUGUI txtName;
    [SerializeField]
    protected TextMeshProUGUI txtSkillInfo;
    [SerializeField]
    protected Text txtCost;
    [SerializeField]
    protected FollowObjDrag followDrag;
    [SerializeField]
    protected Button btnUpgrade;
    [SerializeField]
    protected TextMeshProUGUI txtBtnUpgrade;
    [SerializeField]
    protected Material greyMat;
    [SerializeField]
    protected GameObject objIsEquipped;
    [SerializeField]
    protected GameObject objIsNew;
    [SerializeField]
    protected GameObject red;

    public Transform iconContainer;
    /// <summary>
    /// True only when the skill level has reached SKILL_LV_DATA; it drives obj_full.
    /// </summary>
    protected bool isLvFull;
    protected Base_skill_open bSkillOpen;
    protected Base_skill_lvup baseSkillLvUp;
    public User_pet userPet;
    public bool isTeach;
    [SerializeField]
    private GameObject btnBG;
    [SerializeField]
    protected TextMeshProUGUI txtOpen;
    /// <summary>
    /// Parsed from the next level's skillCost and compared with the user's gold in OnUpgradeClick.
    /// </summary>
    protected int costNum;
    [SerializeField]
    protected RectTransform trans_cell;
    [SerializeField]
    protected TextMeshProUGUI txt_num;
    [SerializeField]
    protected TextMeshProUGUI txt_cd;
    [SerializeField]
    protected GameObject obj_item;
    [SerializeField]
    private GameObject obj_full;

    protected CommonCell cell_item;
    /// <summary>
    /// Written only on the V1 path of UpdateUIItemCells; elsewhere it keeps its last value.
    /// </summary>
    private bool itemEnough;


    void Awake()
    {
        // The equipped marker starts hidden and is not turned on anywhere in this class.
        objIsEquipped.gameObject.SetActive(false);
    }

    public override void UpdateUI()
    {
        isTeach = false;
        Base_skill bs = data.BSkill;
        // Type 0 selects the role's open rows and 1 selects other heroes'. If no row matches, the
        // name, info and cost block below is skipped.
        bSkillOpen = DBManager.I.DBH.SelectFirstDB<Base_skill_open>("base_skill_open", "`sort`=" + bs.sort + " AND `type`=" + (userPet.IsRole() ? 0 : 1), string.Empty);
        switch (VersionInit.Instance.versionVo.heroSkillType)
        {
            case VersionEnum.HeroSkillType.V0:
                // Looks for the row one level up, so a level-3 skill reads the row with lv 4. V1
                // also requires the hero's career to match.
                baseSkillLvUp = DataPort.pet.ListBaseSkillLvUp.Find(d => d.lv == data.lv + 1);
                break;
            case VersionEnum.HeroSkillType.V1:
                int career = userPet.BasePet.career;
                baseSkillLvUp = DataPort.pet.ListBaseSkillLvUp.Find(d => d.lv == data.lv + 1 && d.career == career);
                break;
        }

        txtOpen.text = string.Empty;
        if (red != null)
        {
            red.gameObject.SetActive(false);
        }
        if (bSkillOpen != null)
        {
            txtName.text = bs.name;
            switch (VersionInit.Instance.versionVo.heroSkillType)
            {
                case VersionEnum.HeroSkillType.V0:
                    txtSkillInfo.text = Language.Get(13020, new string[] { Data.lv.ToString(), Data.CD.ToString("f0") });
                    break;
                case VersionEnum.HeroSkillType.V1:
                    txtSkillInfo.text = Language.Get(213, new string[] { Data.lv.ToString() });
                    // Passive skills show no cooldown text.
                    txt_cd.text = Data.BSkill.type != (int)SkillType.Passive ? Language.Get(249, new string[] { Data.CD.ToString("f0") }) : string.Empty;
                    break;
            }


            txtInfo.text = data.Info;
            // With a cap of 10, levels 1 to 9 take this upgradable branch, level 0 the locked
            // branch, and 10 or more the full branch. The cap defaults to 1 when the config value
            // is missing.
            if (data.lv < DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 1) && data.lv > 0)
            {
                txtCost.gameObject.SetActive(true);
                // skillCost is a comma list indexed by sort minus one, so a skill with sort 2
                // takes the second entry. The next-level row must exist here.
                string cost = baseSkillLvUp.skillCost.ToArray(',', true, true)[Data.BSkill.sort - 1];
                costNum = int.Parse(cost);
                txtCost.text = costNum.Obj2StringNumber(-1);
                txtBtnUpgrade.text = Language.Get(33);
                isLvFull = false;
                btnUpgrade.gameObject.SetActive(true);
                if (objIsNew != null)
                {
                    objIsNew.SetActive(false);
                }
            }
            else if (data.lv == 0)
            {
                // The open level is matched against grow values, so the locked text names the star
                // stage that unlocks the skill.
                var bg = DataPort.pet.ListBaseGrow.Find(
                    d => d.grow == bSkillOpen.lv
                );
                txtOpen.text = Language.Get(13021, new string[] { DataPort.pet.GetStarInfo(bg.grow.ToString()) });
                isLvFull = false;
                btnUpgrade.gameObject.SetActive(false);
                if (objIsNew != null)
                {
                    objIsNew.SetActive(false);
                }
            }
            else if (data.lv >= DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 1))
            {
                isLvFull = true;
                if (objIsNew != null)
                {
                    objIsNew.SetActive(false);
                }
                btnUpgrade.gameObject.SetActive(false);
                if (objIsNew != null)
                {
                    objIsNew.SetActive(false);
                }
            }
            // The button background follows the upgrade button's visibility as set above.
            btnBG.gameObject.SetActive(btnUpgrade.gameObject.activeSelf);
            UpdateUIItemCells();
        }

        if (obj_full != null)
        {
            // When no open row was found, isLvFull keeps whatever it was from an earlier UpdateUI.
            obj_full.SetActive(isLvFull);
        }


        if (followDrag != null)
        {
            // Dragging is allowed only for a learned skill whose equip value is 0.
            followDrag.dragEnable = data.lv != 0 && data.equip == 0;
        }


        if (icon != null)
        {
            icon.sprite = LoadManager.GetBundleAsset<Sprite>(string.Format("icon/skill"), bs.urlPic);
            if (data.lv == 0)
            {
                Func.SetGrey(icon.gameObject, true);
            }
            else
            {
                Func.SetGrey(icon.gameObject, false);
            }
        }
    }

    private void UpdateUIItemCells()
    {
        // Only V1 is handled. Under other versions the item area is left unchanged and itemEnough
        // is not touched.
        VersionEnum.HeroSkillType heroSkillVersion = VersionInit.Instance.versionVo.heroSkillType;
        switch (heroSkillVersion)
        {
            case VersionEnum.HeroSkillType.V1:
                if (Data.lv == 0)
                {
                    obj_item.SetActive(false);
                    return;
                }
                else if (Data.lv >= DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 1))
                {
                    obj_item.SetActive(false);
                    return;
                }
                obj_item.SetActive(true);
                var dicCost = baseSkillLvUp.DicCost;
                // DicCost is indexed by sort minus one; each entry is a comma list of "id:count"
                // items.
                var strCost = dicCost[Data.BSkill.sort - 1];
                var costArr = strCost.ToArray(',', true, true);
                if (cell_item == null)
                {
                    // The item cell is created once and reused on later updates.
                    cell_item = CommonCell.Create(trans_cell);
                }
                itemEnough = true;
                for (int i = 0; i < costArr.Length; i++)
                {
                    // The needed count is the part after ':', so "1001:5" needs 5.
                    int needItemNum = costArr[i].ToArray(':', true, true)[1].str2NumberInt();
                    CommonCellData ccd = new CommonCellData(costArr[i]);
                    int baseId = ccd.baseId;
                    int hasNum = DataPort.item.GetUserHasNum(costArr[i]);
                    // Only the first item is displayed, with its held and needed counts, but every
                    // item is checked.
                    if (i == 0)
                    {
                        ccd.hideNum = true;
                        cell_item.Data = ccd;
                        txt_num.text = Func.FormatItemNum(hasNum, needItemNum);
                    }
                    // Holding none counts as short even when the needed count is 0.
                    if (hasNum <= 0 || hasNum < needItemNum)
                    {
                        itemEnough = false;
                    }
                }
                break;
        }
    }

    public void OnUpgradeClick()
    {
        // The skill level must stay below the hero's level: a level-20 hero cannot raise a
        // level-20 skill.
        if (userPet.lv <= data.lv)
        {
            DataPort.tip.ViewSys(Language.Get(13022), false);
            return;
        }
        if (data.lv == 0 && userPet.lv >= bSkillOpen.lv)
        {
            if (onLearn != null)
            {
                Vector3 pos = new Vector3(iconContainer.position.x, iconContainer.position.y, iconContainer.position.z);
                onLearn(this, pos);
            }
        }
        else
        {
            switch (VersionInit.Instance.versionVo.heroSkillType)
            {
                case VersionEnum.HeroSkillType.V0:
                    // V0 requires a positive skill count on the user; V1 requires every cost item
                    // from the last item check.
                    if (DataPort.user.GetUser().skillCount <= 0)
                    {
                        DataPort.tip.ViewSys(Language.Get(13023), false);
                        return;
                    }
                    break;
                case VersionEnum.HeroSkillType.V1:
                    if (!itemEnough)
                    {
                        DataPort.tip.ViewSys(Language.Get(10033), false);
                        return;
                    }
                    break;
            }

            // The gold check applies in every version, after the version-specific check passes.
            if (DataPort.user.data.gold < costNum)
            {
                DataPort.tip.ViewSys(Language.Get(65), false);
                return;
            }
            if (onUpgrade != null)
            {
                Vector3 pos = new Vector3(iconContainer.position.x, iconContainer.position.y, iconContainer.position.z);
                onUpgrade(this, pos);
            }
        }
    }

    protected void OnDestroy()
    {
        // Drops the table rows and callbacks, and clears the reused item cell before releasing it.
        bSkillOpen = null;
        baseSkillLvUp = null;
        onUpgrade = null;
        onLearn = null;
        if (cell_item != null)
        {
            cell_item.Clear();
        }
        cell_item = null;
    }
}

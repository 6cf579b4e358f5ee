/*
 * Drives a skill tooltip from a TipSkillInfoVo. UpdateUI fills the texts and cost area through
 * UpdateUIContent, puts the background at data.position and schedules UpdateUIBgRect 0.05 seconds
 * later. That call starts a coroutine that sizes the background over two frames and, while status
 * is nonzero, repositions it and makes it visible. VersionInit's skillType decides between the
 * plain layout (Base) and the Ver190112 layout, which adds study or upgrade buttons, a cost
 * display and a fixed width. Hide moves the panel off-screen and resets status, and the study and
 * upgrade buttons hand the vo back through its callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TipSkillInfo: UIDataController<TipSkillInfoVo>
{
    [SerializeField] GameObject main;
    [SerializeField] Text txtSkillName;
    [SerializeField] Text txtLv;
    [SerializeField] TextMeshProUGUI txtContent;
    [SerializeField] Text txtNextInfo;
    [SerializeField] RectTransform rectBg;

    #region 新功能--技能升级
    [SerializeField] GameObject obj_upgradeContainer;
    [SerializeField] RectTransform trans_cell;
    [SerializeField] TextMeshProUGUI txt_itemCost;
    [SerializeField] TextMeshProUGUI txt_upgradeCost;
    private CommonCell cell;
    [SerializeField] Button btn_upgrade;
    [SerializeField] Button btn_study;
    [SerializeField] GameObject obj_bg;
    #endregion

    [SerializeField] private GameObject[] obj_fx;
    [SerializeField] private Transform trans_fx;

    /// <summary>
    /// World position copied from data.position on each UpdateUI.
    /// </summary>
    Vector3 posFrame;

    #region newFunc
    /// <summary>
    /// True while the cost area is shown; it adds 250 to the background height in UpdateUIBgRect2.
    /// </summary>
    bool costUIset;

    /// <summary>
    /// Set to 1 by Show(vo) and to 0 by Hide. The resize coroutine only reveals the panel while it
    /// is nonzero, and OnClickBtnExit only hides it at 1.
    /// </summary>
    int status = 0;
    #endregion

    void Awake()
    {
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        UpdateUIContent();

        posFrame = data.position;
        rectBg.position = posFrame;

        // Deferred call; Hide cancels it if it has not yet run.
        Invoke("UpdateUIBgRect", 0.05f);
    }

    /// <summary>
    /// An optional vo replaces the current data before the refresh. In the Ver190112 layout the
    /// background is also resized at once, in addition to the delayed resize.
    /// </summary>
    public void UpdateUIContent(TipSkillInfoVo vo = null)
    {
        if (vo != null)
        {
            data = vo;
        }
        UpdateBaseUI();

        SetUpgradeUI();

        if (VersionInit.Instance.versionVo.skillType == VersionEnum.SkillType.Ver190112)
        {
            UpdateUIBgRect();
        }
    }

    /// <summary>
    /// Three cases by skill level. Level 0 shows the unlock requirement from the type-0 open entry
    /// with the same sort. A level at or above the SKILL_LV_DATA config value shows the max-level
    /// text. Any other level shows the next level's role-level requirement and the current and next
    /// descriptions. When a lookup finds nothing, the texts keep their previous content.
    /// </summary>
    private void UpdateBaseUI()
    {
        txtSkillName.text = Data.uSkill.BSkill.name;

        UpdateTextLv();

        if (Data.uSkill.lv == 0)
        {
            Base_skill_open skill_open = DataPort.pet.ListBaseSkillOpen.Find((d) => {
                return d.sort == Data.uSkill.BSkill.sort && d.type == 0;
            });

            if (skill_open != null)
            {
                switch (VersionInit.Instance.versionVo.skillType)
                {
                    case VersionEnum.SkillType.Ver190112:
                        if (skill_open.IsHavePrevCondition())
                        {

                            string active = string.Empty;
                            List<Base_skill> skills = Data.uPet.BasePet.skills;

                            // DicNeed maps a prerequisite skill's sort to its required level. Only
                            // sorts found in the pet's base skills add text, and the lines are
                            // joined with no separator. Example: {3:5} with the pet's sort-3 skill
                            // at level 2 adds text 12118 filled with (name, "5", "2").
                            foreach (var kvp in skill_open.DicNeed)
                            {
                                Base_skill targetSkill = skills.Find(d=>d.sort == kvp.Key);

                                if(targetSkill != null)
                                {
                                    string skillName = targetSkill.name;
                                    int need_lv = kvp.Value;

                                    // Each requirement line shows the pet's own level of that
                                    // prerequisite skill (0 when the pet has no such skill yet).
                                    User_skill curSkill = Data.uPet.Skills.Find(d => d.BSkill.sort == kvp.Key);
                                    int curSkillLv = curSkill != null ? curSkill.lv : 0;

                                    active += Language.Get(12118, new string[] { skillName, Func.Obj2StringNumber(need_lv), Func.Obj2StringNumber(curSkillLv) });
                                }
                            }

 
                            txtNextInfo.text = "(" + active +")";
                        }
                        else
                        {
                            txtNextInfo.text = "(" + Language.Get(12049, new string[] { skill_open.lv.ToString() }) + ")";
                        }
                        break;
                    case VersionEnum.SkillType.Base:
                        txtNextInfo.text = "(" + Language.Get(12049, new string[] { skill_open.lv.ToString() }) + ")";
                        break;
                }

                User_skill u_skill = Data.uSkill.Copy();
                u_skill.lv = 1;

                txtContent.text = Data.uSkill.Info;
            }
        }
        else if (Data.uSkill.lv >= DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA))
        {
            txtNextInfo.text = Language.Get(12050);
            txtContent.text = Data.uSkill.Info;
        }
        else
        {
            Base_skill_lv skillLv_data = DataPort.pet.ListBaseSkillLv.Find((d) => {
                return d.lv == data.uSkill.lv + 1 && d.sort == Data.uSkill.BSkill.sort;
            });

            if (skillLv_data != null)
            {
                txtNextInfo.text = "(" + Language.Get(12051, new string[] { skillLv_data.roleLv.ToString() }) +")";

                // The skill from Copy() is raised one level, and its Info supplies the next-level
                // description shown beside the current Info.
                User_skill u_skill = Data.uSkill.Copy();
                u_skill.lv += 1;

                txtContent.text = Language.Get(12052, new string[] { Data.uSkill.Info, u_skill.Info });
            }
        }
    }

    /// <summary>
    /// Base shows "L" plus the level, such as "L3"; Ver190112 fills language text 213 with the
    /// level.
    /// </summary>
    private void UpdateTextLv()
    {
        switch (VersionInit.Instance.versionVo.skillType)
        {
            case VersionEnum.SkillType.Base:
                txtLv.text = "L" + Data.uSkill.lv.ToString();
                break;
            case VersionEnum.SkillType.Ver190112:
                txtLv.text = Language.Get(213, new string[] { Data.uSkill.lv.ToString() });
                break;
        }        
    }

    #region newFunc
    /// <summary>
    /// Works only in the Ver190112 layout, and costUIset is false otherwise. Level 0 shows the
    /// study button, greyed unless the pet can study the skill. Max level hides the container and
    /// turns the cost area off. Other levels show the upgrade button. The cost entries are then
    /// read from the next level's row.
    /// </summary>
    private void SetUpgradeUI()
    {
        if(VersionInit.Instance.versionVo.skillType != VersionEnum.SkillType.Ver190112)
        {
            costUIset = false;
            return;
        }

        costUIset = true;

        int skillLv = Data.uSkill.lv;

        if(skillLv == 0)
        {
            if (obj_upgradeContainer != null)
            {
                obj_upgradeContainer.SetActive(true);
            }
            btn_study.gameObject.SetActive(true);
            btn_upgrade.gameObject.SetActive(false);

            Base_skill_open skill_open = DataPort.pet.ListBaseSkillOpen.Find((d) => {
                return d.sort == Data.uSkill.BSkill.sort && d.type == 0;
            });

            if (skill_open!= null && skill_open.IsHavePrevCondition())
            {
                List<Base_skill> skills = Data.uPet.BasePet.skills;

                foreach (var kvp in skill_open.DicNeed)
                {
                    Base_skill targetSkill = skills.Find(d => d.sort == kvp.Key);

                    if (targetSkill != null)
                    {
                        string skillName = targetSkill.name;
                        int need_lv = kvp.Value;
                        int curSkillLv = skill_open.lv; 
                        
                    }
                }
            }

            // skill_open is passed even when the lookup above found nothing.
            Func.SetGrey(btn_study.gameObject, !DataPort.pet.IsPetCanStudyCurSkill(Data.uPet,skill_open));

        }
        else if (Data.uSkill.lv >= DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA))
        {
            if (obj_upgradeContainer != null)
            {
                obj_upgradeContainer.SetActive(false);
            }
            costUIset = false;
        }
        else
        {
            if (obj_upgradeContainer != null)
            {
                obj_upgradeContainer.SetActive(true);
            }
            btn_study.gameObject.SetActive(false);
            btn_upgrade.gameObject.SetActive(true);
        }

        if (costUIset )
        {
            Base_skill_lv skill_Lv = DataPort.pet.ListBaseSkillLv.Find(d => d.lv == Data.uSkill.lv + 1 && d.sort == Data.uSkill.BSkill.sort);

            if(skill_Lv != null)
            {
                // Costs are comma-separated "key:count" entries. Example: "gold:500,i_101:3" puts
                // 500 in txt_upgradeCost and shows item 101 in the cell, with the owned count and
                // 3 passed to FormatItemNum.
                string[] cost_arr = skill_Lv.cost.ToArray(',', true);

                for (int i = 0; i < cost_arr.Length; i++)
                {
                    string[] arr = cost_arr[i].ToArray(':',true);
                    string itemKey = arr[0];
                    int itemNum = Func.str2NumberInt(arr[1]);

                    if (itemKey.Contains("gold"))
                    {
                        txt_upgradeCost.text = Func.Obj2StringNumber(itemNum);
                    }
                    else
                    {
                        // A single cell is created once and reused, so each non-gold entry
                        // overwrites its data and the last one stays shown.
                        if (cell == null)
                        {
                            cell = CommonCell.Create(trans_cell);
                        }
                        
                        CommonCellData cellVo = new CommonCellData(cost_arr[i]);
                        cellVo.hideNum = true;
                        cell.Data = cellVo;

                        if (itemKey.Contains("i_"))
                        {
                            // Only "i_<id>" keys fill txt_itemCost; an item the player has no bag
                            // entry for counts as 0 owned.
                            int item_id = Func.str2NumberInt(itemKey.ToArray('_', true)[1]);

                            User_item u_item = DataPort.item.GetUserBag(item_id);

                            txt_itemCost.text = Func.FormatItemNum(u_item != null ? u_item.num : 0,itemNum, color: "red");
                        }
                    }
                }
            }

        }

        if(obj_bg != null)
        {
            obj_bg.SetActive(true);
        }

    }

    /// <summary>
    /// Reveals the panel by setting the CanvasGroup alpha to 1; its layout is left unchanged.
    /// </summary>
    public void Show()
    {
        main.GetComponent<CanvasGroup>().alpha = 1;
    }

    public void Show(TipSkillInfoVo vo)
    {
        // Status 1 lets the delayed resize coroutine reveal the panel and lets the exit button
        // hide it.
        status = 1;

        Data = vo;
    }

    /// <summary>
    /// Cancels a pending resize call, moves the background to (-999, 999) and sets the alpha to 0.
    /// Status 0 keeps a coroutine that is still running from calling Show.
    /// </summary>
    public void Hide()
    {
        if(IsInvoking("UpdateUIBgRect"))
        {
            CancelInvoke("UpdateUIBgRect");
        }

        StopCoroutine(UpdateUIBgRect2());
        
        Vector2 size = rectBg.sizeDelta;
        
        var parentCanvas = GetComponentInParent<Canvas>();

        rectBg.anchoredPosition = new Vector2(-999, 999);
        main.GetComponent<CanvasGroup>().alpha = 0;

        if (obj_bg != null)
        {
            obj_bg.SetActive(false);
        }

        status = 0;
    }

    /// <summary>
    /// Hands the current vo to its upgrade callback, if one is set.
    /// </summary>
    public void OnClickUpgrade()
    {
        if (Data.OnClickUpgrade != null)
        {
            Data.OnClickUpgrade(Data);
        }
    }

    /// <summary>
    /// Hands the current vo to its study callback, if one is set.
    /// </summary>
    public void OnClickStudy()
    {
        if(Data.OnClickStudy != null)
        {
            Data.OnClickStudy(Data);
        }
    }
    #endregion

    /// <summary>
    /// 更新背景  
    /// </summary>
    void UpdateUIBgRect()
    {
        StartCoroutine(UpdateUIBgRect2());
    }

    /// <summary>
    /// Clears the cost cell and drops the vo's upgrade callback.
    /// </summary>
    void OnDestroy()
    {
        if(cell!=null)
        {
            cell.Clear();
        }
        if (Data != null && Data.OnClickUpgrade != null)
        {
            Data.OnClickUpgrade = null;
        }
    }

    /// <summary>
    /// Width: Base uses the name width plus the level width plus 100, at least 350; Ver190112 uses
    /// a fixed 550. After one frame the height becomes the content height plus 150, plus 250 with
    /// costs shown, and the panel shifts up by half that height plus 60. Example: content 200 with
    /// costs gives 600 and a shift of 360.
    /// </summary>
    IEnumerator UpdateUIBgRect2()
    {
        float sizeX = txtSkillName.rectTransform.sizeDelta.x + txtLv.rectTransform.sizeDelta.x + 100;


        if (VersionInit.Instance.versionVo.skillType == VersionEnum.SkillType.Ver190112)
        {
            sizeX = 550;
        }
        else
        {
            sizeX = sizeX > 350 ? sizeX : 350;
        }

        Vector2 sizeBg = rectBg.sizeDelta;
        sizeBg.x = sizeX;
        rectBg.sizeDelta = sizeBg;

        yield return null;

        Vector2 sizeBg2 = rectBg.sizeDelta;
        sizeBg2.y = txtContent.rectTransform.sizeDelta.y + 150 + (costUIset ? 250 : 0);
        rectBg.sizeDelta = sizeBg2;
        rectBg.AddAnchorPositionY(rectBg.sizeDelta.y * 0.5f + 60);


        // Base clamps the panel inside the parent canvas. For example, a canvas 1080 wide, panel
        // width 400 and x at -400 give 200 + 400 = 600 > 540, so x becomes 200 - 540 = -340.
        // Ver190112 centres the panel.
        if (status != 0)
        {
            switch (VersionInit.Instance.versionVo.skillType)
            {
                
                case VersionEnum.SkillType.Base:
                    Vector2 ap = rectBg.anchoredPosition;
                    var parentCanvas = GetComponentInParent<Canvas>();
                    Vector2 sizeDelta = parentCanvas.transform.rectTransform().sizeDelta;

                    if (sizeBg.x * 0.5f - ap.x > sizeDelta.x * 0.5f)
                    {
                        ap.x = sizeBg.x * 0.5f - sizeDelta.x * 0.5f;
                        rectBg.anchoredPosition = ap;
                    }
                    else if (sizeBg.x * 0.5f + ap.x > sizeDelta.x * 0.5f)
                    {
                        ap.x = sizeDelta.x * 0.5f - sizeBg.x * 0.5f;
                        rectBg.anchoredPosition = ap;
                    }

                    if (sizeBg.y * 0.5f - ap.y > sizeDelta.y * 0.5f)
                    {
                        ap.y = sizeBg.y * 0.5f - sizeDelta.y * 0.5f;
                        rectBg.anchoredPosition = ap;
                    }
                    else if (sizeBg.y * 0.5f + ap.y > sizeDelta.y * 0.5f)
                    {
                        ap.y = sizeDelta.y * 0.5f - sizeBg.y * 0.5f;
                        rectBg.anchoredPosition = ap;
                    }
                    break;
                case VersionEnum.SkillType.Ver190112:
                    rectBg.anchoredPosition = Vector2.zero;
                    break;
            }

            Show();
        }
    }

    /// <summary>
    /// Only a panel opened through Show(vo) closes here.
    /// </summary>
    public void OnClickBtnExit()
    {
        if(status == 1)
        {
            Hide();
        }
    }

    /// <summary>
    /// Requires trans_fx to be assigned, and value must index obj_fx. Spawns the effect from the
    /// pool on this object's layer, parents it here at trans_fx, and returns it to the pool after 3
    /// seconds.
    /// </summary>
    public void SetFx(int value)
    {
        if (trans_fx != null)
        {
            var prefab = obj_fx[value];

            var fx = ObjectPoolManager.Spawn(prefab);

            Func.SetGameObjectLayer(fx, gameObject.layer);

            fx.AddComponent<ObjectDestroyInPool>().delayTime = 3f;
            
            var trans = fx.transform;
            trans.parent = transform;
            trans.position = trans_fx.position;
        }
    }
}


/// <summary>
/// Input for TipSkillInfo. position is a world position applied to the background, and both
/// callbacks receive this vo.
/// </summary>
public class TipSkillInfoVo
{
    public Vector3 position;
    public User_skill uSkill;
    public User_pet uPet;
    public System.Action<TipSkillInfoVo> OnClickUpgrade;
    public System.Action<TipSkillInfoVo> OnClickStudy;
}

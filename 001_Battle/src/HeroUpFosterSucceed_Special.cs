/*
 * Variant success panel that fills the before and after stat columns with the growUp-only formula
 * and then adjusts the layout. The skill block is shown only when the new grow stage unlocks a
 * skill. Under the New formula, an extra block lists rate stats gained when advanceRate rises
 * between stages. Heights of hidden blocks are subtracted from the frame and content rects.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroUpFosterSucceed_Special : HeroUpFosterSucceedBase
{
    [SerializeField]
    protected Text[] txt_SpecialProperty;

    [SerializeField]
    protected GameObject obj_specialProperty;

    [SerializeField]
    protected RectTransform rect_content;

    public override void UpdateUI()
    {
        base.UpdateUI();
        this.model.Data = this.data;
        User_pet user_pet = this.data.Copy();
        user_pet.grow--;
        Property property = new Property(this.data.BasePet, true, false);
        Property property2 = this.data.Property - user_pet.Property;
        Property property3 = null;
        Property property4 = null;
        // Unlike HeroUpFosterSucceed, the role formula setting is not consulted here; base stats
        // are multiplied by growUp only.
        property3 = property * this.data.BGrow.growUp;
        property4 = property * user_pet.BGrow.growUp;
        string @string = Language.Get(12048, null, '#');
        this.txt_Property[0].text = Property.GetFieldName(PropertyField.Hp) + @string + ":" + Func.Obj2StringNumber(property4.hp, 1) + "\n" + Property.GetFieldName(PropertyField.Attack) + @string + ":" + Func.Obj2StringNumber(property4.attack, 1) + "\n" + Property.GetFieldName(PropertyField.PDef) + @string + ":" + Func.Obj2StringNumber(property4.pDef, 1) + "\n" + Property.GetFieldName(PropertyField.MDef) + @string + ":" + Func.Obj2StringNumber(property4.mDef, 1);
        this.txt_Property[1].text = Func.Obj2StringNumber(property3.hp, 1) + "\n" + Func.Obj2StringNumber(property3.attack, 1) + "\n" + Func.Obj2StringNumber(property3.pDef, 1) + "\n" + Func.Obj2StringNumber(property3.mDef, 1);
        this.txt_Property[2].text = Property.GetFieldName(PropertyField.Hp) + ": +" + Func.Obj2StringNumber(property2.hp, 0) + "\n" + Property.GetFieldName(PropertyField.Attack) + ": +" + Func.Obj2StringNumber(property2.attack, 0) + "\n" + Property.GetFieldName(PropertyField.PDef) + ": +" + Func.Obj2StringNumber(property2.pDef, 0) + "\n" + Property.GetFieldName(PropertyField.MDef) + ": +" + Func.Obj2StringNumber(property2.mDef, 0);
        // baseSkillOpen is set only inside UpdateTotalUI, so it must run for the skill block to be
        // current.
        this.UpdateTotalUI();
    }

    private void UpdateTotalUI()
    {
        // Height deltas in UI units: -200 when the skill block is hidden, -168 when the special
        // block is hidden.
        int skillHeightChange = 0;
        int contentHeightChange = 0;
        this.baseSkillOpen = DataPort.pet.ListBaseSkillOpen.Find((Base_skill_open d) => d.lv == this.data.grow && d.type == 1);
        bool flag = false;
        if (this.baseSkillOpen != null && !this.data.IsRole())
        {
            flag = true;
            // sort is 1-based, so a row with sort 1 reads the first skill.
            User_skill user_skill = this.data.Skills[this.baseSkillOpen.sort - 1];
            Base_skill bSkill = user_skill.BSkill;
            this.icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/skill", bSkill.urlPic);
            this.txtInfo.text = user_skill.Info;
            this.txtInfo.text = this.txtInfo.text.Replace("\\n", "\n");
            this.txtName.text = LanguageKit.GetLabel(bSkill.name);
        }
        else
        {
            flag = false;
            skillHeightChange -= 200;
            this.skillObj.SetActive(false);
        }
        this.skillObj.SetActive(flag);
        VersionEnum.RoleFormulaType roleFormulaType = VersionInit.Instance.versionVo.roleFormulaType;
        if (roleFormulaType != VersionEnum.RoleFormulaType.New)
        {
        }
        else
        {
            // Resizing happens only under the New formula; otherwise the skill delta is computed
            // but never applied.
            int frameHeightChange = skillHeightChange;
            Base_grow base_grow = DataPort.pet.ListBaseGrow.Find((Base_grow d) => d.grow == this.data.grow);
            Base_grow base_grow2 = DataPort.pet.ListBaseGrow.Find((Base_grow d) => d.grow == this.data.grow - 1);
            // The special block appears only when advanceRate grew from the previous stage to this
            // one.
            if (base_grow.advanceRate - base_grow2.advanceRate > 0f)
            {
                this.obj_specialProperty.SetActive(true);
                Property property = new Property(this.data.BasePet, true, true);
                property._isUpRate = true;
                // Base rate stats with _isUpRate set are scaled by the new stage's advanceRate and
                // formatted as percentages with one decimal and no spaces, e.g. 0.025 shows as
                // 2.5%.
                property *= base_grow.advanceRate;
                this.txt_SpecialProperty[0].text = Property.GetFieldName(PropertyField.HitRate) + ": +" + property.hitRate.ToString("p1").Replace(" ", string.Empty);
                this.txt_SpecialProperty[1].text = Property.GetFieldName(PropertyField.MissRate) + ": +" + property.missRate.ToString("p1").Replace(" ", string.Empty);
                this.txt_SpecialProperty[2].text = Property.GetFieldName(PropertyField.CritRate) + ": +" + property.critRate.ToString("p1").Replace(" ", string.Empty);
                this.txt_SpecialProperty[3].text = Property.GetFieldName(PropertyField.CritDamageRate) + ": +" + property.critDamageRate.ToString("p1").Replace(" ", string.Empty);
                this.txt_SpecialProperty[4].text = Property.GetFieldName(PropertyField.CritReductionRate) + ": +" + property.critReductionRate.ToString("p1").Replace(" ", string.Empty);
            }
            else
            {
                frameHeightChange -= 168;
                this.obj_specialProperty.SetActive(false);
                contentHeightChange -= 168;
            }
            // Example: no skill and no rate gain shrink the frame by 368 and the content by 168; a
            // skill with no rate gain shrinks both by 168.
            this.baseTransform.AddHeight(frameHeightChange);
            this.rect_content.AddHeight(contentHeightChange);
        }
    }

    public void OnClickClose()
    {
        MainController.CloseUI("HeroUpFosterSucceed", false);
    }
}

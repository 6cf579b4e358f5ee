/*
 * Fills the grow-up success panel. It shows the skill unlocked at the new grow stage, if any, and
 * moves and resizes the frame to one of two reference rects. Three text columns compare base stats
 * scaled by the previous and the current grow multiplier, and list the total stat gain. The
 * previous stage is rebuilt by copying the pet, decrementing grow and taking property differences.
 */
using UnityEngine;
using UnityEngine.UI;
using M;

public class HeroUpFosterSucceed : HeroUpFosterSucceedBase
{
    [SerializeField]
    protected RectTransform initBaseTransform;

    [SerializeField]
    protected RectTransform skillBaseTransform;

    public override void UpdateUI()
    {
        base.UpdateUI();
        this.model.Data = this.data;
        // A type-1 skill-open row whose lv equals the new grow value marks an unlocked skill; sort
        // is 1-based, so sort 1 reads Skills[0]. Role characters skip this block.
        this.baseSkillOpen = DataPort.pet.ListBaseSkillOpen.Find((Base_skill_open d) => d.lv == this.data.grow && d.type == 1);
        if (this.baseSkillOpen != null && !this.data.IsRole())
        {
            this.baseTransform.SetSize(this.skillBaseTransform.rect.width, this.skillBaseTransform.rect.height);
            this.baseTransform.transform.position = this.skillBaseTransform.position;
            this.skillObj.SetActive(true);
            User_skill skill = this.data.Skills[this.baseSkillOpen.sort - 1];
            Base_skill bSkill = skill.BSkill;
            this.icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/skill", bSkill.urlPic);
            this.txtInfo.text = skill.Info;
            // Turns literal backslash-n sequences in the skill text into real line breaks.
            this.txtInfo.text = this.txtInfo.text.Replace("\\n", "\n");
            this.txtName.text = LanguageKit.GetLabel(bSkill.name);
        }
        else
        {
            this.baseTransform.SetSize(this.initBaseTransform.rect.width, this.initBaseTransform.rect.height);
            this.baseTransform.transform.position = this.initBaseTransform.position;
            this.skillObj.SetActive(false);
        }
        // The copy gives the previous stage's properties without altering the displayed pet.
        User_pet user_pet = this.data.Copy();
        user_pet.grow--;
        Property property = new Property(this.data.BasePet, true, false);
        // The full stat gain from this grow step, shown rounded to 0 decimals in the third column.
        Property property2 = this.data.Property - user_pet.Property;
        Property property3 = null;
        Property property4 = null;
        VersionEnum.RoleFormulaType roleFormulaType = VersionInit.Instance.versionVo.roleFormulaType;
        switch (roleFormulaType)
        {
            case VersionEnum.RoleFormulaType.Old:
                // Old multiplies base stats by phaseUp times growUp, while New uses growUp alone.
                // Example: base hp 1000, phaseUp 1.2 and growUp 1.5 give 1800 under Old and 1500
                // under New.
                property3 = property * (this.data.BGrow.phaseUp * this.data.BGrow.growUp);
                property4 = property * (user_pet.BGrow.phaseUp * user_pet.BGrow.growUp);
                break;
            case VersionEnum.RoleFormulaType.New:
                property3 = property * this.data.BGrow.growUp;
                property4 = property * user_pet.BGrow.growUp;
                break;
        }
        string @string = Language.Get(12048, null, '#');
        // Column one labels each stat with the localized suffix and shows the previous value.
        // Column two lists the new values in the same order, so the rows line up.
        this.txt_Property[0].text = Property.GetFieldName(PropertyField.Hp) + @string + ":" + Func.Obj2StringNumber(property4.hp, 1) + "\n" + Property.GetFieldName(PropertyField.Attack) + @string + ":" + Func.Obj2StringNumber(property4.attack, 1) + "\n" + Property.GetFieldName(PropertyField.PDef) + @string + ":" + Func.Obj2StringNumber(property4.pDef, 1) + "\n" + Property.GetFieldName(PropertyField.MDef) + @string + ":" + Func.Obj2StringNumber(property4.mDef, 1);
        this.txt_Property[1].text = Func.Obj2StringNumber(property3.hp, 1) + "\n" + Func.Obj2StringNumber(property3.attack, 1) + "\n" + Func.Obj2StringNumber(property3.pDef, 1) + "\n" + Func.Obj2StringNumber(property3.mDef, 1);
        this.txt_Property[2].text = Property.GetFieldName(PropertyField.Hp) + ": +" + Func.Obj2StringNumber(property2.hp, 0) + "\n" + Property.GetFieldName(PropertyField.Attack) + ": +" + Func.Obj2StringNumber(property2.attack, 0) + "\n" + Property.GetFieldName(PropertyField.PDef) + ": +" + Func.Obj2StringNumber(property2.pDef, 0) + "\n" + Property.GetFieldName(PropertyField.MDef) + ": +" + Func.Obj2StringNumber(property2.mDef, 0);
    }

    public void OnClickClose()
    {
        MainController.CloseUI("HeroUpFosterSucceed", false);
    }
}

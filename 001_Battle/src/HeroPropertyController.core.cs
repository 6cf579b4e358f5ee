/*
 * Builds a two-column text readout of a hero's full stats from the bound User_pet. The first text
 * holds combat values from its Property. The second holds the base pet's advance rates, followed
 * by the miss, crit-reduction, recovery and damage-reduction values. OnBeforeShow binds the pet
 * taken from the "HeroUpgrade" pipeline entry before the view shows, so UpdateUI reads that pet.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DB;


public class HeroPropertyDetail : UIViewController<User_pet>
{
    /// <summary>
    /// Needs at least two entries: UpdateUI writes index 0 and index 1.
    /// </summary>
    [SerializeField]
    private Text[] txtProperty;
    public override void UpdateUI()
    {
        Property po = data.Property;
        // "f0" rounds to a whole number, so 1234.6 shows as 1235. "p0" multiplies a fraction by
        // 100 and adds the culture's percent sign, so 0.25 shows as 25 percent.
        txtProperty[0].text = (Property.GetFieldName(PropertyField.Hp) + ": " + po.hp.ToString("f0")) + "\n" + Property.GetFieldName(PropertyField.Attack) + ": " + po.attack.ToString("f0")
            + "\n" + Property.GetFieldName(PropertyField.PDef) + ": " + po.pDef.ToString("f0") + "\n" + Property.GetFieldName(PropertyField.MDef) + ": " + po.mDef.ToString("f0")
            + "\n" + Property.GetFieldName(PropertyField.CritRate) + ": " + po.critRate.ToString("p0")
                + "\n" + Property.GetFieldName(PropertyField.HitRate) + ": " + po.hitRate.ToString("p0")
            + "\n" + Property.GetFieldName(PropertyField.CritDamageRate) + ": " + po.critDamageRate.ToString("p0")
                + "\n" + Property.GetFieldName(PropertyField.Physical) + ": " + po.physical.ToString("f0")
            + "\n" + Property.GetFieldName(PropertyField.AdditionalDamage) + ": " + po.additionalDamage.ToString("f0");
        Base_pet bpet = data.BasePet;
        // Advance rates are appended as stored with a literal "%", unlike the "p0" fractions
        // below. The "\n\n" leaves a blank line before crit reduction.
        txtProperty[1].text = (Property.GetFieldName(PropertyField.HpAdvanceRate) + ": " + bpet.hpAdvanceRate + "%") + "\n" +
            Property.GetFieldName(PropertyField.AttackAdvanceRate) + ": " + bpet.attackAdvanceRate + "%"
            + "\n" + Property.GetFieldName(PropertyField.PDefAdvanceRate) + ": " + bpet.pDefAdvanceRate + "%" +
            "\n" + Property.GetFieldName(PropertyField.MDefAdvanceRate) + ": " + bpet.mDefAdvanceRate + "%" +
            "\n" + Property.GetFieldName(PropertyField.MissRate) + ": " + po.missRate.ToString("p0")
            + "\n\n" + Property.GetFieldName(PropertyField.CritReductionRate) + ": " + po.critReductionRate.ToString("p0")
            + "\n" + Property.GetFieldName(PropertyField.HitRecover) + ": " + po.hitRecover.ToString("f0")
            + "\n" + Property.GetFieldName(PropertyField.DamageReduction) + ": " + po.damageReduction.ToString("f0")
        ;
    }

    protected override void OnBeforeShow()
    {
        // The cast assumes the "HeroUpgrade" entry holds a User_pet.
        Data = (User_pet)UIViewPipeline.Get("HeroUpgrade", false);
    }
}

/*
 * Shows four stats (hp, attack, physical and magic defence) as numbers, with row labels that
 * depend on the career. One overload shows only the values. The other shows the values from po
 * and, for each stat where pa is positive, adds a green plus-sign gain. Both overloads call the
 * base implementation first and then set the labels through SetCurrProp.
 */
using TMPro;
using UnityEngine;

public class HeroPetPropertyImg : HeroPropertyInfoBase
{
    [SerializeField]
    private TextMeshProUGUI[] txts_prop;
    private string addColor = "#00FB01";

    public override void UpdateUI(Property p, int career)
    {
        base.UpdateUI(p, career);
        SetCurrProp(career);
        languageLabel[0].text = Func.Obj2StringNumber(p.hp);
        languageLabel[1].text = Func.Obj2StringNumber(p.attack);
        languageLabel[2].text = Func.Obj2StringNumber(p.pDef);
        languageLabel[3].text = Func.Obj2StringNumber(p.mDef);
    }

    public override void UpdateUI(Property po, Property pa, int career)
    {
        base.UpdateUI(po, pa, career);
        SetCurrProp(career);
        // For example, a po.hp of 1000 with a pa.hp of 50 shows 1000 followed by a green +50. A
        // gain of zero or less adds nothing.
        languageLabel[0].text = Func.Obj2StringNumber(po.hp) + (pa.hp > 0 ? "<color=" + addColor + ">+" + Func.Obj2StringNumber(pa.hp, -1) + "</color>" : string.Empty);
        languageLabel[1].text = Func.Obj2StringNumber(po.attack) + (pa.attack > 0 ? "<color=" + addColor + ">+" + Func.Obj2StringNumber(pa.attack, -1) + "</color>" : string.Empty);
        languageLabel[2].text = Func.Obj2StringNumber(po.pDef) + (pa.pDef > 0 ? "<color=" + addColor + ">+" + Func.Obj2StringNumber(pa.pDef, -1) + "</color>" : string.Empty);
        languageLabel[3].text = Func.Obj2StringNumber(po.mDef) + (pa.mDef > 0 ? "<color=" + addColor + ">+" + Func.Obj2StringNumber(pa.mDef, -1) + "</color>" : string.Empty);
    }

    /// <summary>
    /// Label rows 0 to 3 line up with the value rows in languageLabel: hp, attack, physical
    /// defence, magic defence.
    /// </summary>
    private void SetCurrProp(int career)
    {
        txts_prop[0].text = hpc(career);
        txts_prop[1].text = attackc(career);
        txts_prop[2].text = pdefc(career);
        txts_prop[3].text = mdefc(career);
    }

    /// <summary>
    /// Careers 0 to 3 each have their own localized text id. Any other career gets an empty label,
    /// and so do the three helpers below.
    /// </summary>
    private string hpc(int career)
    {
        switch (career)
        {
            case 0:
                return Language.Get(10078);
            case 1:
                return Language.Get(10082);
            case 2:
                return Language.Get(10086);
            case 3:
                return Language.Get(10090);
            default:
                return string.Empty;
        }
    }

    private string attackc(int career)
    {
        switch (career)
        {
            case 0:
                return Language.Get(10077);
            case 1:
                return Language.Get(10081);
            case 2:
                return Language.Get(10085);
            case 3:
                return Language.Get(10089);
            default:
                return string.Empty;
        }
    }

    private string pdefc(int career)
    {
        switch (career)
        {
            case 0:
                return Language.Get(10080);
            case 1:
                return Language.Get(10084);
            case 2:
                return Language.Get(10088);
            case 3:
                return Language.Get(10092);
            default:
                return string.Empty;
        }
    }

    private string mdefc(int career)
    {
        switch (career)
        {
            case 0:
                return Language.Get(10079);
            case 1:
                return Language.Get(10083);
            case 2:
                return Language.Get(10087);
            case 3:
                return Language.Get(10091);
            default:
                return string.Empty;
        }
    }
}

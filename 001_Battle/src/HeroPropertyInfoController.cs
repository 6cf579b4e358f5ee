/*
 * Fills the text labels of a hero stats panel from Property values in several layouts, and
 * switches among the panel's pages. Labels 0 to 3 hold hp, attack, physical and magical defense;
 * labels 4 to 7 hold a second set of those four; optional labels 8 to 12 hold rates. The career
 * overloads write only labels 0 to 3 and hide every label from 4 upward. The other overloads and
 * UpdateUIBy2Prop end by showing only the page at curPage, and OnClickPage cycles curPage through
 * obj_page.
 */
using System;
using UnityEngine;
using TMPro;

public class HeroPropertyInfoController : HeroPropertyInfoBase
{
    [SerializeField]
    protected GameObject[] obj_page;
    /// <summary>
    /// Index into obj_page of the visible page; being public, it can be set before a redraw.
    /// </summary>
    public int curPage = 0;
    /// <summary>
    /// Base values are written as whole numbers. Each increment gets one decimal only when its
    /// tenths digit is non-zero, and rate labels are filled only when the array is long enough.
    /// </summary>
    public override void UpdateUI(Property property, Property propertyUp)
    {
        languageLabel[0].text = Func.Obj2StringNumber(property.hp, 0);
        languageLabel[1].text = Func.Obj2StringNumber(property.attack, 0);
        languageLabel[2].text = Func.Obj2StringNumber(property.pDef, 0);
        languageLabel[3].text = Func.Obj2StringNumber(property.mDef, 0);
        // Casting truncates: hp 12.5 gives 125, so the label shows "12.5"; hp 12.0 or 12.04 gives
        // 120, so it shows "12".
        int value = (int)(propertyUp.hp * 10);
        languageLabel[4].text = value % 10 == 0 ? Func.Obj2StringNumber(propertyUp.hp, 0) : Func.Obj2StringNumber(propertyUp.hp, 1);
        value = (int)(propertyUp.attack * 10);
        languageLabel[5].text = value % 10 == 0 ? Func.Obj2StringNumber(propertyUp.attack, 0) : Func.Obj2StringNumber(propertyUp.attack, 1);
        value = (int)(propertyUp.pDef * 10);
        languageLabel[6].text = value % 10 == 0 ? Func.Obj2StringNumber(propertyUp.pDef, 0) : Func.Obj2StringNumber(propertyUp.pDef, 1);
        value = (int)(propertyUp.mDef * 10);
        languageLabel[7].text = value % 10 == 0 ? Func.Obj2StringNumber(propertyUp.mDef, 0) : Func.Obj2StringNumber(propertyUp.mDef, 1);
        if (languageLabel.Length > 8)
        {
            // "p1" formats a fraction as a percent with one decimal, so 0.125 becomes "12.5%"; any
            // space the culture inserts before the sign is removed.
            languageLabel[8].text = property.hitRate.ToString("p1").Replace(" ", string.Empty);
        }
        if (languageLabel.Length > 9)
        {
            languageLabel[9].text = property.missRate.ToString("p1").Replace(" ", string.Empty);
        }
        if (languageLabel.Length > 10)
        {
            languageLabel[10].text = property.critRate.ToString("p1").Replace(" ", string.Empty);
        }
        if (languageLabel.Length > 11)
        {
            languageLabel[11].text = property.critDamageRate.ToString("p1").Replace(" ", string.Empty);
        }
        if (languageLabel.Length > 12)
        {
            languageLabel[12].text = property.critReductionRate.ToString("p1").Replace(" ", string.Empty);
        }
        UpdatePage();
    }

    /// <summary>
    /// Writes the same string into all eight value labels and leaves the rate labels as they were.
    /// </summary>
    public override void UpdateUI(string pro)
    {
        languageLabel[0].text = pro;
        languageLabel[1].text = pro;
        languageLabel[2].text = pro;
        languageLabel[3].text = pro;
        languageLabel[4].text = pro;
        languageLabel[5].text = pro;
        languageLabel[6].text = pro;
        languageLabel[7].text = pro;
        UpdatePage();
    }

    /// <summary>
    /// rep1 is a template for the first four labels and rep2 for the next four; the defaults are
    /// bare placeholders, so plain numbers show. For example, rep2 "+{p2}" with p2.hp 40 gives
    /// "+40".
    /// </summary>
    public void UpdateUIBy2Prop(Property p1, Property p2, string rep1 = "{p1}", string rep2 = "{p2}")
    {
        languageLabel[0].text = rep1.Replace("{p1}", Func.Obj2StringNumber(p1.hp, 0));
        languageLabel[1].text = rep1.Replace("{p1}", Func.Obj2StringNumber(p1.attack, 0));
        languageLabel[2].text = rep1.Replace("{p1}", Func.Obj2StringNumber(p1.pDef, 0));
        languageLabel[3].text = rep1.Replace("{p1}", Func.Obj2StringNumber(p1.mDef, 0));
        languageLabel[4].text = rep2.Replace("{p2}", Func.Obj2StringNumber(p2.hp, 0));
        languageLabel[5].text = rep2.Replace("{p2}", Func.Obj2StringNumber(p2.attack, 0));
        languageLabel[6].text = rep2.Replace("{p2}", Func.Obj2StringNumber(p2.pDef, 0));
        languageLabel[7].text = rep2.Replace("{p2}", Func.Obj2StringNumber(p2.mDef, 0));
        UpdatePage();
    }

    /// <summary>
    /// Career 0 uses text 250 with the field name and value; any other career uses text 251 with
    /// the career name first. This overload does not call UpdatePage.
    /// </summary>
    public override void UpdateUI(Property p, int career)
    {
        if (career == 0)
        {
            languageLabel[0].text = Language.Get(250, new string[] { Property.GetFieldName(PropertyField.Hp), Func.Obj2StringNumber(p.hp, 0) });
            languageLabel[1].text = Language.Get(250, new string[] { Property.GetFieldName(PropertyField.Attack), Func.Obj2StringNumber(p.attack, 0) });
            languageLabel[2].text = Language.Get(250, new string[] { Property.GetFieldName(PropertyField.PDef), Func.Obj2StringNumber(p.pDef, 0) });
            languageLabel[3].text = Language.Get(250, new string[] { Property.GetFieldName(PropertyField.MDef), Func.Obj2StringNumber(p.mDef, 0) });
        }
        else
        {
            string str = DataPort.num2str.GetData(ENumber2String.CAREER, career);
            languageLabel[0].text = Language.Get(251, new string[] { str, Property.GetFieldName(PropertyField.Hp), Func.Obj2StringNumber(p.hp, 0) });
            languageLabel[1].text = Language.Get(251, new string[] { str, Property.GetFieldName(PropertyField.Attack), Func.Obj2StringNumber(p.attack, 0) });
            languageLabel[2].text = Language.Get(251, new string[] { str, Property.GetFieldName(PropertyField.PDef), Func.Obj2StringNumber(p.pDef, 0) });
            languageLabel[3].text = Language.Get(251, new string[] { str, Property.GetFieldName(PropertyField.MDef), Func.Obj2StringNumber(p.mDef, 0) });
        }
        // Only active labels are switched off. Nothing in this class turns them back on, so later
        // overloads leave them hidden.
        for (int i = 4; i < languageLabel.Length; i++)
        {
            if (languageLabel[i] != null && languageLabel[i].gameObject.activeSelf)
            {
                languageLabel[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same layout as the career overload above, but texts 252 and 253 take a third argument, the
    /// green increase from pa.
    /// </summary>
    public override void UpdateUI(Property po, Property pa, int career)
    {
        if (career == 0)
        {
            languageLabel[0].text = Language.Get(252, new string[] { Property.GetFieldName(PropertyField.Hp), Func.Obj2StringNumber(po.hp, 0), GetPropertyCurrentAddProp(pa, PropertyField.Hp) });
            languageLabel[1].text = Language.Get(252, new string[] { Property.GetFieldName(PropertyField.Attack), Func.Obj2StringNumber(po.attack, 0), GetPropertyCurrentAddProp(pa, PropertyField.Attack) });
            languageLabel[2].text = Language.Get(252, new string[] { Property.GetFieldName(PropertyField.PDef), Func.Obj2StringNumber(po.pDef, 0), GetPropertyCurrentAddProp(pa, PropertyField.PDef) });
            languageLabel[3].text = Language.Get(252, new string[] { Property.GetFieldName(PropertyField.MDef), Func.Obj2StringNumber(po.mDef, 0), GetPropertyCurrentAddProp(pa, PropertyField.MDef) });
        }
        else
        {
            string str = DataPort.num2str.GetData(ENumber2String.CAREER, career);
            languageLabel[0].text = Language.Get(253, new string[] { str, Property.GetFieldName(PropertyField.Hp), Func.Obj2StringNumber(po.hp, 0), GetPropertyCurrentAddProp(pa, PropertyField.Hp) });
            languageLabel[1].text = Language.Get(253, new string[] { str, Property.GetFieldName(PropertyField.Attack), Func.Obj2StringNumber(po.attack, 0), GetPropertyCurrentAddProp(pa, PropertyField.Attack) });
            languageLabel[2].text = Language.Get(253, new string[] { str, Property.GetFieldName(PropertyField.PDef), Func.Obj2StringNumber(po.pDef, 0), GetPropertyCurrentAddProp(pa, PropertyField.PDef) });
            languageLabel[3].text = Language.Get(253, new string[] { str, Property.GetFieldName(PropertyField.MDef), Func.Obj2StringNumber(po.mDef, 0), GetPropertyCurrentAddProp(pa, PropertyField.MDef) });
        }
        for (int i = 4; i < languageLabel.Length; i++)
        {
            if (languageLabel[i] != null && languageLabel[i].gameObject.activeSelf)
            {
                languageLabel[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns green "+value" markup for the requested field only when that field is positive. A
    /// null p, or a zero or negative value, gives an empty string; pa.attack 30 with Attack gives
    /// "&lt;color=green&gt;+30&lt;/color&gt;".
    /// </summary>
    private string GetPropertyCurrentAddProp(Property p, PropertyField pf)
    {
        string str = string.Empty;
        if (p != null)
        {
            if (p.hp > 0 && pf == PropertyField.Hp)
            {
                str = "<color=green>+" + Func.Obj2StringNumber(p.hp, 0) + "</color>";
            }
            if (p.attack > 0 && pf == PropertyField.Attack)
            {
                str = "<color=green>+" + Func.Obj2StringNumber(p.attack, 0) + "</color>";
            }
            if (p.pDef > 0 && pf == PropertyField.PDef)
            {
                str = "<color=green>+" + Func.Obj2StringNumber(p.pDef, 0) + "</color>";
            }
            if (p.mDef > 0 && pf == PropertyField.MDef)
            {
                str = "<color=green>+" + Func.Obj2StringNumber(p.mDef, 0) + "</color>";
            }
        }
        return str;
    }

    /// <summary>
    /// The index wraps around: with three pages it goes 0, 1, 2, 0. With no pages it stays at 0.
    /// </summary>
    public void OnClickPage()
    {
        if (curPage + 1 < obj_page.Length)
        {
            curPage++;
        }
        else
        {
            curPage = 0;
        }
        UpdatePage();
    }

    /// <summary>
    /// Null entries are skipped. If curPage is out of range, every page is hidden.
    /// </summary>
    private void UpdatePage()
    {
        if (obj_page.Length > 0)
        {
            for (int i = 0; i < obj_page.Length; i++)
            {
                if (i == curPage)
                {
                    if (obj_page[i] != null)
                    {
                        obj_page[i].SetActive(true);
                    }
                }
                else if (obj_page[i] != null)
                {
                    obj_page[i].SetActive(false);
                }
            }
        }
    }
}

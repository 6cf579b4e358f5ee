/*
 * Lists refined equipment properties as before/after rows and sizes the background to fit.
 * UpdateUI picks the property source by the version's equip type (Property for JinYu1,
 * RefineProperty for XLLD) and hides every row. It then shows one row per new property through
 * SetPropertyVisible, using 0 as the old value when the previous equipment lacks that property.
 * Finally it calls SetBgHeight with the number of new properties.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EquipUpRefineSucceedController : UIViewController<Dictionary<string, object>>
{
    [SerializeField]
    RectTransform bgTransform;
    [SerializeField]
    GameObject[] propGameObject;
    [SerializeField]
    Text[] txtProperty;

    public override void UpdateUI()
	{
		base.UpdateUI ();
		User_equip user_equip = (Data ["user_equip_pre"] as User_equip);
	    // This writes into the previous equipment object held in Data, before its properties are
	    // converted below.
	    user_equip.energy = 0;
	    User_equip new_user_equip = (Data ["user_equip"] as User_equip);

	    Dictionary<PropertyField, string> pre_propertys = null;
	    Dictionary<PropertyField, string> new_propertys = null;
        // Any other equip type leaves both dictionaries null; the Count access inside the try then
        // throws, and the catch only logs, leaving all rows hidden.
        switch (VersionInit.Instance.versionVo.equipType)
        {
            case VersionEnum.EquipType.JinYu1:
                pre_propertys = user_equip.Property.ToFieldDictionary(PropertyFormat.Num, PropertyFormat.Exp);
                new_propertys = new_user_equip.Property.ToFieldDictionary(PropertyFormat.Num, PropertyFormat.Exp);
                break;
            case VersionEnum.EquipType.XLLD:
                pre_propertys = user_equip.RefineProperty.ToFieldDictionary(PropertyFormat.Num, PropertyFormat.Exp);
                new_propertys = new_user_equip.RefineProperty.ToFieldDictionary(PropertyFormat.Num, PropertyFormat.Exp);
                break;
        }
		// Every row starts hidden, so rows from an earlier refresh do not linger; only properties
		// in new_propertys are turned back on.
		foreach (var item in propGameObject)
			item.SetActive (false);
		try {
            //居然会有上一次没有精炼属性，这次有精炼属性，真醉了
		    
            if (pre_propertys.Count == 0)
            {
                // With no previous properties, each new property shows "<name>:0" on the left and
                // its new value on the right.
                foreach (var prop_field in new_propertys.Keys)
                {
                    SetPropertyVisible(prop_field, true, Property.GetFieldName(prop_field) + ":0", new_propertys[prop_field]);
                }
                this.SetBgHeight(new_propertys.Count);
            }
            else
            {
                foreach (var prop_field in new_propertys.Keys)
                {
                    // Properties that exist only in the previous set get no row; new ones missing
                    // from it fall back to ":0".
                    if (pre_propertys.ContainsKey(prop_field))
                        SetPropertyVisible(
                            prop_field,
                            true, Property.GetFieldName(prop_field) + ":" + pre_propertys[prop_field],
                            new_propertys[prop_field]);
                    else
                    {
                        SetPropertyVisible(
                            prop_field,
                            true, Property.GetFieldName(prop_field) + ":0",
                            new_propertys[prop_field]);
                    }
                }
                this.SetBgHeight(new_propertys.Count);
            }
           
		} catch { 
			// Any exception while building rows is logged and swallowed, so the popup stays up
			// with whatever rows were already set.
			Debug.LogError("Erroroeroeor");
        }
		
	}

	/// <summary>
	/// Maps a field to a fixed row slot 0 to 10; each row owns two texts at index*2 (old) and
	/// index*2+1 (new). For example, CritRate maps to row 8 and texts 16 and 17. Fields not in the
	/// switch keep index 0 and overwrite the Hp row.
	/// </summary>
	void SetPropertyVisible(PropertyField propf,bool visible,string leftText = "",string rightText = "")
	{

		GameObject go;
		int index = 0;
        switch (propf)
        {
            case PropertyField.Hp:
                index = 0;
                break;
            case PropertyField.Attack:
                index = 1;
                break;
            case PropertyField.PDef:
                index = 2;
                break;
            case PropertyField.MDef:
                index = 3;
                break;
            case PropertyField.AdditionalDamage:
                index = 4;
                break;
            case PropertyField.DamageReduction:
                index = 5;
                break;
            case PropertyField.HitRate:
                index = 6;
                break;
            case PropertyField.MissRate:
                index = 7;
                break;
            case PropertyField.CritRate:
                index = 8;
                break;
            case PropertyField.CritDamageRate:
                index = 9;
                break;
            case PropertyField.CritReductionRate:
                index = 10;
                break;

        }
        go = propGameObject[index];
        Text leftT = txtProperty[index * 2];
        Text rightT = txtProperty[index * 2 + 1];
		go.SetActive (visible);
		leftT.text = leftText;
		rightT.text = rightText;
	}
	void SetBgHeight(int count)
	{
		Vector2 p = bgTransform.sizeDelta;
		float height = 50;
	    switch (VersionInit.Instance.versionVo.equipType)
	    {
	            case VersionEnum.EquipType.XLLD:
	            height = 80;
	            break;
	    }
		// The height is rows times 50 (80 for XLLD) plus 200, so 4 rows on XLLD give 4*80+200 =
		// 520; the width is kept.
		p.y = count * height + 200;
		bgTransform.sizeDelta = p;
	}
}

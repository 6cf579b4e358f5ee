/*
 * Shows the result of an equipment master level-up, either strengthen or refine. UpdateUI reads
 * the master type and the old and new levels from the data dictionary. It computes the bonus
 * properties for both levels and fills one row per property with the old value on the left and the
 * new value on the right. The background is then resized to the number of rows. Rows are fixed UI
 * objects chosen per PropertyField by SetPropertyVisible.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipMasterSucceedController : UIViewController<Dictionary<string, object>>
{

    [SerializeField]
    TextMeshProUGUI txtStrengthenLv;
    [SerializeField]
    RectTransform bgTransform;

    [SerializeField]
    GameObject[] propGameObject;
    [SerializeField]
    Text[] txtProperty;

    /// <summary>
    /// 更新view
    /// </summary>
    public override void UpdateUI()
    {
        //基类
        base.UpdateUI();

        // The dictionary must hold these four keys as boxed ints; a missing key or another boxed
        // type throws here.
        int type = (int)data["master_type"];
        int career = (int)data["career"];
        int oldLv = (int)data["equipMaster_oldLv"];
        int newLv = (int)data["equipMaster_newLv"];
        string masterName = type == (int)EquipMasterType.strenge ? Language.Get(Language.LanKeys.Equipment4) : Language.Get(Language.LanKeys.Equipment9);
        string equipLv = masterName + newLv;
        txtStrengthenLv.text = Language.Get(Language.LanKeys.Equip_MasterLv, equipLv);
        // The formula is given the master level times the configured range for the chosen type.
        // For example, level 2 with a range of 10 passes 20.
        Property oldStrengeProp = type == (int)EquipMasterType.strenge ? Formula.Formula_equipMasterStrengthenProperty(oldLv * DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.strengthenRange)) :
            Formula.Formula_equipMasterRefineProperty(oldLv * DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.refineRange));
        Property newStrengeProp = type == (int)EquipMasterType.strenge ? Formula.Formula_equipMasterStrengthenProperty(newLv * DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.strengthenRange)) :
            Formula.Formula_equipMasterRefineProperty(newLv * DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.refineRange));
        Dictionary<string, string> oldNormalProp = oldStrengeProp.ToDictionary();
        Dictionary<string, string> newNoramlProp = newStrengeProp.ToDictionary();
        Dictionary<PropertyField, string> oldProps = oldStrengeProp.ToFieldDictionary(0);
        Dictionary<PropertyField, string> newProps = newStrengeProp.ToFieldDictionary(0);
        // Every row is hidden first; only fields in the new property set are shown again.
        foreach (GameObject go in propGameObject)
        {
            go.SetActive(false);//全关
        }
        // With no old bonus at all, every shown row reads 0 on the left.
        if (oldNormalProp.Count == 0)
        {
            foreach (PropertyField item in newProps.Keys)
            {
                SetPropertyVisible(item, true, $"{Property.GetFieldName(item)}:0", newProps[item]);
            }
            SetBgHeight(newProps.Count);
        }
        else
        {
            // Rows are driven by the new properties only: a field present only in the old set gets
            // no row, and a new field without an old value shows 0.
            foreach (PropertyField item in newProps.Keys)
            {
                if (oldProps.ContainsKey(item))
                {
                    SetPropertyVisible(item, true, $"{Property.GetFieldName(item)}:{oldProps[item]}", newProps[item]);
                }
                else
                {
                    SetPropertyVisible(item, true, $"{Property.GetFieldName(item)}:0", newProps[item]);
                }
            }
            SetBgHeight(newProps.Count);
        }
    }

    private void SetPropertyVisible(PropertyField propf, bool visible, string leftText = "", string rightText = "")
    {
        GameObject propertyObj;//属性
        Text left;//左属性文本
        Text right;//右
        int type = 0;
        // Maps the eight supported fields to rows 0 to 7. Any other field keeps type 0 and would
        // overwrite the Hp row.
        switch (propf)
        {
            case PropertyField.Hp:
                type = 0;
                break;
            case PropertyField.Attack:
                type = 1;
                break;
            case PropertyField.PDef:
                type = 2;
                break;
            case PropertyField.MDef:
                type = 3;
                break;
            case PropertyField.AdditionalDamage:
                type = 4;
                break;
            case PropertyField.DamageReduction:
                type = 5;
                break;
            case PropertyField.CritDamageRate:
                type = 6;
                break;
            case PropertyField.CritReductionRate:
                type = 7;
                break;
        }
        propertyObj = propGameObject[type];
        // Each row owns two texts: row r uses txtProperty[2r] for the left value and [2r+1] for
        // the right. Attack, row 1, uses entries 2 and 3.
        left = txtProperty[2 * type];
        right = txtProperty[2 * type + 1];
        propertyObj.SetActive(visible);
        left.text = leftText;
        right.text = rightText;

    }
    private void SetBgHeight(int count)
    {
        Vector2 vec = bgTransform.sizeDelta;
        // 200 plus 50 per visible row; three rows give a height of 350.
        vec.y = (count * 50) + 200;
        bgTransform.sizeDelta = vec;
    }
}

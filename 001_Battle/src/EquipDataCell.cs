/*
 * Shows one piece of equipment as an icon, a name and a property list, and accepts either an owned
 * equip (User_equip) or an equip template (Base_equip). UpdateUI builds or reuses one CommonCell
 * under transformCell and fills both texts. UpdateUINull hides all three parts but keeps the icon
 * cell for later reuse. For owned gear, each property line also carries the strengthen bonus in
 * green when the rank coefficient is positive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EquipDataCellVo
{
    /// <summary>
    /// Held as object; UpdateUI compares its exact runtime type, so an object of any other type,
    /// subclasses included, gets the icon and makes both texts visible, but neither text is
    /// changed.
    /// </summary>
    public object equipData;
    public EquipDataCellVo()
    {
    }

    public EquipDataCellVo(object data)
    {
        equipData = data;
    }
}

public class EquipDataCell : UIViewController<EquipDataCellVo>
{
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtProperty;
    [SerializeField]
    private Transform transformCell;

    private CommonCell cell;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        txtName.gameObject.SetActive(true);
        txtProperty.gameObject.SetActive(true);
        // The icon cell is created only once and is rebound on later updates, so repeated updates
        // never stack icons.
        if (cell == null)
        {
            cell = CommonCell.Create(transformCell, new CommonCellData(Data.equipData));
        }
        else
        {
            cell.Data = new CommonCellData(Data.equipData);
        }
        cell.gameObject.SetActive(true);
        if (data.equipData.GetType() == typeof(User_equip))
        {
            User_equip ue = Data.equipData as User_equip;
            Base_equip be = ue.BaseEquip;
            txtName.text = LanguageKit.GetLabel(be.name);

            Dictionary<string, string> keyValue = ue.BaseProperty.ToDictionary(false);
            // 强化属性值
            Dictionary<string,string> strengthenKeyValue = (ue.Property - ue.BaseProperty).ToDictionary(false); 
            float coefficient = ue.RankCoefficient;
			
            string[] strs = new string[keyValue.Keys.Count];
            int ind = 0;
            foreach (var key in keyValue.Keys)
            {
                // Example: key "atk" with base "100", bonus "20" and coefficient 0.5 gives
                // "atk:100 <color=green>+20</color>"; with a coefficient of 0 or below it gives
                // only "atk:100".
                strs[ind] = key + ":" + keyValue[key] + (coefficient > 0 ? " <color=green>+" + (strengthenKeyValue.ContainsKey(key) ? strengthenKeyValue[key] : "0") + "</color>" : string.Empty);
                ind++;
            }
            txtProperty.text = strs.ToString("\n");
        }
        else if (data.equipData.GetType() == typeof(Base_equip))
        {
            Base_equip be = Data.equipData as Base_equip;
            txtName.text = LanguageKit.GetLabel(be.name);
            // A template has no strengthen part, so only the values of a Property built from the
            // template are listed, with no green bonus.
            Dictionary<string, string> keyValue = new Property(be).ToDictionary(false);

            string[] strs = new string[keyValue.Keys.Count];
            int ind = 0;
            foreach (var key in keyValue.Keys)
            {
                strs[ind] = key + ":" + keyValue[key];
                ind++;
            }
            txtProperty.text = strs.ToString("\n");
        }
    }

    public override void UpdateUINull()
    {
        base.UpdateUINull();
        // Hidden rather than destroyed, so the next UpdateUI can reuse the same objects.
        txtName.gameObject.SetActive(false);
        txtProperty.gameObject.SetActive(false);
        if (cell != null)
        {
            cell.gameObject.SetActive(false);
        }
    }

}

/*
 * Shows one row of the equip picker, bound either to an owned User_equip or to a recommended
 * Base_equip. It sets the public type field for the list controller to read: 0 for owned, 1 for
 * recommended, and 2 for a recommended equip composed from another equip. The three buttons in
 * btns switch between the equip, worn and obtain states, and OnEquipClick hands the cell back
 * through onEquip.
 */
using System;
using DB;
using UnityEngine;
using UnityEngine.UI;

public class EquipListCell : UIDataController<System.Object>
{
	public Action<EquipListCell> onEquip;
	[SerializeField] Button[] btns;
	[SerializeField] Text txtName, txtProperty,txtEquipHero;
	[SerializeField] RectTransform cCellCon;
	[SerializeField] GameObject imgRecommoned;
	[SerializeField] Image background;
	[SerializeField] GameObject red;
	[SerializeField] Text txtGet;
	[SerializeField] private Sprite[] backgroundImage;
	CommonCell cCell;
	public int type;
	public override void UpdateUI()
	{
		base.UpdateUI();
		if (cCell == null)
		{
			cCell = CommonCell.Create(cCellCon, data);
		}
		else
		{
		    cCell.Data = new CommonCellData(data);
		}
		
		if (red != null)
		{
			red.SetActive(false);
		}
		// The type comparisons are exact, so a subclass of User_equip or Base_equip matches
		// neither branch and leaves the row as it was last set.
		if (Data.GetType() == typeof(User_equip))
		{
			if (imgRecommoned != null)
			{
				imgRecommoned.SetActive(false);
			}
			User_equip equip = Data as User_equip;
			Base_equip baseEquip = equip.BaseEquip;

			txtName.text = LanguageKit.GetLabel(baseEquip.name);
			
			var equipBaseProperty = equip.BaseProperty.ToDictionary(false);
			var equipAddProperty = (equip.Property - equip.BaseProperty).ToDictionary(false);
			float rankCoefficient = equip.RankCoefficient;
			string[] txtEquipPropertyString = new string[equipBaseProperty.Keys.Count];
			int count = 0;
			foreach (string key in equipBaseProperty.Keys)
			{
				txtEquipPropertyString[count] = key + ":" + equipBaseProperty[key] + (rankCoefficient > 0 ? " <color=green>+" + (equipAddProperty.ContainsKey(key) ? equipAddProperty[key] : "0") + "</color>" : string.Empty);
				count++;
			}

			txtProperty.text = StringExtensions.ToString(txtEquipPropertyString, "\n");
			if (txtEquipHero != null)
			{
				// A positive position means the item is worn, so the row shows the current role's
				// name and the second button instead of the first.
				if (equip.position > 0)
				{
					txtEquipHero.gameObject.SetActive(true);
					User_pet pet = DataPort.user.Role;
					if (pet != null)
					{
						txtEquipHero.text = LanguageKit.GetLabel(pet.BasePet.name);
					}
					btns[0].gameObject.SetActive(false);
					btns[1].gameObject.SetActive(true);
				}
				else
				{
					txtEquipHero.gameObject.SetActive(false);
					btns[0].gameObject.SetActive(true);
					btns[1].gameObject.SetActive(false);
				}
			}

	        if (btns.Length > 0)
	        {
		        btns[2].gameObject.SetActive(false);
	        }

	        if (background != null && backgroundImage.Length > 0)
	        {
		        background.sprite = backgroundImage[0];
	        }
	        type = 0;
		}
		else if (Data.GetType() == typeof(Base_equip))
		{
			type = 1;
			imgRecommoned.SetActive(true);
			Base_equip baseEquip = Data as Base_equip;
			txtName.text = LanguageKit.GetLabel(baseEquip.name);
			//装备需要的物品
			string[] compose = StringExtensions.ToArray(baseEquip.compose, ':');
			string goID = compose[0];
			int iid = Convert.ToInt32(compose[0].Substring(2));
			int goNum = Convert.ToInt32(compose[1]);

			if (goID.IndexOf("i_") != -1)//道具
			{
				User_item currUserItem =
					DataPort.item.GetAllUserBag().Find(d => d.iid == iid);
				if (currUserItem != null)
				{
					LitJson.JsonData itemProperty = currUserItem.BaseItem.propertyData;
					int num = int.Parse(itemProperty["num"].ToString());
					txtEquipHero.gameObject.SetActive(true);
					// Quality 1 hides the counter; any other quality shows held/required, where
					// required comes from the item's num property.
					txtEquipHero.text = baseEquip.quality != 1
						? Language.Get(12001)+"：" + currUserItem.num + "/" + num
						: string.Empty;
					if(txtGet != null)
					{
						// txtGet gets the obtain label for quality 1 or when the bag holds fewer
						// than required; otherwise it keeps its previous text.
						if (baseEquip.quality == 1)
						{
							txtGet.text = Language.Get(12002);
						}
						else
						{
							if(currUserItem.num < num)
							{
								txtGet.text = Language.Get(12002);
							}
						}
					}
					
				}
				else
				{
					// None of that item is in the bag, so the counter shows 0 against the base
					// item's required num.
					txtEquipHero.gameObject.SetActive(true);
					Base_item itemBase = DataPort.item.ListBaseItem.Find(d => d.id == int.Parse(compose[0].Substring(2)));
					txtEquipHero.text = baseEquip.quality != 1 ? Language.Get(12001) + "：" + 0 + "/" + itemBase.propertyData["num"]:string.Empty;
				}
			}
			else if (goID.IndexOf("e_") != -1)//装备
			{
				type = 2;
				txtEquipHero.text = string.Empty;
			}
			
			// The recommended row has no owned instance, so its properties come from the base
			// definition run through Formula_equipProperty at level 1, with no bonus column.
			Property equipProperty = new Property(baseEquip);
            equipProperty = Formula.Formula_equipProperty(equipProperty, 1);
			var equipPropertys = equipProperty.ToDictionary(false);
			string[] txtEquipPropertyString = new string[equipPropertys.Keys.Count];
			int count = 0;
			foreach (string key in equipPropertys.Keys)
			{
				txtEquipPropertyString[count] = key + ":" + equipPropertys[key];
				count++;
			}
			txtProperty.text = StringExtensions.ToString(txtEquipPropertyString, "\n");
			btns[0].gameObject.SetActive(false);
			btns[1].gameObject.SetActive(false);
			btns[2].gameObject.SetActive(true);
			
			if (background != null && backgroundImage.Length > 0)
			{
			   background.sprite = backgroundImage[1];
			}
		}
	}

	/// <summary>
	/// Drops the callback and clears the icon cell so that neither outlives this row.
	/// </summary>
	void OnDestroy()
	{
		onEquip = null;
		if (cCell != null)
		{
			cCell.Clear();
		}
	}

	public void OnEquipClick()
	{
		if (onEquip != null)
		{
			onEquip(this);
		}
	}

	public RectTransform GetComCellContainer()
	{
		return cCellCon;
	}

}

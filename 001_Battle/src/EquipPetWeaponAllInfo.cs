/*
 * Lists every upgrade row of the pet's base equipment in level order. Rows without a skill fill
 * txt_property slots with their reroll values, and rows with a skill fill roll_text slots. Any
 * slots left over are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class EquipPetWeaponAllInfo : UIDataController<EquipPetWeaponAllInfoVo>
{
	[SerializeField]
	private Text[] txt_property;
	[SerializeField]
	private RollText[] roll_text;


	public override void UpdateUI ()
	{
		base.UpdateUI ();
		List<Base_equippet_upgrade> listBase = DataPort.equippet.ListBaseEquipPetUpgrade.FindAll (d => d.eid == Data.uep.BaseEquipPet.id);

		listBase.Sort ((x, y) => x.lv.CompareTo (y.lv));
		int pos = 0;
		int skillPos = 0;
		for (int i = 0; i < listBase.Count; i++)
		{
			// A null or empty skill, or the no-skill marker "-1", makes this true exactly for rows
			// without a skill.
			if (string.IsNullOrEmpty (listBase [i].skill) || listBase [i].skill == "-1")
			{
				// After sorting, the lowest-level row is skipped when it has no skill, so property
				// numbering starts at the next row.
				if (i == 0)
				{
					continue;
				}
				if (Data.uep.DicWashProperty.ContainsKey (listBase [i].lv))
				{
					txt_property [pos].text = Language.Get (53023, new string[] { (pos + 1).ToString (), Data.uep.DicWashProperty [listBase [i].lv].ToStringArray ("+", false).ToString (" ") });
				} else
				{
					txt_property [pos].text = Language.Get (53024, new string[] { (pos + 1).ToString () });
				}
				txt_property [pos].gameObject.SetActive (true);
				pos++;
			}

			else
			{
				RollTextVo vo = new RollTextVo ();
				Base_equippet_upgrade upgrade = DataPort.equippet.ListBaseEquipPetUpgrade.Find (d => d.lv == listBase [i].lv && d.eid == Data.uep.eid);
				if (!string.IsNullOrEmpty (upgrade.skill))
				{
					int epsid = int.Parse (upgrade.skill);
					Base_equippet_skill skill = DataPort.equippet.ListBaseEquipPetSkill.Find (d => d.id == epsid);
					if (skill != null)
					{
						string str = string.Empty;
						// A skill above the pet's level also shows the level that unlocks it.
						if (Data.uep.lv >= upgrade.lv)
						{
							str = Language.Get (53025, new string[] { (skillPos + 1).ToString (), skill.Info });
						} else
						{
							str = Language.Get (53051, new string[] { upgrade.lv.ToString (), (skillPos + 1).ToString (), skill.Info });
						}
						vo.rollText = str;
						roll_text [skillPos].gameObject.SetActive (true);
						roll_text [skillPos].SetData (vo);
					} else
					{
						roll_text [skillPos].gameObject.SetActive (false);
					}
					// skillPos advances even when the skill id has no match. That slot stays
					// hidden, and later skills keep their numbers.
					skillPos++;
				}
			}
		}
		for (; pos < txt_property.Length; pos++)
		{
			txt_property [pos].gameObject.SetActive (false);
		}
		for (; skillPos < roll_text.Length; skillPos++)
		{
			roll_text [skillPos].gameObject.SetActive (false);
		}
	}
}

public class EquipPetWeaponAllInfoVo
{
	public User_equippet uep;
}

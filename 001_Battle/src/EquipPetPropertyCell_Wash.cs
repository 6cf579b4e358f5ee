/*
 * Fills one row of the reroll table for an equipped pet. The upgrade row for the cell's level
 * selects one of three layouts, and then the star count is set from the pet's star data.
 */
using UnityEngine;

public class EquipPetPropertyCell_Wash : EquipPetPropertyCell
{
	public override void UpdateUI ()
	{
		base.UpdateUI ();
		Base_equippet_upgrade upgrade = Data.BaseEquipPetUpgrade ();
		int status = Data.curstatus (upgrade);
		// curstatus picks the layout. With -1 only the level is shown. With 0 a property slot is
		// shown. With 1 a skill slot is shown through the roll text.
		switch (status)
		{
		case -1:
			{
				txt_info.text = Language.Get (53036, new string[] { Data.lv.ToString () });
				txt_property.text = string.Empty;
				SetRollText (false, string.Empty);
			}
			break;
		case 0:
			{
				if (Data.ue.DicWashProperty.ContainsKey (Data.lv))
				{
					// Wash values for this level are joined as name:+value pairs separated by
					// spaces. The slot number shown is position + 1, so position 0 reads as 1.
					txt_info.text = Language.Get (53037, new string[] { (Data.position + 1).ToString (), Data.ue.DicWashProperty [Data.lv].ToStringArray (":+", false).ToString (" ") });
					txt_property.text = string.Empty;
				} else
				{
					txt_info.text = Language.Get (53038, new string[] { (Data.position + 1).ToString () });
					txt_property.text = Language.Get (53049);
				}
				SetRollText (false, string.Empty);
			}
			break;
		case 1:
			{
				txt_property.text = string.Empty;
				int epsid = int.Parse (upgrade.skill);
				Base_equippet_skill skill = DataPort.equippet.ListBaseEquipPetSkill.Find (d => d.id == epsid);
				if (skill != null)
				{
					txt_info.text = Language.Get (53039, new string[] { (Data.position + 1).ToString () });
					SetRollText (true, skill.Info);
				}
			}
			break;
		}
		// When the star set is full, 6 replaces the cell's own star count.
		bool isStarFull = DataPort.equippet.IsStarFull (Data.ue, Data.lv);
		int star = 0;
		if (isStarFull)
		{
			star = 6;
		} else
		{
			star = Data.GetCurStar ();
		}
		SetCurStar (star);
	}
}

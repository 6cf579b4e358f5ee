/*
 * Works out a pet's battle skills and attacks after the open skills of its equipped pet are
 * applied. The constructor parses those skills once into listProperty. A skill with an fsid drops
 * the earlier skill it names. GetSkills, GetListAtk and GetEquipPetSkill then read listProperty
 * for slot replacements, levels, cooldown changes, attack lists and added skills. Roles, and pets
 * with no equipped pet, get their own data or an empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class EquipPetReplaceManage
{
	private User_pet up;

	/// <summary>
	/// Keyed by each open skill's position, from 0 to Count - 1. The keys are not affected by fsid
	/// removals.
	/// </summary>
	public Dictionary<int, Base_equippet_skill> dicBaseskill = new Dictionary<int, Base_equippet_skill> ();

	public List<Base_equippet_skill> listBaseSkill = new List<Base_equippet_skill> ();

	private List<EquipPetSkillProperty> listProperty = new List<EquipPetSkillProperty> ();

	public EquipPetReplaceManage (User_pet up)
	{
		this.up = up;
		Init ();
	}

	private List<Base_equippet_skill> GetOpenEquipPetSkill (User_pet up)
	{
		if (!up.IsRole () && up.UserEquipPet != null)
		{
			return up.UserEquipPet.ListOpenBaseEquipPetSkill;
		} else
		{
			return new List<Base_equippet_skill> ();
		}
	}

	/// <summary>
	/// Runs once, from the constructor. A second run would add duplicate keys to dicBaseskill and
	/// throw. Example: open skills 5 (fsid -1) and then 9 (fsid 5) leave only skill 9 in
	/// listProperty.
	/// </summary>
	private void Init ()
	{
		listBaseSkill = GetOpenEquipPetSkill (up);
		for (int i = 0; i < listBaseSkill.Count; i++)
		{
			dicBaseskill.Add (i, listBaseSkill [i]);
			EquipPetSkillProperty epsp = new EquipPetSkillProperty (listBaseSkill [i]);
			if (epsp.fsid != -1)
			{
				int index = listProperty.FindIndex (d => d.BaseEquipPetSkill.id == epsp.fsid);
				if (index != -1)
				{
					listProperty.RemoveAt (index);
				}
			}
			listProperty.Add (epsp);
		}
	}

	public List<User_skill> GetSkills ()
	{
		if (up.IsRole ())
		{
			return up.Skills;
		}
		if (up.UserEquipPet == null)
		{
			return up.Skills;
		}
		List<User_skill> listSkill = new List<User_skill> ();
		string[] petSkill = up.skill.ToArray ();
		List <Base_skill> listBaseSkill = up.BasePet.skills;

		for (int i = 0; i < petSkill.Length; i++)
		{
			if (i >= listBaseSkill.Count)
			{
				break;
			}
			int bsid = listBaseSkill [i].id;
			int lv = int.Parse (petSkill [i]);
			int[] skillData = GetLastSkillData (bsid, lv);
			// The array holds the replaced id, the level and the cooldown change, in that order.
			// The constructor takes the level first and the id third.
			User_skill us = new User_skill (skillData [1], up.BasePet.id, skillData [0], i + 1);
			int preCD = us.CD;
			// The change is added to the cooldown and the total is clamped at 0. CD 3 with -1
			// gives 2; CD 3 with -5 gives 0.
			if (preCD + skillData [2] >= 0)
				preCD += skillData [2];
			else
				preCD = 0;
			
			us.CD = preCD;
			listSkill.Add (us);
		}
		listSkill.Sort ((x, y) => x.BSkill.sort.CompareTo (y.BSkill.sort));
		return listSkill;
	}

	/// <summary>
	/// Every entry of every property is scanned in order, so a later match overwrites an earlier
	/// one and nothing is summed. An entry lv of -1 keeps the original level, and an entry with no
	/// lv key sets the level to 0.
	/// </summary>
	private int[] GetLastSkillData (int orgsid,int orglv)
	{
		int repsid = orgsid;
		int lv = orglv;
		int cdreduce = 0;
		for (int i = 0; i < listProperty.Count; i++)
		{
			EquipPetSkillProperty epsp = listProperty [i];
			List<EquipPetSkillPropertyData> listEpspd = epsp.listEquipPetSkillProperty;
			for (int j = 0; j < listEpspd.Count; j++)
			{
				if (listEpspd [j].orgsid == orgsid)
				{
					repsid = listEpspd [j].repsid;
					if (listEpspd [j].lv == -1) {
						lv = orglv;
					} else {
						lv = listEpspd [j].lv;	
					}
				}

				// The target is compared with the id as replaced so far. A replacement therefore
				// counts only if its entry came earlier or is this same entry.
				if (listEpspd [j].cdtarget != -1 && repsid == listEpspd [j].cdtarget) {
					cdreduce = listEpspd [j].cdReduce;
				}
			}
		}

		return new int [] { repsid, lv, cdreduce };
	}

	public List<Base_skill> GetListAtk ()
	{
		List<Base_skill> listbase = null;
		if (up.IsRole ())
		{
			return up.BasePet.listAtks;
		}
		listbase = up.BasePet.listAtks;
		if (up.UserEquipPet != null)
		{
			for (int i = 0; i < listProperty.Count; i++)
			{
				EquipPetSkillProperty epsp = listProperty [i];
				List<EquipPetSkillPropertyData> listEpspd = epsp.listEquipPetSkillProperty;
				for (int j = 0; j < listEpspd.Count; j++)
				{
					// The last non-empty listAtk decides the whole attack list. If there is none,
					// the base pet's list is kept.
					if (!string.IsNullOrEmpty (listEpspd [j].listAtk))
					{
						listbase = DataPort.pet.GetListAtk (listEpspd [j].listAtk);
					}
				}
			}
		}
		return listbase;
	}

	public List<User_skill> GetEquipPetSkill ()
	{
		List<User_skill> listSkill = new List<User_skill> ();
		if (up.IsRole ())
		{
			return listSkill;
		}
		if (up.UserEquipPet != null)
		{
			for (int i = 0; i < listProperty.Count; i++)
			{
				EquipPetSkillProperty epsp = listProperty [i];
				List<EquipPetSkillPropertyData> listEpspd = epsp.listEquipPetSkillProperty;
				for (int j = 0; j < listEpspd.Count; j++)
				{
					if (listEpspd [j].asid != -1)
					{
						// Each asid adds one skill, built with 1 and 0 in the places where
						// GetSkills passes the level and slot i + 1.
						User_skill us = new User_skill (1, up.BasePet.id, listEpspd [j].asid, 0);
						listSkill.Add (us);
					}
				}
			}
		}
		return listSkill;
	}

	public bool IsOpenEquiPetSkill (int index)
	{
		// True only for indexes from 0 to the open-skill count minus one.
		return dicBaseskill.ContainsKey (index);
	}
}

public class EquipPetSkillProperty
{
	public int pid;
	public int stype;
	public int fsid;
	public JsonData data;
	public List<EquipPetSkillPropertyData> listEquipPetSkillProperty = new List<EquipPetSkillPropertyData> ();
	private Base_equippet_skill bes;

	public EquipPetSkillProperty (Base_equippet_skill bes)
	{
		listEquipPetSkillProperty.Clear();
		this.bes = bes;
		this.pid = (int)bes.JsonProperty ["pid"];
		this.stype = (int)bes.JsonProperty ["stype"];
		this.fsid = (int)bes.JsonProperty ["fsid"];
		this.data = bes.JsonProperty ["data"];
		// An array gives one entry per element, a single object gives one entry, and a null value
		// gives none.
		if (this.data != null)
		{
			if (this.data.IsArray)
			{
				for (int i = 0; i < this.data.Count; i++)
				{
					listEquipPetSkillProperty.Add (new EquipPetSkillPropertyData (this.data [i]));
				}
			} else
			{
				listEquipPetSkillProperty.Add (new EquipPetSkillPropertyData (this.data));
			}
		}
	}

	public Base_equippet_skill BaseEquipPetSkill {
		get{ return bes; }
	}
}

public class EquipPetSkillPropertyData
{
	/// <summary>
	/// Absent keys keep these defaults: -1 for utype, orgsid, repsid and asid; 0 for lv, cdReduce
	/// and cdtarget; null for listAtk.
	/// </summary>
	public int utype = -1;
	public int orgsid = -1;
	public int repsid = -1;
	public int lv;
	public int asid = -1;
	public string listAtk;
	public int cdReduce;
	public int cdtarget;

	public EquipPetSkillPropertyData (JsonData jd)
	{
		if (jd.Keys.Contains ("utype"))
		{
			utype = (int)jd ["utype"];
		}
		if (jd.Keys.Contains ("orgsid"))
		{
			orgsid = (int)jd ["orgsid"];
		}
		if (jd.Keys.Contains ("repsid"))
		{
			repsid = (int)jd ["repsid"];
		}
		if (jd.Keys.Contains ("lv"))
		{
			lv = (int)jd ["lv"];
		}
		if (jd.Keys.Contains ("asid"))
		{
			asid = (int)jd ["asid"];
		}
		if (jd.Keys.Contains ("listAtk"))
		{
			listAtk = jd ["listAtk"].ToString ();
		}
		if (jd.Keys.Contains ("cdreduce"))
		{
			cdReduce = (int)jd ["cdreduce"];
		}
		if (jd.Keys.Contains ("cdtarget"))
		{
			cdtarget = (int)jd ["cdtarget"];
		}
	}
}

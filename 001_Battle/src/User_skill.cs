using System.Collections.Generic;
using DB;
using LitJson;
using M;

/// <summary>
/// A learned skill of the role or of a hero: the reply gives skillid, lv and the equip slot; the
/// skill itself is read from base_skill. Derived values are cached and SetData clears them.
/// </summary>
public class User_skill
{
	public User_skill (){}

	public User_skill (JsonData data){
		SetData (data);
	}

	/// <summary>
	/// A skill built on the client (hero skills, mount skills, enemy skills); lv -1 marks a skill
	/// that is not scaled by level.
	/// </summary>
	public User_skill (int lv, int pid, int skillid, int equip){
		this.lv = lv;
		this.pid = pid;
		this.skillid = skillid;
		this.equip = equip;
	}

	public int id{ get; set; }
	public int uid{ get; set; }
	public int pid{ get; set; }
	public int skillid{ get; set; }
	public int lv{ get; set; }
	/// <summary>
	/// 0 not equipped, 1..4 the skill bar slots, 5 the mount skill.
	/// </summary>
	public int equip{ get; set; }

	private Base_skill bSkill;
	public Base_skill BSkill{
		get {
			if (bSkill == null) {
				bSkill = BaseISingleton<DBManager>.I.DBH.GetBaseData<Base_skill> (skillid);
			}
			return bSkill;
		}
	}

	/// <summary>
	/// Level used by the formulas; a skill built with lv -1 counts as level 1.
	/// </summary>
	private int FormulaLv{
		get { return lv < 1 ? 1 : lv; }
	}

	private int cd = -1;
	public int CD{
		get {
			if (cd == -1) {
				cd = lv < 0 ? BSkill.cd : Formula.Formula_CD (BSkill.cd, FormulaLv);
			}
			return cd;
		}
		set { cd = value; }
	}

	public float Atk{
		get { return Formula.Formula_ATK (BSkill.atk, BSkill.atkUp, FormulaLv); }
	}

	public float Atk2{
		get {
			if (lv < 0) {
				return BSkill.atk2;
			}
			return Formula.Formula_ATK2 (BSkill.atk2, FormulaLv, BSkill.roleType);
		}
	}

	public string Info{
		get { return BSkill.info; }
	}

	private Property percentProperty;
	/// <summary>
	/// The "%" keys of the skill's property, scaled by level.
	/// </summary>
	public Property PercentProperty{
		get {
			if (percentProperty == null) {
				Property p = new Property (BSkill, true);
				p._isUpRate = true;
				percentProperty = lv < 0 ? p : Formula.Formula_PRO (p, FormulaLv, BSkill.roleType);
			}
			return percentProperty;
		}
	}

	private Property skillUpgradeProperty;
	/// <summary>
	/// The stat bonus a learned skill gives its owner: the plain keys of the skill's property,
	/// scaled by level; nothing while the skill is not learned.
	/// </summary>
	public Property SkillUpgradeProperty{
		get {
			if (skillUpgradeProperty == null) {
				skillUpgradeProperty = new Property ();
				if (lv > 0 && !string.IsNullOrEmpty (BSkill.property)) {
					skillUpgradeProperty = Formula.Formula_PRO (new Property (BSkill, false), lv, BSkill.roleType);
				}
			}
			return skillUpgradeProperty;
		}
	}

	private List<User_skill_buff> userSkillBuffs;
	public List<User_skill_buff> UserSkillBuffs{
		get {
			if (userSkillBuffs == null) {
				userSkillBuffs = new List<User_skill_buff> ();
				if (!string.IsNullOrEmpty (BSkill.buffIds)) {
					int[] buffs = BSkill.listBuffs;
					for (int i = 0; i < buffs.Length; i++) {
						User_skill_buff usb = new User_skill_buff (FormulaLv, buffs [i]);
						usb.bs = BSkill;
						userSkillBuffs.Add (usb);
					}
				}
			}
			return userSkillBuffs;
		}
	}

	private User_skill_special uss;
	/// <summary>
	/// The special passive data of the skill (base_skill.sproperty), or null when it has none.
	/// </summary>
	public User_skill_special Uss{
		get {
			if (uss == null && !string.IsNullOrEmpty (BSkill.sproperty)) {
				uss = new User_skill_special (JsonMapper.ToObject (BSkill.sproperty), BSkill, FormulaLv);
			}
			return uss;
		}
	}

	/// <summary>
	/// Copies the raw fields; derived values are rebuilt on the copy.
	/// </summary>
	public User_skill Copy (){
		User_skill us = (User_skill)MemberwiseClone ();
		us.ClearCache ();
		return us;
	}

	private void ClearCache (){
		bSkill = null;
		cd = -1;
		percentProperty = null;
		skillUpgradeProperty = null;
		userSkillBuffs = null;
		uss = null;
	}

	public void SetData (JsonData data){
		if (data.Keys.Contains ("id")) {
			id = (int)data ["id"];
		}
		if (data.Keys.Contains ("uid")) {
			uid = (int)data ["uid"];
		}
		if (data.Keys.Contains ("pid")) {
			pid = (int)data ["pid"];
		}
		skillid = (int)data ["skillid"];
		lv = (int)data ["lv"];
		equip = (int)data ["equip"];
		ClearCache ();
	}
}

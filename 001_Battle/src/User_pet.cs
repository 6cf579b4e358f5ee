using System.Collections.Generic;
using LitJson;

/// <summary>
/// A hero of the player, or the main role (a pid listed in BaseIDSet.MAIN_ROLE). The reply gives
/// the raw fields; the base row, skills and stats are derived and cached, and SetData/UpdateData
/// clear the caches. The part properties (equips, dresses, ride, title, …) are handed in by
/// PetPort.GetUserPetsFromJson for other players' pets; for the player's own pets the role's
/// equips, dresses and ride and a hero's worn card are read from their ports.
/// </summary>
public class User_pet
{
	private static int userFightPower = -1;
	private static int userLadderPower = -1;

	public User_pet (){}

	public User_pet (JsonData data){
		SetData (data);
	}

	public int id{ get; set; }
	public int uid{ get; set; }
	public int pid{ get; set; }
	public int lv{ get; set; }
	public int exp{ get; set; }
	public int grow{ get; set; }
	/// <summary>
	/// Skill levels by position in base_pet.skill, comma separated.
	/// </summary>
	public string skill{ get; set; }
	public int position{ get; set; }
	public int positionPig{ get; set; }
	public int positionMaid{ get; set; }
	public int positionLadder{ get; set; }
	public int positionTower{ get; set; }
	public int positiondesp{ get; set; }
	public int card{ get; set; }
	public int upgrade{ get; set; }
	/// <summary>
	/// God levels, one per god slot.
	/// </summary>
	public string[] god{ get; set; }
	/// <summary>
	/// Per god slot a comma list of gem ids ("-1" locked, "0" empty).
	/// </summary>
	public string[] godGem{ get; set; }
	public string[] godRate{ get; set; }
	/// <summary>
	/// Rune ids per slot, "0" for an empty slot.
	/// </summary>
	public string[] rune{ get; set; }
	public bool ismerc{ get; set; }
	public bool iserode{ get; set; }
	public int purifynum{ get; set; }
	public int blood{ get; set; }
	public int revival{ get; set; }
	public int addBloodNum{ get; set; }

	// Fight-only values set on the client.
	public float hpPStart = 1f;
	public bool islead;
	public bool forceFirstControlRole;
	public float coe = 1f;
	public Property FightProperty{ get; set; }

	// Parts handed in with another player's pets.
	public List<User_equip> Equips{ get { return equips ?? (IsMine ? DataPort.equip.GetAllUserEquip ().FindAll (e => e.position > 0) : new List<User_equip> ()); } set { equips = value; property = null; } }
	public List<User_dress> UserDresses{ get { return userDresses ?? (IsMine && IsRole () ? DataPort.dress.GetEquipedUserDresses () : null); } set { userDresses = value; property = null; } }
	public User_ride UserRide{ get { return userRide ?? (IsMine && IsRole () ? DataPort.ride.GetEquipedUserRide () : null); } set { userRide = value; property = null; } }
	public Property DressProperty{ get; set; }
	public Property EquipMasterProperty{ get; set; }
	public Property FightLvProperty{ get; set; }
	public List<User_artifact> Artifacts{ get; set; }
	public Property ArtifactDiskProperty{ get; set; }
	public Property ArtifactUpgradeProperty{ get; set; }
	public User_fetters UserFetters{ get; set; }
	public Property MosterProperty{ get; set; }
	public List<User_maid> ListMaid{ get; set; }
	public Property RideProperty{ get; set; }
	public Property TitleProperty{ get; set; }
	public Property SciencePersonProperty{ get; set; }
	public Property SciencePersonPropertyMul{ get; set; }
	public User_equippet UserEquipPet{ get { return userEquipPet ?? (IsMine ? DataPort.equippet.GetListUserEquipPet ().Find (e => e.position == pid) : null); } set { userEquipPet = value; property = null; } }

	private List<User_equip> equips;
	private List<User_dress> userDresses;
	private User_ride userRide;
	private User_equippet userEquipPet;

	/// <summary>
	/// True for the player's own stored pet (not a copy, not another player's).
	/// </summary>
	private bool IsMine{
		get { return DataPort.pet.GetUserPetPID (pid) == this; }
	}

	public bool IsRole (){
		return System.Array.IndexOf (BaseIDSet.MAIN_ROLE, pid) >= 0;
	}

	public bool IsFormation (){
		return position > 0;
	}

	public bool IsEquipedEquipPet (){
		return UserEquipPet != null;
	}

	private Base_pet basePet;
	public Base_pet BasePet{
		get {
			if (basePet == null || basePet.id != pid) {
				basePet = DataPort.pet.SelectFirstBase (pid);
			}
			return basePet;
		}
	}

	private Base_grow bGrow;
	public Base_grow BGrow{
		get {
			if (bGrow == null || bGrow.grow != grow) {
				bGrow = DataPort.pet.ListBaseGrow.Find (d => d.grow == grow);
			}
			return bGrow;
		}
	}

	public int LvExp{
		get { return DataPort.pet.GetFormatPetExp (this) [0]; }
	}

	public int LvExpMax{
		get { return DataPort.pet.GetFormatPetExp (this) [1]; }
	}

	private List<User_skill> skills;
	/// <summary>
	/// One skill per entry of the skill levels, in the slot of its position, ordered by sort.
	/// </summary>
	public List<User_skill> Skills{
		get {
			if (skills == null) {
				skills = new List<User_skill> ();
				List<Base_skill> listBaseSkill = BasePet.skills;
				string[] lvs = string.IsNullOrEmpty (skill) ? new string[0] : skill.Split (',');
				for (int i = 0; i < lvs.Length && i < listBaseSkill.Count; i++) {
					skills.Add (new User_skill (int.Parse (lvs [i]), BasePet.id, listBaseSkill [i].id, i + 1));
				}
				skills.Sort ((x, y) => x.BSkill.sort.CompareTo (y.BSkill.sort));
			}
			return skills;
		}
	}

	/// <summary>
	/// Learned active skills (type 5 is passive).
	/// </summary>
	public List<User_skill> EquipedSkills{
		get { return Skills.FindAll (s => s.lv > 0 && s.BSkill.type != (int)SkillType.Passive); }
	}

	public List<User_skill> PassiveSkills{
		get { return Skills.FindAll (s => s.lv > 0 && s.BSkill.type == (int)SkillType.Passive); }
	}

	/// <summary>
	/// What a fight takes from the pet: base attacks, learned skills and the passives of its
	/// equipped card.
	/// </summary>
	public class PetFightInfo
	{
		public List<Base_skill> ListAtk;
		public List<User_skill> EquipedSkills;
		public List<User_skill> ListEquipPetPassiveSkill;
	}

	/// <summary>
	/// The skills the card (UserEquipPet) has opened change a hero's attacks and skills and add
	/// their own (EquipPetReplaceManage); the role and a hero without a card keep their own.
	/// </summary>
	public PetFightInfo FightInfo{
		get {
			EquipPetReplaceManage replace = new EquipPetReplaceManage (this);
			PetFightInfo fi = new PetFightInfo ();
			fi.ListAtk = replace.GetListAtk () ?? new List<Base_skill> ();
			fi.EquipedSkills = replace.GetSkills ().FindAll (s => s.lv > 0 && s.BSkill.type != (int)SkillType.Passive);
			fi.ListEquipPetPassiveSkill = replace.GetEquipPetSkill ();
			return fi;
		}
	}

	public List<HeroPetFetterData> FetterData{
		get {
			List<HeroPetFetterData> list = new List<HeroPetFetterData> ();
			if (string.IsNullOrEmpty (BasePet.fettersid)) {
				return list;
			}
			foreach (string fid in BasePet.fettersid.Split (',')) {
				Base_fetters bf = DataPort.fetter.ListFetters.Find (d => d.id.ToString () == fid);
				if (bf == null) {
					continue;
				}
				HeroPetFetterData hd = new HeroPetFetterData ();
				hd.baseFetters = bf;
				hd.fetterId = bf.id;
				hd.name = bf.name;
				hd.heros = bf.hero;
				hd.lvup = bf.lvup;
				hd.lv = DataPort.fetter.GetUserFetterLv (bf.id);
				// The bond at level lv gives prop + prop_up × (lv - 1), as Port_Fetter.GetFetterProperty adds it.
				Property pro = new Property ();
				pro.InitValueFromJson (bf.prop, "%", true);
				Property proUp = new Property ();
				proUp.InitValueFromJson (bf.prop_up, "%");
				hd.property = hd.lv > 0 ? pro + proUp * (hd.lv - 1) : new Property ();
				string[] lvup = bf.lvup.ToArray (',', true, true);
				hd.propertyNext = hd.lv < lvup.Length ? pro + proUp * hd.lv : null;
				// lvup[lv] is the star (grow) every hero of the bond needs for the next level: 1 in
				// effect, 2 can be activated, 3 not activated.
				if (hd.lv > 0) {
					hd.status = 1;
				} else {
					hd.status = lvup.Length > 0 && System.Array.TrueForAll (bf.hero.ToArray (',', true, true), pid => {
						User_pet up = DataPort.pet.GetUserPetPID (int.Parse (pid));
						return up != null && up.lv > 0 && up.grow >= int.Parse (lvup [0]);
					}) ? 2 : 3;
				}
				hd.sortId = hd.status;
				list.Add (hd);
			}
			return list;
		}
	}

	public HeroPetFetterData FetterRestraintData{
		get {
			if (string.IsNullOrEmpty (BasePet.restraintid)) {
				return null;
			}
			Base_fetters_restraint bfr = DataPort.fetter.ListFettersRestraint.Find (d => d.id.ToString () == BasePet.restraintid);
			if (bfr == null) {
				return null;
			}
			HeroPetFetterData hd = new HeroPetFetterData ();
			hd.type = bfr.type;
			hd.heros = bfr.pid;
			hd.name = bfr.name;
			hd.info = bfr.info;
			hd.status = 1;
			return hd;
		}
	}

	/// <summary>
	/// Base stats grown by level and star: base + advance rate × (lv - 1) × (1 + growUp).
	/// </summary>
	public Property BaseProperty{
		get {
			Property p = new Property (BasePet, false);
			float up = (lv > 0 ? lv - 1 : 0) * (1f + (BGrow != null ? BGrow.growUp : 0f));
			p += new Property (BasePet, true) * up;
			return p;
		}
	}

	public Property EquipProperty{
		get {
			Property p = new Property ();
			if (IsRole ()) {
				foreach (User_equip ue in Equips) {
					p += ue.Property;
				}
			}
			return p;
		}
	}

	public Property GodProperty{
		get {
			Property p = new Property ();
			if (godGem == null) {
				return p;
			}
			foreach (string slot in godGem) {
				foreach (string g in slot.Split (',')) {
					int gid;
					if (int.TryParse (g, out gid) && gid > 0) {
						User_gem ug = DataPort.gem.GetNewUserGem (gid, 1, uid);
						if (ug.BaseGem != null && !string.IsNullOrEmpty (ug.BaseGem.property)) {
							Property gp = new Property ();
							gp.InitValueFromJson (ug.BaseGem.property);
							p += gp;
						}
					}
				}
			}
			return p;
		}
	}

	public Property RuneProperty{
		get {
			Property p = new Property ();
			if (rune == null) {
				return p;
			}
			foreach (string r in rune) {
				int rid;
				if (int.TryParse (r, out rid) && rid > 0) {
					Base_rune br = DataPort.rune.SelectFirstBase (rid);
					if (br != null && !string.IsNullOrEmpty (br.property)) {
						Property rp = new Property ();
						rp.InitValueFromJson (br.property);
						p += rp;
					}
				}
			}
			return p;
		}
	}

	private Property property;
	/// <summary>
	/// All stats of the pet: its own grown base stats, gods and runes, plus every part property
	/// that is set, times coe.
	/// </summary>
	public Property Property{
		get {
			if (property == null) {
				Property p = BaseProperty + GodProperty + RuneProperty;
				if (IsRole ()) {
					p += EquipProperty;
					if (UserDresses != null) {
						foreach (User_dress ud in UserDresses) {
							p += ud.Property;
						}
					}
				}
				Property[] parts = { DressProperty, EquipMasterProperty, FightLvProperty, ArtifactDiskProperty,
					ArtifactUpgradeProperty, MosterProperty, RideProperty, TitleProperty, SciencePersonProperty };
				foreach (Property part in parts) {
					if (part != null) {
						p += part;
					}
				}
				if (UserEquipPet != null) {
					p += UserEquipPet.TotalProperty;
				}
				if (SciencePersonPropertyMul != null) {
					p *= SciencePersonPropertyMul;
				}
				property = coe != 1f ? p * coe : p;
			}
			return property;
		}
	}

	public int FightPower{
		get { return (int)Property.FightPower; }
	}

	/// <summary>
	/// Fight power with the fight-level bonus, which heroes get and the role does not. Another
	/// player's hero has it handed in (FightLvProperty, part of Property); for the player's own
	/// heroes it is the base_power_award of the player's fight level.
	/// </summary>
	public int FightPowerAtFightLv{
		get {
			if (IsRole () || FightLvProperty != null || !IsMine) {
				return FightPower;
			}
			Base_power_award bpa = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_power_award> ("base_power_award", "lv = " + DataPort.user.data.fightlv);
			if (bpa == null) {
				return FightPower;
			}
			Property award = new Property ();
			award.InitValueFromJson (bpa.award, string.Empty, false, false);
			return (int)(Property + award).FightPower;
		}
	}

	/// <summary>
	/// Drops the derived caches; updateType names the parts that changed (equip, ride, …). All
	/// of them feed Property, so any change rebuilds it.
	/// </summary>
	public void UpdateData (Dictionary<string, int> updateType = null){
		property = null;
		skills = null;
	}

	public void SetData (JsonData data){
		id = Int (data, "id");
		uid = Int (data, "uid");
		pid = (int)data ["pid"];
		lv = (int)data ["lv"];
		exp = Int (data, "exp");
		grow = Int (data, "grow");
		skill = Str (data, "skill");
		position = Int (data, "position");
		positionPig = Int (data, "positionPig");
		positionMaid = Int (data, "positionMaid");
		positionLadder = Int (data, "positionLadder");
		positionTower = Int (data, "positionTower");
		positiondesp = Int (data, "positiondesp");
		card = Int (data, "card");
		upgrade = Int (data, "upgrade");
		god = Split (Str (data, "god"), ',');
		godGem = Split (Str (data, "godGem"), '|');
		godRate = Split (Str (data, "godRate"), ',');
		rune = Split (Str (data, "rune"), ',');
		ismerc = Int (data, "ismerc") > 0;
		iserode = Int (data, "iserode") > 0;
		purifynum = Int (data, "purifynum");
		blood = Int (data, "blood");
		revival = Int (data, "revival");
		addBloodNum = Int (data, "addBloodNum");
		basePet = null;
		bGrow = null;
		UpdateData ();
	}

	private static string[] Split (string s, char c){
		return string.IsNullOrEmpty (s) ? new string[0] : s.Split (c);
	}

	private static string Str (JsonData data, string key){
		if (!data.Keys.Contains (key) || data [key] == null) {
			return string.Empty;
		}
		return data [key].ToString ();
	}

	/// <summary>
	/// Keys a reply leaves out read as 0; booleans come as 0/1 or true/false.
	/// </summary>
	public static int Int (JsonData data, string key){
		if (!data.Keys.Contains (key) || data [key] == null) {
			return 0;
		}
		JsonData v = data [key];
		if (v.IsBoolean) {
			return (bool)v ? 1 : 0;
		}
		if (v.IsInt) {
			return (int)v;
		}
		if (v.IsLong) {
			return (int)(long)v;
		}
		return int.Parse (v.ToString ());
	}

	/// <summary>
	/// Copies the raw fields and the handed-in parts; caches are rebuilt on the copy.
	/// </summary>
	public User_pet Copy (){
		User_pet up = (User_pet)MemberwiseClone ();
		up.property = null;
		up.skills = null;
		return up;
	}

	/// <summary>
	/// Fight power of the normal formation, cached until UpdateUserFightPower.
	/// </summary>
	public static int UserFightPower{
		get {
			if (userFightPower == -1) {
				userFightPower = SumFightPower (FormationType.NORMAL);
			}
			return userFightPower;
		}
	}

	public static int UserLadderPower{
		get {
			if (userLadderPower == -1) {
				userLadderPower = SumFightPower (FormationType.LADDER);
			}
			return userLadderPower;
		}
	}

	private static int SumFightPower (FormationType type){
		int power = 0;
		foreach (User_pet up in DataPort.pet.GetUserPetsInPosition (type)) {
			power += up.FightPower;
		}
		return power;
	}

	public static void UpdateUserFightPower (){
		userFightPower = SumFightPower (FormationType.NORMAL);
	}

	public static void UpdateLadderFightPower (){
		userLadderPower = SumFightPower (FormationType.LADDER);
	}
}

/*
 * Represents an owned equipment item and derives its stats from base tables in DataPort.equip.
 * Each lookup and derived value is cached in a field, and SetData clears them all. The final
 * Property depends on the equip type in VersionInit: Normal scales BaseProperty by 1 plus
 * RankCoefficient and adds gem stats, while EquipWing adds base, refine and gem stats. The members
 * at the end expose the item through IEquipStrengthenable.
 */
using System.Collections.Generic;
using LitJson;

public class User_equip : IEquipStrengthenable
{
	public User_equip (){}

	public User_equip (JsonData data){
		SetData (data);
	}

	public int id{ get; set; }
	public int uid{ get; set; }
	public int eid{ get; set; }
	public int lv{ get; set; }

	/// <summary>
	/// The setter clears only the cached refine Property. rankCoe and the combined property keep
	/// their values until SetData runs.
	/// </summary>
	private int _energy = 0;
	public int energy{ 
		get { 
			return _energy;
		}
		set {
			_refineProperty = null;
			_energy = value;
		}
	}

	public int rank{ get; set; }
	public int position{ get; set; }
	public string gem { get; set; }
	public int exp{ get; set; }
	public int riselv{ get; set; }
	public int num{ get; set; }

	private Base_equip baseEquip;
	public Base_equip BaseEquip {
		get {
			if (baseEquip == null) {
				baseEquip = DataPort.equip.ListBaseEquip.Find(d => d.id == eid);
			}

			return baseEquip;
		}
	}

	private Base_equip_lv baseEquipLv;
	public Base_equip_lv BaseEquipLv{
		get {
			if (baseEquipLv == null) {
				// Level data is matched by quality alone, so every equip of one quality has the
				// same slot count.
				baseEquipLv = DataPort.equip.ListBaseEquipLv.Find(d => d.quality == BaseEquip.quality);
			}

			return baseEquipLv;
		}
	}

	public bool IsHasSlot(){
		int slot = BaseEquipLv.slot;
		return slot > 0;
	}

	/// <summary>
	/// True only when slot is positive and some entry of GemData is "0".
	/// </summary>
	public bool HasEmptySlot(){
		string[] gemArr = GemData ();
		Base_equip_lv bel = BaseEquipLv;
		if (bel.slot == 0) {
			return false;
		} else if (bel.slot > 0) {
			string item = null;
			for (int i = 0; i < gemArr.Length; i++) {
				item = gemArr [i];
				if (item == "0") {
					return true;
				}
			}
		} 
		return false;
	}

	private string[] gemslot;
	/// <summary>
	/// Builds exactly slot entries from the pieces of gem. Slots past the last piece become "0" and
	/// extra pieces are dropped, so slot 3 with pieces [101, 0] gives [101, 0, 0]. The result is
	/// cached until SetData runs.
	/// </summary>
	public string[] GemData(){
		int slot = BaseEquipLv.slot;
		if (gemslot == null) {
			gemslot = new string[slot];
			var gemarr = gem.ToArray ();
			for (int i = 0; i < slot; i++) {
				if (i < gemarr.Length) {
					if (gemarr [i] != "0") {
						gemslot [i] = gemarr [i];
					} else {
						gemslot [i] = "0";
					}
				} else {
					gemslot [i] = "0";
				}
			}
		}
		return gemslot;
	}

	private Property baseProperty;
	public Property BaseProperty{
		get{
			if (baseProperty == null) {
				Base_equip be = BaseEquip;
				// Normal type subtracts max from the rise row whose lv is riselv minus one, so lv
				// 45 with max 40 gives 5. With no matching row, lv is used unchanged. Any other
				// type leaves the cache null.
				switch (VersionInit.Instance.versionVo.equipType) {
				case VersionEnum.EquipType.Normal:
					int le = lv;
					var bel = DataPort.equip.ListBaseEquipRise.Find (d => d.lv == riselv - 1);
					if (bel != null) {
						le -= bel.max;
					}
					baseProperty = Formula.Formula_equipProperty (be, le);
					break;
				case VersionEnum.EquipType.EquipWing:
					baseProperty = Formula.Formula_equipProperty2 (be, lv);
					break;
				}
			}

			return baseProperty;
		}
	}

	/// <summary>
	/// Keyed by slot index, with "0" slots skipped, so [0, 205, 0] gives a single key 1. Each gem
	/// comes from GetNewUserGem with the parsed id, 1 and uid.
	/// </summary>
	private Dictionary<int, User_gem> gems;
	public Dictionary<int, User_gem> Gems{
		get{
			if (gems == null) {
				gems = new Dictionary<int, User_gem> ();
				string[] gemArr = GemData ();
				if (gemArr.Length > 0) {
					for (int i = 0; i < gemArr.Length; i++) {
						string gemStr = gemArr [i];
						if (gemStr == "0") {
							continue;
						}
						gems.Add (i, DataPort.gem.GetNewUserGem (int.Parse (gemStr), 1, uid));
					}
				}
			}
		    return gems;
		}
	}

    public int GetGemNum()
    {
        return Gems.Count;
    }

	private Property gemProperty;
	public Property GemProperty{
		get {
			if (gemProperty == null) {
				gemProperty = new Property ();
				foreach (var gem in Gems.Values) {
					Property p = new Property ();
					p.InitValueFromJson (gem.BaseGem.property);
					gemProperty += p;
				}
			}
			return gemProperty;
		}
	}

	/// <summary>
	/// Normal type finds the refine row by quality and rank; with rank and energy both 0 the result
	/// is 0. Otherwise rate is energy divided by the row's exp, and the first
	/// EQUIP_REFINE_EXP_TOTAL threshold that rate falls below picks the coe entry. A rate at or
	/// above the second threshold but below the third picks index 2; a rate past all four picks
	/// index 4. A missing row, or the EquipWing type, gives 0.
	/// </summary>
	public float RankCoefficient{
		get {
			if (rankCoe == -1) {
				VersionEnum.EquipType type = VersionInit.Instance.versionVo.equipType;
				Base_equip bEquip;
				switch (type) {
				case VersionEnum.EquipType.Normal:
					bEquip = BaseEquip;
					var ber = DataPort.equip.ListBaseEquipRefine.Find (d => d.quality == bEquip.quality && d.rank == rank);
					if (ber != null) {
						if (rank == 0 && energy == 0) {
							rankCoe = 0;
						} else {
							var carr = ber.coe.ToArray ('|');
							rankCoe = 0;
							float rate = ber.exp > 0 ? 1f * energy / ber.exp : 0;
							if (rate < GameConfig.EQUIP_REFINE_EXP_TOTAL [0]) {
								rankCoe = float.Parse (carr [0]);
							} else if (rate < GameConfig.EQUIP_REFINE_EXP_TOTAL [1]) {
								rankCoe = float.Parse (carr [1]);
							} else if (rate < GameConfig.EQUIP_REFINE_EXP_TOTAL [2]) {
								rankCoe = float.Parse (carr [2]);
							} else if (rate < GameConfig.EQUIP_REFINE_EXP_TOTAL [3]) {
								rankCoe = float.Parse (carr [3]);
							} else {
								rankCoe = float.Parse (carr [4]);
							}
						}
					} else {
						rankCoe = 0;
					}
					break;
				case VersionEnum.EquipType.EquipWing:
					rankCoe = 0;
					break;
				}
				
			}
			return rankCoe;
		}
	}
	/// <summary>
	/// -1 marks the coefficient as not yet computed.
	/// </summary>
	private float rankCoe = -1;

	private Property _refineProperty;
	public Property RefineProperty{ 
		get {
			if (_refineProperty == null) {
				_refineProperty = new Property ();
				// The row is matched by rank and the base item's type, and the threshold bucket
				// picks a JSON string from ListProperty. With no row, or no property text, the
				// result stays empty but is still marked _isUpRate.
				var bef = DataPort.equip.ListBaseEquipRefine.Find (d => d.rank == rank && d.type == BaseEquip.type);
				if (bef != null && !string.IsNullOrEmpty (bef.property)) {
					List<string> listbpef = bef.ListProperty;
					float rate = bef.exp > 0 ? 1f * energy / bef.exp : 0;
					string attrStr = "{}";
					if (rate < GameConfig.EQUIP_REFINE_EXP_TOTAL [0]) {
						attrStr = listbpef [0];
					} else if (rate < GameConfig.EQUIP_REFINE_EXP_TOTAL [1]) {
						attrStr = listbpef [1];
					} else if (rate < GameConfig.EQUIP_REFINE_EXP_TOTAL [2]) {
						attrStr = listbpef [2];
					} else if (rate < GameConfig.EQUIP_REFINE_EXP_TOTAL [3]) {
						attrStr = listbpef [3];
					} else {
						attrStr = listbpef [4];
					}
					_refineProperty.InitValueFromJson (attrStr, string.Empty, false, true);
				}
				_refineProperty._isUpRate = true;
			}
			return _refineProperty;
		}
	}

	private Property property;
	public Property Property{
		get {
			if (property == null) {
				switch (VersionInit.Instance.versionVo.equipType) {
				case VersionEnum.EquipType.Normal:
					// A RankCoefficient of 0.2 multiplies the base by 1.2 before the gem stats are
					// added.
					property = BaseProperty * (1 + RankCoefficient) + GemProperty;
					break;
				case VersionEnum.EquipType.EquipWing:
					property = BaseProperty + RefineProperty + GemProperty;
					break;
				}
			}

			return property;
		}
	}
	private int _totalExp = -1;

    
	public int TotalExp{
		get {
			if (_totalExp == -1) {
				_totalExp = DataPort.equip.GetEquipExp (this);
			}
			return _totalExp;
		}
	}

	public int SortOrder{
		get {
			// Packs quality, grade, rank and lv into one number. Quality 3, grade 2, rank 1 and lv
			// 15 give 60000 + 4000 + 200 + 15 = 64215. Ordering holds while lv stays below 200 and
			// rank and grade stay below 10.
			return BaseEquip.quality * 20000 + BaseEquip.grade * 2000 + rank * 200 + lv;
		}
	}

	/// <summary>
	/// Every key must be present. eid is parsed from its text, so it may arrive as a number or a
	/// string. The resets that follow make each derived value rebuild from the new fields.
	/// </summary>
	public void SetData(JsonData data){
		id = (int)data ["id"];
		uid = (int)data ["uid"];
		eid = int.Parse (data ["eid"].ToString ());
		lv = (int)data ["lv"];
		riselv = (int)data ["riselv"];
		energy = (int)data ["energy"];
		rank = (int)data ["rank"];
		position = (int)data ["position"];
		gem = (string)data ["gem"];
		exp = (int)data ["exp"];
		num = (int)data ["num"];
		gemslot = null;
		baseEquip = null;
		property = null;
		baseProperty = null;
		baseEquipLv = null;
		gemProperty = null;
		gems = null;
		_refineProperty = null;
		rankCoe = -1;
		_totalExp = -1;
		equipStrengthen = -1;
	}

	/// <summary>
	/// Only raw fields are copied, and the copy rebuilds its caches on demand.
	/// </summary>
	public User_equip Copy(){
		User_equip ue = new User_equip ();
		ue.id = id;
		ue.uid = uid;
		ue.eid = eid;
		ue.lv = lv;
		ue.energy = energy;
		ue.rank = rank;
		ue.position = position;
		ue.gem = gem;
		ue.exp = exp;
		ue.riselv = riselv;
		ue.num = num;
		return ue;
	}

	public bool IsCanSthrengthen 
	{
		get { return true;}
	}

	private int equipStrengthen = -1;
	/// <summary>
	/// Gives the exp above the base item's own exp: GetEquipExp 1500 with BaseEquip.exp 300 gives
	/// 1200.
	/// </summary>
	public int EquipStrengthenExp 
	{
		get
		{
			if (equipStrengthen == -1)
			{
				// Cached separately from TotalExp and cleared by SetData.
				equipStrengthen = DataPort.equip.GetEquipExp(this) - BaseEquip.exp;
			}
			return equipStrengthen;
		}
	}

	public int EquipStrengthenPartType 
	{
		get { return BaseEquip.type;}
	}

	public int EquipableId 
	{
		get { return id;}

	}

	public float EquipStrengthenPartExpEx 
	{
		get { return 1.5f;}
	}

	public int EquipStrengthenBaseExp {
		get { return BaseEquip.exp; }
	}

	public int EquipStrengthenType {
		get { return 0; }
	}
}

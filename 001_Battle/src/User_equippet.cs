/*
 * Represents an owned pet equipment item and computes its stats from raw fields. Every setter
 * except uid and position calls Init, which clears all caches, so derived values are rebuilt after
 * any change. TotalProperty adds the base stats of the upgrade row for eid and lv, the gem stats,
 * the same gem stats scaled by that row's spoint, and wash stats parsed from the property text.
 * Each wash entry also gets a star rating from 0 to 5, and the upgrade rows up to the current
 * level give the unlocked skills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class User_equippet {
	private int _id;		
	private int _uid;		
	private int _eid;		
	private int _lv;		
	private string _gem =string.Empty;		
	private string _gem_hole =string.Empty;		
	private string _property;		 
	private int _position;

	private List<Base_equippet_skill> _listBaseEquipPetSkill;
	private List<EquippetBaseData> _listEquppetBaseData;
	private List<Base_equippet_upgrade> _listBaseUpgrade;
	private Property _totalProperty;		 
	private Property _property_wash;		 
	private Property _property_base;		 
	private Property _property_gem;		 
	private Property _property_gemex;		 
	private Base_equippet _baseEquipPet;		 
	private Base_equippet_upgrade _baseEquippetUpgrade;		 
	private Dictionary<int,Base_gem> _dicGem;		 
	private Dictionary<int,Property> _dicGemExProperty;		 
	private Dictionary<int,int> _dicGemHole;		 
	private Dictionary<int,Property> _dicWashProperty;		 
	private Dictionary<int,int> _dicStar;		 
	/// <summary>
	/// -1 means TotalStar has not summed the stars since the last Init.
	/// </summary>
	private int _star = - 1;

	public User_equippet(){
	}

	public User_equippet (JsonData jd) {
		SetData (jd);
	}

	/// <summary>
	/// Init runs before the assignment, so the caches are cleared even when the value does not
	/// change.
	/// </summary>
	public int id { 
		get { return _id;}
		set { 
			Init ("all");	
			_id = value;
		}
	} 		

	public int uid { get; set; }		

	public int eid { 
		get { return _eid;}
		set { 
			Init ("all");	
			_eid = value;
		}
	} 		

	public int lv { 
		get {
			return _lv;
		}
		set {
			Init ("all");	
			_lv = value;
		}
	} 		

	public string gem { 
		get {
			return _gem;
		}
		set {
			Init ("all");	
			_gem = value;
		}
	} 			

	public string gem_hole {
		get {
			return _gem_hole;
		}
		set {
			Init ("all");
			_gem_hole = value;
		}
	}

	/// <summary>
	/// Holds the wash entries read from the JSON key "property".
	/// </summary>
	public string proeprty { 
		get {
			return _property;
		}
		set {
			Init ("all");
			_property = value;
		}
	} 		

	/// <summary>
	/// Unlike the other setters, this one leaves the caches intact.
	/// </summary>
	public int position {
		get {
			return _position;
		}
		set {
			_position = value;
		}
	}

	public Base_equippet_upgrade BaseEquipPetUpgrade{ 
		get {
			if (_baseEquippetUpgrade == null) {
				// Matches both eid and lv, so a level with no row gives null.
				_baseEquippetUpgrade = DataPort.equippet.ListBaseEquipPetUpgrade.Find (d => d.eid == eid && d.lv == lv);
			}
			return _baseEquippetUpgrade;
		}
	}

	public Base_equippet BaseEquipPet{ 
		get {
			if (_baseEquipPet == null) {				
				Base_equippet be = DataPort.equippet.ListBaseEquipPet.Find(d=>d.id == eid);
				_baseEquipPet = be;
			}

			return _baseEquipPet;
		}
	}

	/// <summary>
	/// Keys are optional and absent ones keep their values. Each present key goes through its
	/// setter, so Init can run several times in one call.
	/// </summary>
	public void SetData(JsonData jd){ 
		if (jd.Keys.Contains ("id")) {
			id = (int)jd ["id"]; 		
		}

		if (jd.Keys.Contains ("uid")) {
			uid = (int)jd ["uid"]; 		
		}

		if (jd.Keys.Contains ("eid")) {
			eid = (int)jd ["eid"]; 		
		}

		if (jd.Keys.Contains ("lv")) {
			lv = (int)jd ["lv"]; 		
		}

		if (jd.Keys.Contains ("position")) {
			position = (int)jd ["position"]; 		
		}

		if (jd.Keys.Contains ("gem")) {
			gem = jd ["gem"].ToString ();
		}

		if (jd.Keys.Contains ("property")) {
			proeprty = jd ["property"].ToString (); 		
		}

		if (jd.Keys.Contains ("gem_hole")) {
			gem_hole = jd ["gem_hole"].ToString (); 		
		}
	}

	public string Name { 
		get {
			// Level 3 appends "+3", while level 0 shows the bare name.
			return BaseEquipPet.name + (lv > 0 ? "+" + lv : string.Empty);
		}
	}

	public Property BaseProperty {
		get {
			if (_property_base == null) {
				_property_base = new Property ();
				_property_base.InitValueFromJson (BaseEquipPetUpgrade.property);		
			}
			return _property_base;
		}

	}

	public Property TotalProperty {
		get {
			if (_totalProperty == null) {
				_totalProperty = BaseProperty + GemPropertyEx + GemProperty + WashProperty;
			}
			return _totalProperty;
		}
	}

	/// <summary>
	/// Piece i of proeprty goes to key i + 1, and pieces "0" or "-1" are skipped. Pieces [json, 0,
	/// json] therefore give keys 1 and 3.
	/// </summary>
	public Dictionary<int,Property> DicWashProperty {
		get {
			if (_dicWashProperty == null) {
				_dicWashProperty = new Dictionary<int, Property> ();
				if (!string.IsNullOrEmpty (proeprty)) {
					var strArr = proeprty.ToArray ();				
					for (int i = 0; i < strArr.Length; i++) {
						if (strArr [i] == "0" || strArr [i] == "-1") {
							continue;
						}
						Property p = new Property ();
						p.InitValueFromJson (strArr [i]);	
						_dicWashProperty.Add (i + 1, p);
					}
				}	
			}
			return _dicWashProperty;
		}
	}

	/// <summary>
	/// Maps each wash key to the star rating that GetStar gives its entry.
	/// </summary>
	public Dictionary<int,int> DicStar {
		get {
			if (_dicStar == null) {
				_dicStar = new Dictionary<int, int> ();
				foreach (var key in DicWashProperty.Keys) {
					var p = DicWashProperty [key];
					if (p != null) {
						var originStar = GetStar (p);
						_dicStar.Add (key, originStar);
					}
				}
			}
			return _dicStar;
		}
	}

	public int TotalStar () {
		if (_star == -1) {
			_star = 0;
			foreach (var key in DicStar.Keys) {
				_star += DicStar [key]; 
			}
		}
		return _star;
	}

	/// <summary>
	/// Only the first positive stat is rated, in the order hp, attack, pDef, mDef, critRate,
	/// hitRate, missRate, critDamageRate, critReductionRate, using the refresh row named after that
	/// stat. The rating is value divided by a fifth of maxFloat, rounded up: maxFloat 100 and value
	/// 45 give ceil(2.25) = 3. A value at or above maxFloat gives 5, and no positive stat or no row
	/// gives 0.
	/// </summary>
	private int GetStar (Property _p) {
		var list = DataPort.equippet.ListBaseEquipPetRefresh;
		Base_equippet_refresh be = null;
		float value = 0;
		if (_p.hp > 0) {
			be = getBaseByProperty (list, "hp");
			value = _p.hp;
		} else if (_p.attack > 0) {
			be = getBaseByProperty (list, "attack");
			value = _p.attack;
		} else if (_p.pDef > 0) {
			be = getBaseByProperty (list, "pDef");
			value = _p.pDef;
		} else if (_p.mDef > 0) {
			be = getBaseByProperty (list, "mDef");
			value = _p.mDef;
		} else if (_p.critRate > 0) {
			be = getBaseByProperty (list, "critRate");
			value = _p.critRate;
		} else if (_p.hitRate > 0) {
			be = getBaseByProperty (list, "hitRate");
			value = _p.hitRate;
		} else if (_p.missRate > 0) {
			be = getBaseByProperty (list, "missRate");
			value = _p.missRate;
		} else if (_p.critDamageRate > 0) {
			be = getBaseByProperty (list, "critDamageRate");
			value = _p.critDamageRate;
		} else if (_p.critReductionRate > 0) {
			be = getBaseByProperty (list, "critReductionRate");
			value = _p.critReductionRate;
		}
		if (be != null) {
			if (value <= 0) {
				return 0;
			} else if (value >= be.maxFloat) {
				return 5;
			} else {
				float temp = be.maxFloat;
				float temp2 = temp / 5;
				float temp3 = value;
				float temp4 = temp3 / temp2;
				return Mathf.CeilToInt (temp4);
			}
		}
		return 0;
	}

	/// <summary>
	/// Scans the list in order and returns the first row whose property equals key, or null.
	/// </summary>
	private Base_equippet_refresh getBaseByProperty (List<Base_equippet_refresh> _l, string key) {
		for (int i = 0; i < _l.Count; i++) {
			if (_l [i].property.Equals (key)) {
				return _l [i];
			}
		}
		return null;
	}		 

	public Property WashProperty {
		get {
			if (_property_wash == null) {
				_property_wash = new Property ();
				foreach (var p in DicWashProperty.Values) {
					_property_wash += p;
				}

			}
			return _property_wash;
		}
	}

	public Property GemProperty {
		get {
			if (_property_gem == null) {
				_property_gem = new Property ();
				foreach (var gem in DicGem.Values) {
					Property p = new Property ();
					p.InitValueFromJson (gem.property);
					_property_gem += p;
				}
			}
			return _property_gem;
		}
	}

	/// <summary>
	/// Sums DicGemPropertyEx, so each gem counts again at spoint scale on top of GemProperty.
	/// </summary>
	public Property GemPropertyEx {
		get {
			if (_property_gemex == null) {
				_property_gemex = new Property ();
				foreach (var key in DicGemPropertyEx.Keys) {
					_property_gemex += DicGemPropertyEx [key];
				}
			}
			return _property_gemex;
		}
	}

	/// <summary>
	/// Uses the same slot keys as DicGem, with each gem's stats multiplied by the current upgrade
	/// row's spoint; spoint 0.1 turns attack 50 into 5.
	/// </summary>
	public Dictionary<int, Property> DicGemPropertyEx {
		get {
			if (_dicGemExProperty == null) {
				float spoint = BaseEquipPetUpgrade.spoint;
				_dicGemExProperty = new Dictionary<int, Property> ();
				foreach (var key in DicGem.Keys) {
					var gem = DicGem [key];
					Property p = new Property ();
					p.InitValueFromJson (gem.property);	
					p *= spoint;
					_dicGemExProperty.Add (key, p);
				}				
			}
			return _dicGemExProperty;
		}
	}

	/// <summary>
	/// Keys are slot indexes from 0, and pieces that parse to 0 are skipped. Every piece must parse
	/// as an int. List.Find stores null when no gem has that id.
	/// </summary>
	public Dictionary<int, Base_gem> DicGem {
		get {
			if (_dicGem == null) {
				_dicGem = new Dictionary<int, Base_gem> ();
				if (!string.IsNullOrEmpty (gem)) {
					var strArr = gem.ToArray ();				
					for (int i = 0; i < strArr.Length; i++) {
						int gemid = int.Parse (strArr [i]);
						if (gemid != 0) {
							Base_gem bg = DataPort.gem.ListBaseGem.Find (d => d.id == gemid );
							_dicGem.Add (i, bg);
						}	
					}
				}	
			}
			return _dicGem;
		}
	}

	/// <summary>
	/// Every piece is stored, including 0, keyed by its index from 0.
	/// </summary>
	public Dictionary<int, int> DicGemHole {
		get {
			if (_dicGemHole == null) {
				_dicGemHole = new Dictionary<int, int> ();
				if (!string.IsNullOrEmpty (gem_hole)) {
					var strArr = gem_hole.ToArray ();				
					for (int i = 0; i < strArr.Length; i++) {
						int which = int.Parse (strArr [i]);
						_dicGemHole.Add (i, which);
					}
				}	
			}
			return _dicGemHole;
		}
	}

	/// <summary>
	/// position is not copied and stays 0, and every assignment runs Init on the new object.
	/// </summary>
	public User_equippet Copy () {
		User_equippet _element = new User_equippet ();
        _element.id = this.id;
        _element.uid = this.uid; 
        _element.eid = this.eid; 
        _element.lv = this.lv; 
        _element.gem = this.gem; 
        _element.gem_hole = this.gem_hole; 
        _element.proeprty = this.proeprty; 
		return _element; 
	}

	/// <summary>
	/// Clears every cached lookup and derived value and resets the star total, so the next access
	/// recomputes it.
	/// </summary>
	public void Init(string update = "all") {
		_baseEquippetUpgrade = null;
		_property_base = null;
		_baseEquipPet = null;
		_totalProperty = null;
		_property_wash = null;
		_property_gem = null;
		_dicGemExProperty = null;
		_dicGemHole = null;
		_dicGem = null;
		_listBaseUpgrade = null;
		_dicWashProperty = null;
		_property_gemex = null;
		_dicStar = null;
		_listEquppetBaseData = null;
		_listBaseEquipPetSkill = null;
		_star = -1;
	}

	public List<Base_equippet_upgrade> ListsBaseUpgrade {
		get {
			if (_listBaseUpgrade == null) {
				// Returns all upgrade rows for this eid up to and including the current lv.
				_listBaseUpgrade = DataPort.equippet.ListBaseEquipPetUpgrade.FindAll (d => d.eid == eid && d.lv <= lv);
			}
			return _listBaseUpgrade;
		}
	}

	/// <summary>
	/// A row unlocks a skill when its skill text is neither empty nor "-1". The text is parsed as a
	/// skill id, and ids with no skill row are dropped.
	/// </summary>
	public List<Base_equippet_skill> ListOpenBaseEquipPetSkill {
		get {
			if (_listBaseEquipPetSkill == null) {
				_listBaseEquipPetSkill = new List<Base_equippet_skill> ();
				for (int i = 0; i < ListsBaseUpgrade.Count; i++) {
					if (!string.IsNullOrEmpty (ListsBaseUpgrade [i].skill) && ListsBaseUpgrade [i].skill != "-1") {
						int epsid = int.Parse(ListsBaseUpgrade [i].skill);
						Base_equippet_skill uebs = DataPort.equippet.ListBaseEquipPetSkill.Find (d=> d.id == epsid);
						if (uebs != null) {
							_listBaseEquipPetSkill.Add (uebs);
						}
					}				
				}
			}
			return _listBaseEquipPetSkill;
		}
	}

	/// <summary>
	/// Lists every upgrade row above level 0 in level order, numbering attribute rows and skill
	/// rows separately. Rows at lv 1 (attribute), 2 (skill) and 3 (attribute) get indexes 0, 0 and
	/// 1.
	/// </summary>
	public List<EquippetBaseData> ListEquippetBaseData{
		get {
			if(_listEquppetBaseData == null){
				_listEquppetBaseData = new List<EquippetBaseData>();
				List<Base_equippet_upgrade> beus = DataPort.equippet.ListBaseEquipPetUpgrade.FindAll(d=>d.eid == BaseEquipPet.id && d.lv > 0);
				beus.Sort((x,y)=>x.lv.CompareTo(y.lv));
				int _attrId = 0;
				int _skillId = 0;
				for(int i=0;i<beus.Count;i++){
					EquippetBaseData ebd = new EquippetBaseData();
					ebd.lv = beus[i].lv;
					if(string.IsNullOrEmpty(beus[i].skill) || beus[i].skill == "-1"){
						ebd.type = 0;
						ebd.index = _attrId;
						_attrId++;
					}else{
						ebd.type = 1;
						ebd.index = _skillId;
						_skillId++;
					}
					_listEquppetBaseData.Add(ebd);
				}
			}
			return _listEquppetBaseData;
		}
	}

}

/// <summary>
/// One step of the level track built by ListEquippetBaseData.
/// </summary>
public class EquippetBaseData{
	public int type;//0属性，1技能 
	public int lv;
	/// <summary>
	/// Position among steps of the same type, counted from 0.
	/// </summary>
	public int index;
}

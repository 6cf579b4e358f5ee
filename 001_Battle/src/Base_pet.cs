/*
 * SimpleSQL row holding a pet's base stats plus derived data built lazily. The stat fields are
 * float properties over private backing fields, which SelfCheck reads directly. skills, listAtks,
 * AI and runeChaneList each parse or query once on first read and cache the result, so later
 * changes to skill, attacks, ai or runeChane are not seen. SelfCheck compares this object against
 * the base_pet row with the same id to detect changed stat values.
 */
using GM;
using System;
using System.Collections.Generic;
using System.Globalization;
using DB;
using M;
using SimpleSQL;

[Serializable]
public class Base_pet
{
	public Base_pet()
	{
	}

	[PrimaryKey]
	public int id{ get; set; }

	public int quality{ get; set;}
	
	public int career{ get; set;} 
	
	public string name{ get; set;}
	
	public int lead{ get; set;}
	
	private float _hp;
	public float hp
	{
		get{ return _hp; }
		set{ _hp = value; }
	}
	
	private float _attack;
	public float attack
	{
		get{ return _attack; }
		set{ _attack = value; }
	}
	
	private float _pDef;
	public float pDef
	{
		get{ return _pDef; }
		set{ _pDef = value; }
	}
	
	private float _mDef;
	public float mDef
	{
		get{ return _mDef; }
		set{ _mDef = value; }
	}
	
	private float _hpAdvanceRate;
	public float hpAdvanceRate
	{
		get{ return _hpAdvanceRate; }
		set{ _hpAdvanceRate = value; }
	}
	
	private float _attackAdvanceRate;
	public float attackAdvanceRate
	{
		get{ return _attackAdvanceRate; }
		set{ _attackAdvanceRate = value; }
	}
	
	private float _pDefAdvanceRate;
	public float pDefAdvanceRate
	{
		get{ return _pDefAdvanceRate; }
		set{ _pDefAdvanceRate = value; }
	}
	
	private float _mDefAdvanceRate;
	public float mDefAdvanceRate
	{
		get{ return _mDefAdvanceRate; }
		set{ _mDefAdvanceRate = value; }
	}
	
	private float _hitRate;
	public float hitRate
	{
		get{ return _hitRate; }
		set{ _hitRate = value; }
	}
	
	private float _missRate;
	public float missRate
	{
		get{ return _missRate; }
		set{ _missRate = value; }
	}
	
	private float _critRate;
	public float critRate
	{
		get{ return _critRate; }
		set{ _critRate = value; }
	}

	/// <summary>
	/// physical, hitRecover and hitRecoverT are not in SelfCheck's switch, and neither are
	/// drawnRatio or mov, so property_up keys with those names are ignored there.
	/// </summary>
	public float physical { get; set; }

	public float hitRecover { get; set; }
	
	public float hitRecoverT { get; set; }
	
	private float _critDamageRate;
	public float critDamageRate
	{
		get{ return _critDamageRate; }
		set{ _critDamageRate = value; }
	}
	
	private float _critReductionRate;
	public float critReductionRate
	{
		get{ return _critReductionRate; }
		set{ _critReductionRate = value; }
	}
	
	private float _hitAdvanceRate;
	public float hitAdvanceRate
	{
		get{ return _hitAdvanceRate; }
		set{ _hitAdvanceRate = value; }
	}
	
	private float _missAdvanceRate;
	public float missAdvanceRate
	{
		get{ return _missAdvanceRate; }
		set{ _missAdvanceRate = value; }
	}
	
	private float _critAdvanceRate;
	public float critAdvanceRate
	{
		get{ return _critAdvanceRate; }
		set{ _critAdvanceRate = value; }
	}
	
	private float _critDamageAdvanceRate;
	public float critDamageAdvanceRate
	{
		get{ return _critDamageAdvanceRate; }
		set{ _critDamageAdvanceRate = value; }
	}
	
	private float _critReductionAdvanceRate;
	public float critReductionAdvanceRate
	{
		get{ return _critReductionAdvanceRate; }
		set{ _critReductionAdvanceRate = value; }
	}
	
	public float drawnRatio{ get; set;}
	
	public string skill{ get; set;}
	
	private List<Base_skill> _skills;
	public List<Base_skill> skills
	{
		get
		{
			// Each id ToArray takes from skill is looked up with GetBaseData, and ids with no row
			// are dropped. The list is then sorted ascending by sort. List.Sort is unstable, so
			// skills with equal sort may come out in any order. int.Parse throws on a non-numeric
			// id. A null or empty skill gives an empty list, not null.
			if(null == _skills)
			{
				_skills = new List<Base_skill>();
				if(skill != null && !skill.Equals(string.Empty))
				{
					string[] liStr = this.skill.ToArray(',',true);
					for (int i = 0; i < liStr.Length; i++) 
					{
						Base_skill mBase = DBManager.I.DBH.GetBaseData<Base_skill>(int.Parse(liStr[i]));
						if(mBase != null)
						{
							_skills.Add(mBase);
						}
					}

					_skills.Sort((x,y)=>
					{
						return x.sort.CompareTo(y.sort);
					});
				}
			}

			return _skills;
		}
	}
	
	public string attacks{ get; set;}
	
	private List<Base_skill> _listAtk;
	/// <summary>
	/// Parsing of attacks is handed to DataPort.pet.GetListAtk. A null result is not cached, so the
	/// call runs again on the next read.
	/// </summary>
	public List<Base_skill> listAtks
	{
		get
		{
			if(null == _listAtk)
			{
				_listAtk = DataPort.pet.GetListAtk(attacks);
			}

			return _listAtk;
		}
	}

	public float mov{ get; set;}

	public float viewDis{ get; set;}

	public float focusDis{ get; set;}
	
	public int need{ get; set;}
	
	public int ai{ get; set;}
	
	public string info{ get; set;}
	
	public string urlPic{ get; set;}
	
	public string urlSwf{ get; set;}
	
	public int status{ get; set;}

	public int card { get; set; }
	
	public int type{ get; set;}
	
	public string source{ get; set;}
	
	public string sourceJump{ get; set;}

	public int sortId{ get; set;}
	
	public string fettersid{ get; set;}
	
	public string restraintid{ get; set;}
	
	/// <summary>
	/// AIAtkType is a value type, so a null check can't mark it as loaded. This flag records that
	/// the lookup already ran, even when the result equals the enum's default.
	/// </summary>
	private bool isSetAI = false;
	private AIAtkType _AI;
	public AIAtkType AI
	{
		get{ 
			if (isSetAI)
				return _AI;
			// The flag is set before the query. If the lookup or Enum.Parse throws, later reads
			// return the default AIAtkType without retrying.
			isSetAI = true;
			var temp = DBManager.I.DBH.SelectFirstDB<Base_ai>("base_ai","id="+ai,string.Empty).key;			
			// Enum.Parse accepts the row's key text as either a member name or a numeric string,
			// and throws ArgumentException for anything else.
			_AI = (AIAtkType)(Enum.Parse(typeof(AIAtkType), temp.ToString()));
			return _AI;
		}
	}

    public string runeChane { get; set; }
    private List<float> _runeChaneList;
    /// <summary>
    /// Each piece of runeChane is parsed with the invariant culture, so "0.5" reads as 0.5 on any
    /// device locale. A piece that isn't a number throws FormatException.
    /// </summary>
    public List<float> runeChaneList
    {
        get
        {
            if ( null == _runeChaneList)
            {
                _runeChaneList = new List<float>();
                string[] liStr = this.runeChane.ToArray(',', true);
                for (int i = 0; i < liStr.Length; i++)
                {
                    _runeChaneList.Add(float.Parse(liStr[i], CultureInfo.InvariantCulture));
                }
            }
            return _runeChaneList;
        }
    }

    public string property_up { get; set; }

    /// <summary>
    /// Returns false when property_up differs from the database row's text, and in that case the
    /// JSON is never parsed. Otherwise, each key in the property_up JSON that names a stat is
    /// compared with that stat's field. A stat fails when it is 0.5 or more away from the JSON
    /// value. An empty JSON object passes.
    /// </summary>
    public bool SelfCheck()
    {
        Base_pet mBase = DBManager.I.DBH.SelectFirstDB<Base_pet>("base_pet", "id=" + this.id, string.Empty);
        if (!mBase.property_up.Equals(this.property_up))
        {
            return false;
        }
        else
        {
            LitJson.JsonData obj = LitJson.JsonMapper.ToObject(this.property_up);
            foreach (string key in obj.Keys)
            {
                float value = float.Parse(obj[key].ToString());
                float info = 0f;
                switch (key)
                {
                    case "hp":
                        info = this._hp;
                        break;
                    case "attack":
                        info = this._attack;
                        break;
                    case "pDef":
                        info = this._pDef;
                        break;
                    case "mDef":
                        info = this._mDef;
                        break;
                    case "hpAdvanceRate":
                        info = this._hpAdvanceRate;
                        break;
                    case "attackAdvanceRate":
                        info = this._attackAdvanceRate;
                        break;
                    case "pDefAdvanceRate":
                        info = this._pDefAdvanceRate;
                        break;
                    case "mDefAdvanceRate":
                        info = this._mDefAdvanceRate;
                        break;
                    case "hitAdvanceRate":
                        info = this._hitAdvanceRate;
                        break;
                    case "missAdvanceRate":
                        info = this._missAdvanceRate;
                        break;
                    case "critAdvanceRate":
                        info = this._critAdvanceRate;
                        break;
                    case "critDamageAdvanceRate":
                        info = this._critDamageAdvanceRate;
                        break;
                    case "critReductionAdvanceRate":
                        info = this._critReductionAdvanceRate;
                        break;
                    case "critRate":
                        info = this._critRate;
                        break;
                    case "hitRate":
                        info = this._hitRate;
                        break;
                    case "missRate":
                        info = this._missRate;
                        break;
                    case "critDamageRate":
                        info = this._critDamageRate;
                        break;
                    case "critReductionRate":
                        info = this._critReductionRate;
                        break;
                    // Keys that are not stat names skip the tolerance check through continue.
                    default:
                        continue;

                }
                // The field must lie strictly within 0.5 of the value: for value 100, 99.6 and
                // 100.4 pass, while 99.5 and 100.5 fail.
                float deviation = 5.0E-1f;
                if (info >= value + deviation || info <= value - deviation)
                {
                    return false;
                }
            }
            return true;
        }
    }
}

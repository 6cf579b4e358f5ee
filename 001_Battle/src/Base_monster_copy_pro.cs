/*
 * SimpleSQL row that turns its stored property data into a display string. GetProperty builds a
 * Property from this row once and caches it. getProInfo reads that object and picks its layout
 * from the monster property type in the current version settings. openRaidsArr applies ToArray
 * with ',' to openRaids once and caches the result.
 */
using System;
using System.Collections.Generic;
using M;
using SimpleSQL;

[Serializable]
public class Base_monster_copy_pro
{
	public Base_monster_copy_pro()
	{
	}

	public static string GetTableName()
	{
		return "base_monster_copy_pro";
	}

	[PrimaryKey]
	public int id{ get; set; }

	public int chapter{ get; set;}
	
	public int groupNum{ get; set;}
	
	public int maxNum{ get; set;}
	
	public string openRaids{ get; set;}

    private string[] _openRaidsArr;
    public string[] openRaidsArr
    {
        get
        {
            if (_openRaidsArr == null)
            {
                _openRaidsArr = this.openRaids.ToArray(',',true);
            }
            return _openRaidsArr;
        }
    }

	public string property{ get; set;}

    private Property _protected;
    /// <summary>
    /// Under None, each stat above zero adds localized text whose number is the stat times 100,
    /// rounded to an int; for example, attack 0.25 gives 25. Stats at or below zero are skipped, so
    /// an all-zero Property yields an empty string. Under ValueAdd, every dictionary entry is
    /// placed into text 289 as its key and "+value", followed by two spaces, and the whole run is
    /// wrapped in text 288. Any other type returns an empty string.
    /// </summary>
    public string getProInfo()
    {
        string str = string.Empty;

        switch (VersionInit.Instance.versionVo.monsterPropertyType)
        {
            case VersionEnum.MonsterPropertyType.None:
                if ((float)this.GetProperty.attack > 0.0f)
                {
                    str += Language.Get(26046, new string[] { Convert.ToInt32((float)this.GetProperty.attack * 100.0f).ToString() }, '#');
                }
                if ((float)this.GetProperty.hp > 0.0f)
                {
                    str += Language.Get(26047, new string[] { Convert.ToInt32((float)this.GetProperty.hp * 100.0f).ToString() }, '#');
                }
                if ((float)this.GetProperty.pDef > 0.0f)
                {
                    str += Language.Get(26048, new string[] { Convert.ToInt32((float)this.GetProperty.pDef * 100.0f).ToString() }, '#');
                }
                if ((float)this.GetProperty.mDef > 0.0f)
                {
                    str += Language.Get(26049, new string[] { Convert.ToInt32((float)this.GetProperty.mDef * 100.0f).ToString() }, '#');
                }
                if (this.GetProperty.critRate > 0.0f)
                {
                    str += Language.Get(26050, new string[] { Convert.ToInt32(this.GetProperty.critRate * 100.0f).ToString() }, '#');
                }
                if (this.GetProperty.critSub > 0.0f)
                {
                    str += Language.Get(26051, new string[] { Convert.ToInt32(this.GetProperty.critSub * 100.0f).ToString() }, '#');
                }
                break;
            case VersionEnum.MonsterPropertyType.ValueAdd:
                Dictionary<string, string> dict = this.GetProperty.ToDictionary(true);
                string temp = string.Empty;
                foreach (string key in dict.Keys)
                {
                    temp += (Language.Get(289, new string[] { key, "+" + dict[key] }, '#')) + "  ";
                }
                str = Language.Get(288, new string[] { temp }, '#');
                break;
        }
        return str;
    }

    public Property GetProperty
    {
        get
        {
            if (_protected == null)
            {
                _protected = new Property(this);
            }
            // _isUpRate is set to true on every read, not only on creation, so the cached object
            // has the flag again even if it was cleared between reads.
            _protected._isUpRate = true;
            return _protected;
        }
    }
}

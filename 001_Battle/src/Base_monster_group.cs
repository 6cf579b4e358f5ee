/*
 * SimpleSQL row for a monster group that turns its stat strings into a cached Property and formats
 * them for display. monsterArr applies ToArray to the comma-separated monster field once and
 * caches the result. GetProperty chooses its source from the version's monster property type:
 * proRole or proPet under None, property under ValueAdd. Under None it also sets isRole as a side
 * effect. getProInfo depends on that flag.
 */
using System;
using M;
using SimpleSQL;

[Serializable]
public class Base_monster_group
{
	public Base_monster_group()
	{
	}

	[PrimaryKey]
	public int id{ get; set; }

	public string name { get; set; }

    public int chapter { get; set; }

	public int type{ get; set;}

	public int lv{ get; set;}

	public bool istop{ get; set; }

	public string monster{ get; set;}

	public string proRole{ get; set;}
	
	public string proPet{ get; set;}

	public string property{ get;set; }

    public int prop_type { get; set; }	

	private string[] _monsterIDs;
	public string[] monsterArr
	{
		get
		{
			if(this._monsterIDs == null)
			{
				this._monsterIDs = this.monster.ToArray(',',true);
			}
			return this._monsterIDs;
		}
	}

    private Property _protected;

    /// <summary>
    /// Under None, each stat above zero appends a label plus the raw value, with two spaces between
    /// items. isRole picks the role labels 31066–31071 or the pet labels 31072–31077. For example,
    /// attack 100 with hp 0 gives a single item. Under ValueAdd, the stats are formatted by
    /// ToStringArray with ":" and joined by ToString with two spaces. prop_type 2, 0 or 1 then
    /// picks wrapper text 285, 286 or 287; any other prop_type leaves the text unwrapped.
    /// </summary>
    public string getProInfo()
    {
        string str = string.Empty;
        switch (VersionInit.Instance.versionVo.monsterPropertyType)
        {
            case VersionEnum.MonsterPropertyType.None:
                // The condition reads GetProperty before the label choice, so isRole has already
                // been set when the ternary tests it.
                if ((float)this.GetProperty.attack > 0.0f)
                {
                    str = str + (this.isRole ? Language.Get(31066, null, '#') : Language.Get(31072, null, '#')) + this.GetProperty.attack;
                }
                if ((float)this.GetProperty.hp > 0.0f)
                {
                    if (!str.Equals(string.Empty))
                        str += "  ";
                    str = str + (this.isRole ? Language.Get(31067, null, '#') : Language.Get(31073, null, '#')) + this.GetProperty.hp;
                }
                if ((float)this.GetProperty.pDef > 0.0f)
                {
                    if (!str.Equals(string.Empty))
                        str += "  ";
                    str = str + (this.isRole ? Language.Get(31068, null, '#') : Language.Get(31074, null, '#')) + this.GetProperty.pDef;
                }
                if ((float)this.GetProperty.mDef > 0.0f)
                {
                    if (!str.Equals(string.Empty))
                        str += "  ";
                    str = str + (this.isRole ? Language.Get(31069, null, '#') : Language.Get(31075, null, '#')) + this.GetProperty.mDef;
                }
                if (this.GetProperty.critRate > 0.0f)
                {
                    if (!str.Equals(string.Empty))
                        str += "  ";
                    str = str + (this.isRole ? Language.Get(31070, null, '#') : Language.Get(31076, null, '#')) + this.GetProperty.critRate;
                }
                if (this.GetProperty.critSub > 0.0f)
                {
                    if (!str.Equals(string.Empty))
                        str += "  ";
                    str = str + (this.isRole ? Language.Get(31071, null, '#') : Language.Get(31077, null, '#')) + this.GetProperty.critSub;
                }
                break;
            case VersionEnum.MonsterPropertyType.ValueAdd:
                str = this.GetProperty.ToStringArray(":", false).ToString("  ");
                if (prop_type == 2)
                {
                    str = Language.Get(285, new string[] { str }, '#');
                }
                else if(prop_type == 0)
                {
                    str = Language.Get(286, new string[] { str }, '#');
                }
                else if(prop_type == 1)
                {
                    str = Language.Get(287, new string[] { str }, '#');
                }
                break;
        }
        return str;
    }

    /// <summary>
    /// Written only by GetProperty under None: true when proRole supplied the stats, false when
    /// proPet did.
    /// </summary>
    public bool isRole { get; set; }

    public Property GetProperty
	{
		get
		{
			// If no source string is set, _protected stays null and the whole selection runs again
			// on the next read.
			if(this._protected == null) 
            {
                switch (VersionInit.Instance.versionVo.monsterPropertyType)
                {
                    case VersionEnum.MonsterPropertyType.None:
                        // When proRole and proPet are both non-empty, the proPet block runs last
                        // and wins, leaving isRole false.
                        if (this.proRole != null && !this.proRole.Equals(string.Empty))
                        {
                            Property p = new Property();
                            p.InitValueFromJson(this.proRole, string.Empty, false, false);
                            this._protected = p;
                            this.isRole = true;
                        }
                        if (this.proPet != null && !this.proPet.Equals(string.Empty))
                        {
                            Property p = new Property();
                            p.InitValueFromJson(this.proPet, string.Empty, false, false);
                            this._protected = p;
                            this.isRole = false;
                        }
                        break;
                    case VersionEnum.MonsterPropertyType.ValueAdd:
                        if(!string.IsNullOrEmpty(this.property))
                        {
                            Property p = new Property();
                            p.InitValueFromJson(this.property, string.Empty, false, false);
                            this._protected = p;
                        }
                        break;
                }
                
            }
            return _protected;
		}
	}
}

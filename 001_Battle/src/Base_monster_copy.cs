/*
 * SimpleSQL row that also derives two values lazily. The starMission text is turned into
 * CopyMission_Vo objects, and the Base_fight row matching fightID is fetched on first use. Both
 * results are cached in private fields, so later changes to starMission or fightID are not
 * reflected.
 */
using System;
using System.Collections.Generic;
using DB;
using M;
using SimpleSQL;

[Serializable]
public class Base_monster_copy
{
	public Base_monster_copy()
	{
	}

	public static string GetTableName()
	{
		return "base_monster_copy";
	}

	[PrimaryKey]
	public int id{ get; set; }

	public string name{ get; set;}

	public string chapterName{ get; set;}

	public string conditionInfo{ get; set;}

	public int type{ get; set;}
	
	public int part{ get; set;}
	
	public int pass{ get; set;}
	
	public int nextPass{ get; set;}
	
	public int isBoss{ get; set;}
	
	public int cityID{ get; set;}

	public int openLv{ get; set;}
	
	public int fightAdvice{ get; set;}
	
	public int fightID{ get; set;}
	
	public string ratio{ get; set;}
	
	public string starMission{ get; set;}
	
	public int needAction{ get; set;}
	
	public float expTeam{ get; set;}
	
	public float expHero{ get; set;}
	
	public float gold{ get; set;}//单位  元宝
	
	public int num{ get; set;}//掉落组:橙紫蓝  碎片数量
	
	public string awardShow{ get; set;}//melt  type  value  extra  #
	
	public string scene{ get; set;}
	
	public string info{ get; set;}
	
	private List<CopyMission_Vo> _listStarMission;

	public List<CopyMission_Vo> listStarMission
	{
		get
		{
			// Built once on the first read. Each piece that ToArray yields for '#' becomes one
			// CopyMission_Vo, in order.
			if(null == _listStarMission)
			{
				_listStarMission = new List<CopyMission_Vo>();
				string[] liStr = this.starMission.ToArray('#', true);
				for (int i = 0; i < liStr.Length; i++) 
				{
					_listStarMission.Add(new CopyMission_Vo(liStr[i]));
				}
			}
			return _listStarMission;
		}
	}

	public string typeStr
	{
		get
		{
			// type 1 and type 2 map to their own rich-text labels. Any other value, including 0,
			// falls through to the third label.
			if(this.type == 1)
			{
				return "<color=#9dff55>普通</color>";
			}else if(this.type == 2)
			{
				return "<color=#ffeb8d>困难</color>";
			}else
			{
				return "<color=#ff8282>地狱</color>";
			}
		}
	}


	private Base_fight _fData;
	public Base_fight fData
    {
        get
        {
			// If the query returns null, _fData stays null and the lookup runs again on the next
			// read.
			if(_fData == null) 
			{
				_fData = DBManager.I.DBH.SelectFirstDB<Base_fight> ("base_fight", "id=" + fightID, string.Empty);
			}
			return _fData;
		}
    }
}

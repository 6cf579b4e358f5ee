/*
 * Holds player skill-buff, special-skill, snatch, social and star-box records, filled from LitJson
 * objects or from DB base rows. The skill classes compute their derived numbers lazily from
 * base-table values, game-config ratios and the skill level. Each result is cached in a field
 * whose sentinel (-1, null or float.MaxValue) means "not computed yet". The record classes copy
 * JSON keys into fields; most of them check that a key is present first, so an absent key leaves
 * the earlier value in place.
 */
using SimpleSQL;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DB;
using M;

[System.Serializable]
public class User_skill_buff
{
	/// <summary>
	/// Filled on the first read of BaseSkillBuff by looking up bid in the DB base table, then
	/// reused until the setter replaces it.
	/// </summary>
	private Base_skill_buff bSkillBuff;
	public int lv { get; set; }
	public int bid { get; set; }
	 
	public Base_skill_buff BaseSkillBuff
	{
		get
		{
			if (bSkillBuff == null)
			{
				bSkillBuff = BaseISingleton<DBManager>.I.DBH.GetBaseData<Base_skill_buff>(bid);
			}
			return bSkillBuff;
		}
		set { bSkillBuff = value; }
	}


	public User_skill_buff(int lv, int bid)
	{
		this.lv = lv;
		this.bid = bid;
	}

	public Base_skill bs { get; set; }

	/// <summary>
	/// -1 marks "not computed". Real results are infinity, 0 or a value of at least atLeastTime, so
	/// the getter computes only once unless the setter writes -1 back.
	/// </summary>
	private float duration = -1;

	public float Duration
	{
		get
		{
			if (duration == -1)
			{
				// A table time of -1 means the buff never expires, 0 means it has no duration, and
				// any other value is scaled by level.
				if (BaseSkillBuff.time == -1)
				{
					duration = float.PositiveInfinity;
				}
				else if (BaseSkillBuff.time != 0)
				{
					var ratio1 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_BUFF_DURATION, 0);
					var ratio2 = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_BUFF_DURATION, 1);
					var atLeastTime = DataPort.gameConfig.GetFloatValue(GameConfigName.SKILL_BUFF_AT_LEAST_TIME,0);
					// The 1f keeps lv / SkillLvMax from truncating in integer division. Example:
					// lv 5, max 10, time 4, ratio1 0.5, ratio2 1 gives 0.5*2 + 4 = 5, which is
					// then raised to atLeastTime if that is larger.
					duration = Mathf.Max(1f * lv / SkillLvMax * (BaseSkillBuff.time * ratio1) + BaseSkillBuff.time * ratio2,
						atLeastTime);
				}
				else
				{
					duration = 0;
				}
			}

			return duration;
		}
		set { duration = value; }
	}


	private float probability = -1;

	public float Probability
	{
		get
		{
			if (probability == -1)
			{
				// A table ratio of exactly 1 means the buff always applies. Any other ratio is
				// scaled by level through Formula_Skill_buff. There is no setter, so the cached
				// value lives as long as the object.
				if (BaseSkillBuff.ratio == 1f)
				{
					probability = 1;
				}
				else
				{
					probability = Formula.Formula_Skill_buff(BaseSkillBuff.ratio, lv);
				
				}
			}

			return probability;
		}
	}

	private Dictionary<string, float> values;

	public Dictionary<string, float> Values
	{
		get
		{
			if (values == null)
			{
				values = new Dictionary<string, float>();
				// Only the "d" and "d%" keys of the JSON in data are kept. Other keys are ignored,
				// and empty data gives an empty dictionary.
				if (!string.IsNullOrEmpty(BaseSkillBuff.data))
				{
					var jsonData = LitJson.JsonMapper.ToObject(BaseSkillBuff.data);
					
					foreach (var key in jsonData.Keys)
					{
						if (key.Equals("d") || key.Equals("d%"))
						{
							var value = float.Parse(jsonData[key].ToString());

							// v0 starts at 30% of the table value and grows geometrically per
							// level. At lv 1 it is 0.3*value, and at lv SkillLvMax it reaches the
							// full value. Example: value 100, max 10 gives 30 at lv 1 and
							// 30*(100/30)^1 = 100 at lv 10.
							var v0 = value * 0.3f;
							v0 *= Mathf.Pow(Mathf.Pow((value / v0), 1f / (SkillLvMax-1)),lv-1);
							
							values[key] = v0;
						}
					}
				}
			}

			return values;
		}
	}

	private int skillLvMax = -1;
	/// <summary>
	/// The level cap comes from SKILL_LV_DATA: index 0 when the base buff's roleType is 0, index 1
	/// for any other roleType.
	/// </summary>
	private int SkillLvMax
	{
		get
		{
			if (skillLvMax == -1)
			{
				var skillLvDefault = DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA,0);
				skillLvMax = BaseSkillBuff.roleType == 0
					? skillLvDefault
					: DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA,1);
			}
			return skillLvMax;
		}
	}

	/// <summary>
	/// Clears the level-cap and Values caches so the next Values read parses the new data. The
	/// cached Duration and Probability are not cleared, and the new data is written onto the object
	/// that BaseSkillBuff returns.
	/// </summary>
	public void ReSetData(string _data)
	{
		skillLvMax = -1;
		values = null;
		BaseSkillBuff.data = _data;
	}
}

public class User_skill_special
{
	private int target;

	private LitJson.JsonData vdata;

	private Base_skill bs;

	private int lv;

	public User_skill_special(){}
	
	/// <summary>
	/// SetData runs before lv and bs are assigned. This works because ListData builds its entries
	/// lazily, after both fields are set.
	/// </summary>
	public User_skill_special(LitJson.JsonData jdata, Base_skill bs, int lv)
	{
		SetData(jdata);
		this.lv = lv;
		this.bs = bs;
	}

	/// <summary>
	/// Clearing listData and vdata forces ListData to rebuild from the new JSON. If "target" is
	/// absent, the previous target stays.
	/// </summary>
	public void SetData(LitJson.JsonData jdata)
	{
		listData = null;
		vdata = null;
		if (jdata.Keys.Contains("target"))
		{
			target = (int) jdata["target"];
		}

		if (jdata.Keys.Contains("vdata"))
		{
			vdata = jdata["vdata"];
		}
	}

	private List<User_skill_special_Data> listData;

	public List<User_skill_special_Data> ListData
	{
		get
		{
			// Each vdata element becomes one entry, in the same order and carrying this skill's bs
			// and lv. Without vdata the list is empty.
			if (listData == null)
			{
				listData = new List<User_skill_special_Data>();
				if (vdata!=null)
				{
					for (int i = 0; i < vdata.Count; i++)
					{
						var jd = vdata[i];

						var data = new User_skill_special_Data(jd, bs, lv);

						listData.Add(data);
					}
				}
			}

			return listData;
		}
	}


	/// <summary>
	/// Any index at or past the list's Count yields 0 rather than a value.
	/// </summary>
	public float GetFloatData(int index)
	{
		var value = 0f;
		if (index< ListData.Count)
		{
			value = ListData[index].GetValue();
		}

		return value;
	}

}

/// <summary>
/// Unless the JSON overrides them, useAlg is 0, valueType is "d", dtype is "i", and the raw value
/// is 0 when "v" is absent.
/// </summary>
public class User_skill_special_Data
{
	public int useAlg;
	public string valueType = "d";
	private float value;
	public string dtype = "i";
	public int lv;

	public User_skill_special_Data(LitJson.JsonData jd,Base_skill bs, int lv)
	{
		this._value = float.MaxValue;
		if (jd.Keys.Contains("useAlg"))
		{
			useAlg = (int) jd["useAlg"];
		}

		if (jd.Keys.Contains("v"))
		{
			value = float.Parse(jd["v"].ToString());
		}


		if (jd.Keys.Contains("vt"))
		{
			valueType = jd["vt"].ToString();
		}

		if (jd.Keys.Contains("dt"))
		{
			dtype = jd["dt"].ToString();
		}

		baseSkill = bs;
		this.lv = lv;
	}

	/// <summary>
	/// For "d" with dtype "i", the value is cast to int, which truncates toward zero, so 3.7 gives
	/// "3". For "d" with any other dtype it gives "3.7". For "p" it multiplies by 100, so 0.125
	/// gives "12.5%".
	/// </summary>
	public string ToStringData()
	{
		var data = GetValue();
		switch (valueType)
		{
			case "d":
				if (dtype == "i")
				{
					return ((int) data).ToString();
				}
				return data.ToString("f1");
			case "p":
				return (data * 100).ToString("f1") + "%";
			default:
				return data.ToString();
		}
	}

	/// <summary>
	/// float.MaxValue marks the scaled value as not computed yet, so GetValue evaluates the formula
	/// once.
	/// </summary>
	private float _value = float.MaxValue;
	
	private Base_skill baseSkill;

	private bool valueGet;

	public float GetValue()
	{
		if (_value == float.MaxValue)
		{
			// useAlg 1 scales the raw value by level. Its level cap is read from SKILL_LV_DATA at
			// index 2 + roleType, so roleType 0 reads index 2 and roleType 1 reads index 3. Any
			// other useAlg returns the raw value unchanged.
			if (useAlg == 1)
			{
				var rarelvPropertyRatio = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_LV_PROPERTY, 0);
				var skillLvMax = DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA,2 + baseSkill.roleType);
				
				
				_value = Formula.Formula_PROP_SKILL_INFO(value, lv, rarelvPropertyRatio, skillLvMax);
			}
			else
			{
				_value = value;
			}
		}

		return _value;
	}
}

public class User_snatch
{
	public int zoneid { get; set; }

	public int id { get; set; }

	public int uid { get; set; }

	public int today_times { get; set; }

	public int total_times { get; set; }

	public int datetime { get; set; }

	public User_snatch()
	{

	}

	/// <summary>
	/// Presence is checked through the IDictionary view of the JSON object. Absent keys leave the
	/// current property values untouched.
	/// </summary>
	public void SetData(LitJson.JsonData jdata)
	{
		if (((System.Collections.IDictionary)jdata).Contains("id"))
		{
			id = (int)jdata["id"];
		}
		if (((System.Collections.IDictionary)jdata).Contains("zoneid"))
		{
			zoneid = (int)jdata["zoneid"];
		}
		if (((System.Collections.IDictionary)jdata).Contains("uid"))
		{
			uid = (int)jdata["uid"];
		}
		if (((System.Collections.IDictionary)jdata).Contains("today_times"))
		{
			today_times = (int)jdata["today_times"];
		}
		if (((System.Collections.IDictionary)jdata).Contains("total_times"))
		{
			total_times = (int)jdata["total_times"];
		}
		if (((System.Collections.IDictionary)jdata).Contains("datetime"))
		{
			datetime = (int)jdata["datetime"];
		}
	}
}

public class user_social
{


	public user_social() { }


	public int uid { get; set; }

	public string fids { get; set; }

	public string sendids { get; set; }

	public int send_action { get; set; }

	public int accept_action { get; set; }

	int send_action_max = 0;

	/// <summary>
	/// The three limits are read-only and stay 0 until setData receives them from JSON.
	/// </summary>
	public int SEND_ACTION_MAX
	{
		get { return send_action_max; }
	}

	int accept_action_max = 0;

	public int ACCEPT_ACTION_MAX
	{
		get { return accept_action_max; }
	}

	int default_number_friends = 0;

	public int DEFAULT_NUMBEROF_FRIENDS
	{
		get { return default_number_friends; }
	}

	/// <summary>
	/// Most fields are parsed from ToString text with int.Parse, so a value that is not an integer
	/// throws. isGet is cast directly to bool. Absent keys keep their old values.
	/// </summary>
	public void setData(LitJson.JsonData j)
	{

		if (j.Keys.Contains("send_action"))
		{
			send_action = int.Parse(j["send_action"].ToString());
		}

		if (j.Keys.Contains("accept_action"))
		{
			accept_action = int.Parse(j["accept_action"].ToString());
		}

		if (j.Keys.Contains("sendids"))
		{
			sendids = j["sendids"].ToString();

		}


		if (j.Keys.Contains("fids"))
		{
			fids = j["fids"].ToString();
		}
		if (j.Keys.Contains("SEND_ACTION_MAX"))
		{
			send_action_max = int.Parse(j["SEND_ACTION_MAX"].ToString());
		}

		if (j.Keys.Contains("ACCEPT_ACTION_MAX"))
		{
			accept_action_max = int.Parse(j["ACCEPT_ACTION_MAX"].ToString());
		}

		if (j.Keys.Contains("DEFAULT_NUMBEROF_FRIENDS"))
		{
			default_number_friends = int.Parse(j["DEFAULT_NUMBEROF_FRIENDS"].ToString());
		}
		
		if (j.Keys.Contains("waterNum"))
		{
			waterNum = int.Parse(j["waterNum"].ToString());
		}
		
		if (j.Keys.Contains("firstVisitNum"))
		{
			firstVisitNum = int.Parse(j["firstVisitNum"].ToString());
		}

		if (j.Keys.Contains("rankid"))
		{
			rankid = int.Parse(j["rankid"].ToString());
		}

		if (j.Keys.Contains("isGet"))
		{
			isGet = (bool) j["isGet"];
		}
		
		if (j.Keys.Contains("send_flower"))
		{
			send_flower = int.Parse(j["send_flower"].ToString());
		}
		
		if (j.Keys.Contains("sendflowerfids"))
		{
			sendflowerfids = j["sendflowerfids"].ToString();
		}
		
		if (j.Keys.Contains("flowerNum"))
		{
			flowerNum = int.Parse(j["flowerNum"].ToString());
		}
		
		if (j.Keys.Contains("flowerNum9"))
		{
			flowerNum9 = int.Parse(j["flowerNum9"].ToString());
		}
	}


	public int waterNum { get; set; }
	
	public int firstVisitNum { get; set; }
	
	public int send_flower { get; set; }
	
	public string sendflowerfids { get; set; }

	public int flowerNum { get; set; }
	
	public int flowerNum9 { get; set; }

	public int rankid { get; set; }
	
	public bool isGet { get; set; }

}

public class User_social_action_apply
{
	public int id;
	public int fid;
	public string fName;
	public int lv;
	public int iconId;
	public int time;
	public bool isGive;
	
	public SocialBLL.SocialFriendInfo info;
	
	public User_social_action_apply(LitJson.JsonData jsonData)
	{

		if (jsonData.Keys.Contains("id"))
		{
			id = int.Parse(jsonData["id"].ToString());
		}
		
		if (jsonData.Keys.Contains("fid"))
		{
			fid = int.Parse(jsonData["fid"].ToString());
		}

		if (jsonData.Keys.Contains("fName"))
		{
			fName = jsonData["fName"].ToString();
		}

		if (jsonData.Keys.Contains("lv"))
		{
			lv = int.Parse(jsonData["lv"].ToString());
		}
		
		if (jsonData.Keys.Contains("isGive"))
		{
			isGive = (bool)jsonData["isGive"];
		}
		
		if (jsonData.Keys.Contains("time"))
		{
			time = int.Parse(jsonData["time"].ToString());
		}
		// The formation string is split on commas, and its first entry is parsed as the icon id.
		if (jsonData.Keys.Contains("formation"))
		{
			var formation = jsonData["formation"].ToString();
			iconId = int.Parse(formation.ToArray(',', true, true)[0]);
		}

		
	}
}

public class User_social_black
{
	public int id;
	public int uid;
	public int fid;
	public string name;
	public int lv;
	public int fight;
	public int status;
	public int iconId;
	
	public User_social_black(LitJson.JsonData jsonData)
	{


		if (jsonData.Keys.Contains("id"))
		{
			id = int.Parse(jsonData["id"].ToString());
		}

		if (jsonData.Keys.Contains("uid"))
		{
			uid = int.Parse(jsonData["uid"].ToString());
		}

		if (jsonData.Keys.Contains("fid"))
		{
			fid = int.Parse(jsonData["fid"].ToString());
		}

		if (jsonData.Keys.Contains("name"))
		{
			name = jsonData["name"].ToString();
		}

		if (jsonData.Keys.Contains("lv"))
		{
			lv = int.Parse(jsonData["lv"].ToString());
		}

		if (jsonData.Keys.Contains("fight"))
		{
			fight = int.Parse(jsonData["fight"].ToString());
		}

		if (jsonData.Keys.Contains("status"))
		{
			status = int.Parse(jsonData["status"].ToString());
		}


		// The icon id comes from the "roleId" key, not from a key named iconId.
		if (jsonData.Keys.Contains("roleId"))
		{
			iconId = int.Parse(jsonData["roleId"].ToString());
		}

	}
}

public class User_social_flower
{
	public User_social_flower(){}
	
	public User_social_flower(LitJson.JsonData data)
	{
		SetData(data);
	}
	
	public int id { get; set; }
	public int uid { get; set; }
	public int fid { get; set; }
	public int flowerid { get; set; }
	public int time { get; set; }
	
	public SocialBLL.SocialFriendInfo socialFriendInfo { get; set; }

	/// <summary>
	/// Reads all five keys without a presence check and casts each directly to int, so the JSON
	/// must carry every one of them. socialFriendInfo is not set here.
	/// </summary>
	public void SetData(LitJson.JsonData data)
	{
		id = (int)data["id"];
		uid = (int)data["uid"];
		fid = (int)data["fid"];
		flowerid = (int)data["flowerid"];
		time = (int)data["time"];
	}
}

public class User_social_flower_log
{
	public User_social_flower_log(){}
	
	public User_social_flower_log(LitJson.JsonData data)
	{
		SetData(data);
	}
	
	public int id { get; set; }
	public int uid { get; set; }
	public int fid { get; set; }
	public int flowerid { get; set; }
	public int time { get; set; }
	
	public SocialBLL.SocialFriendInfo socialFriendInfo { get; set; }

	/// <summary>
	/// Same rule as the flower record: all five keys must be present and hold integers, and
	/// socialFriendInfo is left for the caller to set.
	/// </summary>
	public void SetData(LitJson.JsonData data)
	{
		id = (int)data["id"];
		uid = (int)data["uid"];
		fid = (int)data["fid"];
		flowerid = (int)data["flowerid"];
		time = (int)data["time"];
	}
}

public class User_social_visit
{

	[SimpleSQL.PrimaryKey]
	public int id
	{
		get;
		set;
	}
	/// <summary>
	/// 自己UID
	/// </summary>
	public int uid
	{
		get;
		set;

	}
	/// <summary>
	/// 好友ID
	/// </summary>
	public int fid
	{
		get;
		set;

	}
	
	public int visitime
	{
		get;
		set;

	}

	public int type
	{
		get;
		set;

	}

	public string name
    {
		get;
		set;

	}

	public User_social_visit(LitJson.JsonData json)
	{
		SetData(json);
	}

	/// <summary>
	/// Only keys present in the JSON overwrite fields, so calling SetData again with partial data
	/// updates just those fields.
	/// </summary>
	public void SetData(LitJson.JsonData json)
	{
		if (json.Keys.Contains("id"))
		{
			id = int.Parse(json["id"].ToString());
		}

		if (json.Keys.Contains("uid"))
		{
			uid = int.Parse(json["uid"].ToString());
		}
		if (json.Keys.Contains("fid"))
		{
			fid = int.Parse(json["fid"].ToString());
		}

		if (json.Keys.Contains("visitime"))
		{
			visitime = int.Parse(json["visitime"].ToString());
		}

		if (json.Keys.Contains("type"))
		{
			type = int.Parse(json["type"].ToString());
		}
		if (json.Keys.Contains("name"))
		{
			name = json["name"].ToString();
		}

	}
}

public class User_star_box
{
	[PrimaryKey]
	public int id { get; set; }

	public int uid { get; set; }

	public int chapter { get; set; }

	public int copyType { get; set; }

	public string openBox { get; set; }

	public User_star_box(LitJson.JsonData json)
	{
		SetData(json);
	}
	/// <summary>
	/// Every key is required. The four numeric ones go through int.Parse, and openBox is kept as
	/// raw string text.
	/// </summary>
	public void SetData(LitJson.JsonData json)
	{
		id = int.Parse(json["id"].ToString());
		uid = int.Parse(json["uid"].ToString());
		chapter = int.Parse(json["chapter"].ToString());
		copyType = int.Parse(json["copyType"].ToString());
		openBox = json["openBox"].ToString();

	}

}

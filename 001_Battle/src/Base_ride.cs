/*
 * Describes a serializable ride row keyed by id, with group, quality, level cap, linked ids,
 * costs, hatch settings and two property strings in JSON form. PropertyData and PropertyDataUp
 * parse property and propertyUp on first use and cache the results in private fields. Once a parse
 * has succeeded, later edits to those strings are not seen. GetBuyCost instead reads cost fresh on
 * every call.
 */
using System;
using SimpleSQL;
using LitJson;


[Serializable ]
public class Base_ride
{

	public Base_ride()
	{
		
	}
	
	/// <summary>
	/// Caches for the parsed property and propertyUp text; null means the text has not been parsed
	/// yet or there was nothing to parse.
	/// </summary>
	JsonData propertyData;
	JsonData propertyDataUp;
	
	/**
	 * id
	 */
	[SimpleSQL.PrimaryKey]
	public int id{ get; set; }
	
	/**
	 * 名称
	 */
	public string name{ get; set; }
	
	/** 组ID */
	public int groupId{ get; set; }
	/** 组ID*/
	public int group_index{ get; set; }
	
	/**
	 * 品质
	 */
	public int quality{ get; set; }
	
	/**
	 * 最大等级
	 */
	public int lvMax{ get; set; }
	
	/**
	 * 进阶后的主角外表ID
	 */
	public int exId{ get; set; }
	
	/**
	 * 下个外表ID
	 */
	public int nextId{ get; set; }
	
	/**
	 * 技能Id
	 */
	public int skillId{ get; set; }
	
	/**
	 * 基础属性
	 */
	public string property{ get; set; }
	
	/**
	 * 属性加成
	 */
	public string propertyUp{ get; set; }
	
	/**
	 * 对应商店id
	 */
	public int shopId{ get; set; }
	
	/**
	 * 对应成就id
	 */
	public int achvId{ get; set; }

	/**
	 * 活动形象
	 */
	public int activityId{ get; set; }
	
	/**
	 * 描述
	 */
	public string info{ get; set; }
	
	/**
	 * 图片路径
	 */
	public string urlPic{ get; set; }

	/**
	 * 模型路径
	 */
	public string urlSwf{ get; set; }
	
	public float coin{ get; set; }
	
	/**
	 * 进阶所需石头数
	 */
	public int stone{ get; set; }
	
	/**
	 * 是否在主角界面显示
	 */
	public int showMan{ get; set; }

	public string sound{ get; set; }

	public int vip{ get; set; }
	
	/**
	 *涉及到悬浮窗
	 */
	public int signId{ get; set; }
	
	public int firstRecharge
	{
		get;
		set;
	}
	
	/**
	 * 塔
	 */
	public int tower
	{
		get;set;
	}
	
	/**
	 * 喂养   
	 */
	public float food
	{
		get;
		set;
	}
	
	
	/** 进化消耗 */
	public string evo_cost
	{
		get;
		set;
	}
	
	/** 是否，显示在主角炼化 */
	public int isPokedex
	{
		get;set;
	}
	
	
	/** 价格 */
	public string price
	{
		get;
		set;
	}
	
	/** 是否属于孵化 */
	public int isHatch
	{
		get;
		set;	
	}
	
	/** 孵化时间 */
	public int hatch_time
	{
		get;set;
	}
	
	/** 购买时的花费 */
	public string cost
	{
		get;
		set;
	}
	
	public JsonData PropertyData
	{
		get{
				// Skips parsing while property is null or empty, returning null and retrying on a
				// later read. LitJson throws when the text is not valid JSON.
				if (propertyData == null && !string.IsNullOrEmpty(property))
				{
						propertyData = JsonMapper.ToObject(property);
				}
				return propertyData;
		}
	}
	
	public JsonData PropertyDataUp
	{
		get{
				if (propertyDataUp == null && !string.IsNullOrEmpty(propertyUp))
				{
						propertyDataUp = JsonMapper.ToObject(propertyUp);
				}
				return propertyDataUp;
		}
	}
	
	/** 购买的消耗*/
	public string[] GetBuyCost()
	{
		// Returns the ',' pieces of cost on every call, unlike the cached JSON views above.
		return cost.ToArray(',');
	}
}

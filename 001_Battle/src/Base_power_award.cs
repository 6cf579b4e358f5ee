/*
 * Holds a level, a fight-power threshold and an award text in JSON form.
 */
using LitJson;
using SimpleSQL;

public class Base_power_award
{
	public JsonData awardData;

	public Base_power_award()
	{
		
	}

	/**
     * 等级
     */
	public int lv
	{
		get;
		set;
	}
	
	/**
	 * 战力达到
	 */
	public int fight
	{
		get;
		set;
	}
	
	/**
	 * 奖励
	 */
	public string award
	{
		get;
		set;
	}

	/// <summary>
	/// Parses award on first read and caches the result in awardData. When award is null or empty
	/// it returns null and tries again on the next read.
	/// </summary>
	public JsonData AwardData
	{
		get{
				if (awardData == null && !string.IsNullOrEmpty(award))
				{
						awardData = JsonMapper.ToObject(award);
				}
				return awardData;
		}
	}
}

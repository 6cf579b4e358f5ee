using LitJson;
using SimpleSQL;


	/**
	 * 计划-宝箱
	 * num
	 * cost
	 * obtain
	 * pid
	 */

public class Base_plan_treasure
{
	public Base_plan_treasure()
	{
		
	}
	
	/**
	 * 次数
	 */
	[SimpleSQL.PrimaryKey]
	public int num
	{
		get;
		set;
	}
	
	/**
	 * 消耗
	 */
	public int cost
	{
		get;
		set;
	}
	
	/**
	 * 获得
	 */
	public int obtain
	{
		get;
		set;
	}

	/**
	 * id
	 */
	public int pid
	{
		get;
		set;
	}
	
	/// <summary>
	/// Not described by the table comment above; it is only stored here and is not read by anything
	/// in this class.
	/// </summary>
	public int totalspar
	{
		get;
		set;
	}
}

/*
 * Plain SimpleSQL row keyed by id, holding a rule title and its body text.
 */
using SimpleSQL;
public class Base_rule
{
	public Base_rule()
	{
		
	}
	
	/**
	 * id
	 */
	[SimpleSQL.PrimaryKey]
	public int id{ get; set; }

	/**
	 * 规则标题（如：活动页面的“规则”）
	 */
	public string title{ get; set; }
	
	/**
	 * 规则内容
	 */
	public string info{ get; set; }
}

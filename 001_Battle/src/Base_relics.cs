/*
 * Plain SimpleSQL row for a relic keyed by id, holding name, relicsId, property text, copy count,
 * description and picture path. The property text is not parsed here.
 */
using DB;
using SimpleSQL;

public class Base_relics
{
	public Base_relics()
	{
		
	}
	/**
	 * id
	 */
	[SimpleSQL.PrimaryKey]
	public int id{ get; set; }
	
	/**
	 * 名称
	 */
	public string name{ get; set; }
	
	/**
	 * 宠物id
	 */
	public int relicsId{ get; set; }
	
	/**
	 * 属性
	 * Ary
	 */
	public string property{ get; set; }
	
	/**
	 * 数目
	 */
	public int copy{ get; set; }

	/**
	 * 描述
	 */
	public string info{ get; set; }
	
	/**
	 * 图片路径
	 */
	public string urlPic{ get; set; }
}

using SimpleSQL;
using System;
/// <summary>
/// Row type that also derives from styleCell so it can be shown in a cell.
/// </summary>
[Serializable]
public class Base_rune :
	styleCell
{
		
	public Base_rune(){}
	/**
	 * id
	 */
	[SimpleSQL.PrimaryKey]
	public int id
	{
		get;
		set;
	}
	
	/**
	 * 名称
	 */
	public string name
	{
		get;
		set;
	}

	/**
	 * 品质
	 */
	public int quality
	{
		get;
		set;
	}
	
	
	/**
	 * 等級
	 */
	public int lv
	{
		get;
		set;
	}

	/**
	 * 类型
	 1:属性加成
	 2:主角闪避
	 3:主角背击
	 4:加强背击
	 5:加强闪避
	 */
	public int type
	{
		get;
		set;
	}
	
	/**
	 * 技能属性
	 */
	public string property
	{
		get;
		set;
	}

	/**
	 * 技能描述
	 */
	public string info
	{
		get;
		set;
	}
	
	/**
	 * 图片地址
	 */
	public string urlPic
	{
		get;
		set;
	}
	
	/**
	 * 是否属于箱子
	 1是2否
	 */
	public int isBox
	{
		get;
		set;
	}
	
	/**
	 * 合成 id,单价
	 */
	public string compose
	{
		get;
		set;
	}
	
	/** 洗练 */
	public float reviveCost
	{
		// Float because this cost can be fractional.
		get;
		set;
	}
}

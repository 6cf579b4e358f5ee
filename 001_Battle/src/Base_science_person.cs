/*
 * Holds a person row whose target text yields pType and fightType, and whose SortProperty chooses
 * sort or sortp according to VersionInit's versionVo setting.
 */
using LitJson;
using SimpleSQL;

public class Base_science_person
{
	public Base_science_person()
	{
		
	}

	/// <summary>
	/// -1 marks a value that has not been parsed yet, so a parsed value of -1 is parsed again on
	/// every read.
	/// </summary>
	int _pType = -1;
	int _fightType = -1;
	
	public int id
	{
		get;
		set;
	}
	
	public string name
	{
		get;
		set;
	}

	/** 图谱类型 */
	public int type
	{
		get;
		set;
	}
	
	/**
	 * sortp
	 */
	public int sort
	{
		get;
		set;
	}
	
	/**
	 * target
	 */
	public string target
	{
		get;
		set;
	}
	
	/**
	 * 描述
	 */
	public string info
	{
		get;
		set;
	}
	
	/**
	 * 图片
	 */
	public string urlPic
	{
		get;
		set;
	}
	
	/** 专家 */
	public int career
	{
		get;
		set;
	}
	
	/** 专家-主属性 */
	public int sortp
	{
		get;
		set;
	}
	
	
	public int pType
	{
		get{
			if (_pType == -1)
			{
				// A target of "3#1" gives pType 3 and fightType 1, and an empty or non-numeric
				// piece throws FormatException.
				_pType = int.Parse(target.ToArray('#')[0]);	
			}
			return _pType;
		}
	}
	
	/** 攻避 */
	public int fightType
	{
		get{
			if (_fightType == -1)
			{
				_fightType = int.Parse(target.ToArray('#')[1]);
			}
			return _fightType;
		}
	}

	/** 主属性*/
	public int SortProperty
	{
		get
		{
			int sort = 0;
			// Any setting other than sort or sortp leaves the result at 0. The local variable
			// hides the sort property, which is why this.sort is needed.
			switch (VersionInit.Instance.versionVo.sciencePersonType)
			{
				case VersionEnum.SciencePersonType.sort:
					sort = this.sort;
					break;
				case VersionEnum.SciencePersonType.sortp:
					sort = this.sortp;
					break;
			}
			return sort;
		}
	}
}

/*
 * Serializable revive setting row with a text param and an instr number, alongside five integer
 * constants numbered 1 to 5.
 */
using System;
using DB;
[Serializable]
public class Base_revive
{
	public const int SALE = 1;
	public const int QUALITY = 2;
	public const int EXP = 3;
	public const int SALE_RATIO = 4;
	public const int OPEN_HEROLV = 5;
	public Base_revive()
	{
		
	}
	
	/**
	 * id
	 */
	public int id{ get; set; }
	
	/**
	 * 参数
	 */
	public string param{ get; set; }
	
	/**
	 * 说明
	 */
	public int instr{ get; set; }

	/// <summary>
	/// Runs ToArray(',') on param again at every read; nothing is cached.
	/// </summary>
	public String[] paramArr
	{
		get{
			return param.ToArray(',');
		}
	}

}

/*
 * Holds shared item ids, currency key strings, a color table and IndexOfID, which finds where an
 * id sits in one of the id arrays. Single ids are constants. The id groups and the color table are
 * public static arrays that are not readonly, so any caller that changes an entry changes it for
 * every other reader.
 */
using UnityEngine;

public class BaseIDSet {
	
	/// <summary>
	/// 技巧卷轴，可购买随机皮肤的道具
	/// </summary>
	public const int ITEM_SKILL_SCROLL	= 1022;
	/// <summary>
	/// 英雄升星石
	/// </summary>
	public const int ITEM_HERO_STONE		= 1010;
	/// <summary>
	/// 御兽升星石
	/// </summary>
	public const int ITEM_RIDE_STONE		= 1011;
	/// <summary>
	/// 幸运之水
	/// </summary>
	public const int ITEM_WATER			= 1090;
	/// <summary>
	/// 改名卡
	/// </summary>
	public const int ITEM_RENAME_CARD		= 1044;

	/// <summary>
	/// IndexOfID(ITEM_EXP_BOTTLE, 1002) returns 2, its position in this five-entry array.
	/// </summary>
	public static int[] ITEM_EXP_BOTTLE 		= new int[]{ 1000, 1001, 1002, 1003, 1004 };
	public static int[] ITEM_EQUIP_REFINE_DUST  = new int[]{ 1012, 1013, 1014, 1015, 1016 };
	public static int[] ITEM_LUCKY_PAPER		= new int[]{ 1017, 1018, 1019, 1020, 1021 };
	public static int[] ITEM_RASIE_STONE		= new int[]{ 1051, 1052, 1053, 1054, 1055, 1061, 1062, 1063, 1071, 1072 };
	public static int[] ITEM_EQUIP_BALL 		= new int[]{ 1121, 1122, 1123, 1124, 1125, 1126, 1211, 1212, 1213, 1214, 1215,1216};

	public const int ITEM_GOLD = 1;
	public const int ITEM_SPAR = 2;
	public const int ITEM_HONOR = 3;
	public const int ITEM_EXP = 4;
	public const int ITEM_ACTION = 5;
	public const int ITEM_BADGE = 6;
	public const int ITEM_CONSTITUTE_COIN = 7;
	public const int ITEM_CONSTITUTE_DEVOTE = 8;
	public const int ITEM_CRISTAL = 9;
	public const int ITEM_GIFT = 10;
	public const int ITEM_FOOD = 11;
	public const int ITEM_LIVELY = 12;
	public const int ITEM_FLOWER = 13;
	public const int ITEM_SOCIAL = 14;
	public const int ITEM_GEXP = 15;
	public const int ITEM_STRENGTH = 16;
	public const int ITEM_LOVE = 17;
	public const int ITEM_MOF = 18;
	public const int ITEM_POINT = 20;
	public const int ITEM_FLOCK = 19; 		//羁绊
	public const int ITEM_POOL_20 = 17002; 	//20抽
	public const int ITEM_POOL_100 = 17001; //百抽
	public const int ITEM_PUMPSCORE = 21;
	public const int ITEM_FSCOIN = 28;
	public const int ITEM_CardTicketA = 1218;
	public const int ITEM_CardTicketB = 1219;
	public const int ITEM_EQUIPPET_TRICK = 1091;
	public const int ITEM_SWEEP_TRICK = 1009;
	public const int ITEM_GLABADGE = 25;	// 冠军徽章
	public const int ITEM_CBADGE = 26;	// 竞技徽章
	public const int ITEM_EBADGE = 27;	// 护送徽章

	public const int EXPLAIN_ID_FORGET_RULE = 1;
	public const int EXPLAIN_ID_FORGE_RULE = 2;
		
	/// <summary>
	/// CommonAPI.Str2CurrencyType lowercases its input before matching. Of these keys, only "gold",
	/// "spar" and "point" equal one of its cases; "pumpScore" does not match its "pump" case.
	/// </summary>
	public const string CHAR_GOLD = "gold";
	public const string CHAR_SPAR = "spar";
	public const string CHAR_HONOR = "honor";
	public const string CHAR_EXP = "exp";
	public const string CHAR_ACTION = "action";
	public const string CHAR_BADGE = "badge";
	public const string CHAR_CONS_COIN = "consCoin";
	public const string CHAR_DEVOTE = "devote";
	public const string CHAR_CRISTAL = "cristal";
	public const string CHAR_GIFT = "gift";
	public const string CHAR_FOOD = "food";
	public const string CHAR_LIVELY = "lively";
	public const string CHAR_FLOWER = "flower";
	public const string CHAR_SOCIAL = "social";
	public const string CHAR_GEXP = "gexp";
	public const string CHAR_STRENGTH = "strength";
	public const string CHAR_LOVE = "love";
	public const string CHAR_MOF = "mof";
	public const string CHAR_FLOCK = "flock";
	public const string CHAR_POOL = "pool";
	public const string CHAR_POINT = "point";
	public const string CHAR_PUMPSCORE = "pumpScore";
	public const string CHAR_FSCOIN = "fsCoin";
	public const string CHAR_GLABADGE = "glabadge";
	public const string CHAR_CBADGE = "cbadge";
	public const string CHAR_EBADGE = "ebadge";

	public static int[] MAIN_ROLE = new int[]{1001,3000};
	/// <summary>
	/// Seven entries. Index 0 is string.Empty, so an index that starts at 1 gets "b3ff65" first.
	/// </summary>
	static string[] _COLOR = new string[] { string.Empty, "b3ff65", "86dbff", "ff90fb", "ffaa45", "ff4f4f","E87A7A" };

	/// <summary>
	/// Returns the backing array itself, so writes through COLOR change _COLOR.
	/// </summary>
	public static string[] COLOR
	{
		get {return _COLOR;}
	}

	/// <summary>
	/// 获取制定ID的下表
	/// </summary>
	/// <param name="ids"></param>
	/// <param name="id"></param>
	/// <returns></returns>
	public static int IndexOfID(int[] ids,int id)
	{
		int i = 0;
		for(; i < ids.Length; i++)
		{
			if(ids[i] == id)
			{
			    break;
			}
		}
		return i;
	}
	
}

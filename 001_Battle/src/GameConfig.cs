/*
 * Global client settings: frame rate, level caps, forge and skill ratio tables, chat limits, and
 * switches for payment features. Most values are constants or writable static fields that other
 * code reads directly. canCharge, canStarCharge, canWXCharge and canCDKey check for the keys "1"
 * to "4" in GameVO.channelC each time they are read, and CurCurrencyType reads and parses metadata
 * on every access. GAME_FRAMERATE only takes effect once SetFrame has been called.
 */
using com.pelsalio.starutil;
using UnityEngine;


public class GameConfig{

    public const int SKILL_LV_MAX = 20;
	public const int SKILL_HERO_LV_MAX = 60;
	
	public const int MYSTERY_SKILL_EQUIPED_ID = 4; 
	public const string KEY_HERO_EQUP_LIST_FILTER = "Hero.EquipListFilter";
    //帧频
    public const int GAME_FRAMERATE = 30;
	public static void SetFrame()
	{
		Application.targetFrameRate = GAME_FRAMERATE;
	}

    public static int SOCIAl_SEND_FLOWER_NUMMAX
    {
        get
        {
            // The getter always returns 3, so this value cannot be changed at run time.
            return 3;
        }
    }

    // 时区
    public static int TIMEZONE = 8;

    public static int PET_LV_MAX = 90;

    public static float[] RATIO_SKILL_BUFF_DURATION = new float[] { 0.7f, 0.3f };
    /// <summary>
    /// Each entry is the running sum of EQUIP_REFINE_EXP_SPAN: 0.25, then 0.25 + 0.25 = 0.5, then
    /// 0.75, then 1.
    /// </summary>
    public static float[] EQUIP_REFINE_EXP_TOTAL = new float[] { 0.25f, 0.5f, 0.75f, 1f };
    public static float[] EQUIP_REFINE_EXP_SPAN = new float[] { 0.25f, 0.25f, 0.25f, 0.25f };
    /// <summary>
    /// A reordering of 1 to 6 with 3 first and 1 and 2 last.
    /// </summary>
    public static int[] SORT_EQUIPS = new int[] { 3, 4, 5, 6, 1, 2 };
    /// <summary>
    /// 超级充值开关
    /// </summary>
    public static bool canSuper
    {
        // Always false, whatever the channel settings are.
        get {return false;  }
    }
    /// <summary>
    /// 充值开关
    /// </summary>
    public static bool canCharge
    {
        // Reads GameVO.channelC on every access, so a change to that dictionary is seen at once.
        get { return GameVO.channelC.ContainsKey("1"); }
    }
    /// <summary>
    /// 充值开关
    /// </summary>
    public static bool canStarCharge
    {
        get { return GameVO.channelC.ContainsKey("2"); }
    }
    /// <summary>
    /// 充值开关
    /// </summary>
    public static bool canWXCharge
    {
        get { return GameVO.channelC.ContainsKey("3"); }
    }
    /// <summary>
    /// cd key开关
    /// </summary>
    public static bool canCDKey
    {
        get { return GameVO.channelC.ContainsKey("4"); }
    }
    public static int FORGE_COMPOSE_QUALITY_NUM = 5;
    /// <summary>
    /// These two tables use the same indexes 0 to 6, so index 3 reads 4 here and 2000 from
    /// FORGE_COMPOSE_COIN_COST.
    /// </summary>
    public static int[] FORGE_COMPOSE_QUALITY_MAT_NUM = new[] { 0, 0, 4, 4, 3, 2, 0 };
    public static int[] FORGE_COMPOSE_COIN_COST = new[] { 0, 0, 500, 2000, 5000, 10000, 0 };
    /// <summary>
    /// This table has eight entries, indexes 0 to 7, while FORGE_DECOMPOSE_CRISTAl_EXTRA_PERCENT
    /// has six, indexes 0 to 5.
    /// </summary>
    public static int[] FORGE_DECOMPOSE_CRISTAL_NUM = new[] { 0, 50, 120, 300, 600, 1440, 3000, 0 };
	public static float[] FORGE_DECOMPOSE_CRISTAl_EXTRA_PERCENT = new[] {0, 0.4f, 0.6f, 0.8f, 1f, 1.2f};
	public const float FORGE_DECOMPOSE_HERO_COIN_COE = 0.8f;
	public const float FORGE_DECOMPOSE_HERO_CARD_COE = 0.8f;
	public const float FORGE_DECOMPOSE_HERO_EXP_COE = 0.75f;
	public const float FORGE_DECOMPOSE_HERO_STONE_COE = 1f;

	public const float FORGE_DECOMPOSE_EQUIP_COIN_COE = 0.75f;
	public const float FORGE_DECOMPOSE_EQUIP_DUST_COE = 0.75f;
	public const int FORGE_DECOMPOSE_COIN_COST = 100;

	public const int EQUIP_LV_MAX = 120;
	public const int EQUIP_REFINE_LV_MAX = 12;
    public const float RATIO_HP_PER = 0.5f;

	public const int GEMS_COMPOSE_NUM = 3;
 //************************************************************
    //------------------ 技能
    public static int[] SKILL_BUY_COST = new int[] { 15, 30, 30, 60 };
    public static float SKILL_BUFF_AT_LEAST_TIME = 2f;
    //英雄界面CD
    public static float[] RATIO_SKILL_CD = new float[] { 1f, 0f };
    public static float[] RATIO_SKILL_FIGHTPOWER = new float[] { 1.7f, 0.02f };
    public static float RATIO_RIDE_PROPERTY = 0.25f;
    public static float RATIO_ATK2 = 0.8f;
    public static float RATIO_USER_SKILL_BUFF_START = 0.5f;
    public static float RATIO_TALENT_BASE_PROPERTY = 0.5f;
    public static float RATIO_SKILL_LV_PROPERTY = 0.8f;
    public static float RATIO_PET_BASE_PROPERTY = 0.5f;
    public static float[] RATIO_EQUIP = new float[] { 0.3f, 0.7f };

    // 战力
    public static float[] RATIO_FIGHTPOWER_PROPERTY = new float[] { 0.306f, 2.295f, 3.059f, 2.295f, 3.059f };
    public static float[] RATIO_FIGHTPOWER_SKILL = new float[] { 1f, 1f };
    public static float RATIO_ATK_FIGHT = 2.0955f;
    public static float RATIO2_ATK_FIGHT = 2f;

    public static string coverSdkImage = string.Empty;

    public static int SOCIAl_ACTION_GET_NUMMAX = 20;

    /// <summary>
    /// 是否是测试服
    /// </summary>
    public static int _testServer = 0;
    /// <summary>
    /// A read-only view, but the public _testServer behind it can be written directly.
    /// </summary>
    public static int testServer
    {
        get { return _testServer; }
    }


    //新手引导 城镇及战斗中技能数值 技能3 大招强制满怒气
    public static float[] RageArray = new float[] { 5f, 20f, 0f, 100f, 10f };



	public static int EQUIP_MASTER_STRENGTHEN_LV_MAX = 12;
	public static int EQUIP_MASTER_STRENGTHEN_RANGE = 10;
	
	public static int EQUIP_MASTER_REFINE_LV_MAX = 12; 
	public static int EQUIP_MASTER_REFINE_RANGE = 1;

	public static bool playCoverLogo = true;
    public static string playCoverFangChenMi = "Empty2";

    public const int SOCIAl_ACTION_GET = 3;
    public const int SOCIAl_ACTION_SEND_CB = 0;
    public const int CHAT_SYSTEM_NUM = 20;
    public const int CHAT_PRIVATE_NUM = 20;
    public const int CHAT_WORLD_NUM = 50;
    public const int CHAT_GUILD_NUM = 50;

    public const int CHEST_OPEN_NUM = 50;
    public static int EXIT_GUILD_TIME_REFRESH = 24;

    public const int ARTIFACTPOINTNUM = 8;
    public static CurrencyType CurCurrencyType
    {
        get
        {
            // Any metadata text other than the literal "[CurrencyType]" is parsed as a
            // CurrencyType member name. Text that names no member makes Enum.Parse throw
            // ArgumentException. GetMeta is called twice on this path.
            if(StarUtil.GetMeta("SJSH_Config", "CurrencyType") != "[CurrencyType]")
            {
                return (CurrencyType)System.Enum.Parse(typeof(CurrencyType), StarUtil.GetMeta("SJSH_Config", "CurrencyType"));
            }
            else
            {
                return CurrencyType.Rmb;
            }
        }
    }

}

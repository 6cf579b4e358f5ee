/// <summary>
/// Names of the rows of the base_game_data table (column name) that DataPort.gameConfig reads.
/// </summary>
public static class GameConfigName
{
	/// <summary>
	/// Each value is the row key itself and matches its constant's name. Changing a value changes
	/// which row is read, while renaming a constant does not.
	/// </summary>
	public const string EQUIP_LV_MAX = "EQUIP_LV_MAX";
	public const string EQUIP_MASTER_DATA = "EQUIP_MASTER_DATA";
	public const string EQUIP_REFINE_LV_MAX = "EQUIP_REFINE_LV_MAX";
	public const string FORMATION_NUM = "FORMATION_NUM";
	public const string RATIO2_ATK_FIGHT = "RATIO2_ATK_FIGHT";
	public const string RATIO_ADD_PVP = "RATIO_ADD_PVP";
	public const string RATIO_ATK2 = "RATIO_ATK2";
	public const string RATIO_ATK_FIGHT = "RATIO_ATK_FIGHT";
	public const string RATIO_EQUIP = "RATIO_EQUIP";
	public const string RATIO_FIGHTPOWER_PROPERTY = "RATIO_FIGHTPOWER_PROPERTY";
	public const string RATIO_HP_PER = "RATIO_HP_PER";
	public const string RATIO_PVP_HP = "RATIO_PVP_HP";
	public const string RATIO_SKILL_BUFF_DURATION = "RATIO_SKILL_BUFF_DURATION";
	public const string RATIO_SKILL_CD = "RATIO_SKILL_CD";
	public const string RATIO_SKILL_LV_PROPERTY = "RATIO_SKILL_LV_PROPERTY";
	public const string RATIO_USER_SKILL_BUFF_START = "RATIO_USER_SKILL_BUFF_START";
	public const string SKILL_ATK_TYPE = "SKILL_ATK_TYPE";
	public const string SKILL_BUFF_AT_LEAST_TIME = "SKILL_BUFF_AT_LEAST_TIME";
	public const string SKILL_HIT_RATE = "SKILL_HIT_RATE";
	public const string SKILL_LV_DATA = "SKILL_LV_DATA";
	/// <summary>
	/// Constants are listed alphabetically by key. Their order has no effect, since each one is
	/// referenced by name.
	/// </summary>
	public const string SKILL_RESET = "SKILL_RESET";
}

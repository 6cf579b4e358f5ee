/// <summary>
/// Panel names used by the mission jumps; each value is the panel's name (see UIViewName), so
/// it can go straight to MainController.OpenUI / CloseUI or be compared with a mission's jump.
/// </summary>
public static class UIEnum
{
	/// <summary>
	/// Each value is spelled exactly like its constant's name, and == on strings is ordinal and
	/// case-sensitive, so a string that differs by one letter or by case matches nothing here.
	/// Being const, each value is copied into the calling code at compile time, so changing one
	/// needs its users rebuilt.
	/// </summary>
	public const string ActivityYY = "ActivityYY";
	public const string Charge = "Charge";
	public const string ChouCardV2 = "ChouCardV2";
	public const string Copy = "Copy";
	public const string CopyActivList = "CopyActivList";
	public const string CopyActivList_boar = "CopyActivList_boar";
	public const string CopyActiv_dig = "CopyActiv_dig";
	public const string CopySelect = "CopySelect";
	public const string DressUp = "DressUp";
	public const string EquipPetStrengthen = "EquipPetStrengthen";
	public const string EquipsRefine = "EquipsRefine";
	public const string EquipsStone = "EquipsStone";
	public const string EquipsStrengthen = "EquipsStrengthen";
	public const string GoldPointing = "GoldPointing";
	public const string GuildMain = "GuildMain";
	public const string GulfTreasure = "GulfTreasure";
	public const string HeroPet = "HeroPet";
	public const string HeroPetProperty = "HeroPetProperty";
	public const string HeroUpgradeMainRole = "HeroUpgradeMainRole";
	public const string Ladder = "Ladder";
	public const string LadderMonth = "LadderMonth";
	public const string MaidLive2D = "MaidLive2D";
	public const string Main = "Main";
	public const string Mission = "Mission";
	public const string NpcTalkV2 = "NpcTalkV2";
	public const string RideDressUp = "RideDressUp";
	public const string SignMthPanel = "SignMthPanel";
	public const string Social = "Social";
	public const string SuperEquip = "SuperEquip";
	public const string TowerPanel = "TowerPanel";
	public const string WorldBoss = "WorldBoss";
	/// <summary>
	/// These two values are lowercase, unlike the rest; a capitalised spelling such as "Title"
	/// would not equal them.
	/// </summary>
	public const string scene_gulftreasure = "scene_gulftreasure";
	public const string title = "title";
}

/// <summary>
/// Data given to the "Mission" panel to pick its page: the main missions or the daily missions
/// (the same strings Port_guideStrengthen opens it with).
/// </summary>
public static class MissionController
{
	public const string Type_Main = "mission";
	public const string Type_Day = "missionDaily";
}

/// <summary>
/// Plan types shown inside the special activity panel (ActivityYYSpecialPanelController). The
/// value is Base_plan.type, which is also the index of the panel prefab; ActivityYYController sends
/// the types 4, 5, 6, 8 and 11 to this panel.
/// </summary>
public enum ActivittyYYTabType
{
	DaySign = 3,
	Snatch = 4,
	Shop = 5,
	LuckyGame = 6,
	TreasureHunt = 8,
	EggGame = 11,
}

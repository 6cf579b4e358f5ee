/// <summary>
/// Plan types (Base_plan.type) that ActivityYY opens directly. The values are the type numbers the
/// activity panels switch on: 4 is the snatch event (PointShopController), 5 the limited shop,
/// 6 the lucky wheel and 13 the turn disc (ActivityYYController.OnClickPanel).
/// </summary>
public enum PlanEnum
{
	SingleSnatch = 4,
	Limit = 5,
	LuckyGame = 6,
	TurnDisc = 13,
}

/// <summary>
/// The fight bag that dropped goods fly to.
/// </summary>
public static class FightBackpack
{
	/// <summary>
	/// Goods types of GoodsController.OpenCoin; gold is type 0, its default.
	/// </summary>
	public enum Type
	{
		金币 = 0,
	}
}

/// <summary>
/// Kinds of material the composite panel and its rule text show.
/// </summary>
public static class EnumType
{
	public enum DisplayType
	{
		SoulStone,      //魂石
		Bible,          //天书
	}
}

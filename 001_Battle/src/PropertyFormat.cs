/// <summary>
/// Decimal places for Property.ToFieldDictionary: Num for flat stats, Exp for rate stats shown as
/// percentages (the method's own defaults).
/// </summary>
public static class PropertyFormat
{
	public const int Num = 0;
	public const int Exp = 1;
}

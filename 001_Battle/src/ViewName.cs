/// <summary>
/// Panel names the dress screens jump to (the same values as in UIViewName).
/// </summary>
public static class ViewName
{
	public const string ActivityYY = "ActivityYY";
	public const string ChouCardV2 = "ChouCardV2";
	public const string Exchange = "Exchange";
	public const string VIP = "VIP";
}

/// <summary>
/// Shared helpers of the shop screens, imported with "using static GameCommon" (EExchange, GMShop*).
/// Those screens use no member of it.
/// </summary>
public static class GameCommon
{
}

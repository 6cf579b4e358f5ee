/// <summary>
/// The composite furnace: isOperating is set while a composite request and its animation run, so
/// no second one starts.
/// </summary>
public static class FurnaceSys
{
	public static bool isOperating = false;
}

/// <summary>
/// Panel names of the forge screens (the same values as UIViewName.FORGE / FORGEMATERIAL).
/// </summary>
public static class PageName
{
	public const string Forge = "Forge";
	public const string ForgeMaterial = "ForgeMaterial";
}

/// <summary>
/// Fixed names of the client's scenes that more than one class loads or tests for.
/// </summary>
public static class DataConfig
{
	/// <summary>
	/// The first scene: login, server choice and resource update (Cover, VersionInit, LogoScript).
	/// Logging out or quitting the game goes back to it.
	/// </summary>
	public const string coverName = "Cover";
}

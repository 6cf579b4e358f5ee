/// <summary>
/// Shared names of the game.
/// </summary>
public static class Constants
{
	/// <summary>
	/// Common sound groups, played by name through Master Audio.
	/// </summary>
	public enum CommonVoice
	{
		HeroExpUp,
	}
}

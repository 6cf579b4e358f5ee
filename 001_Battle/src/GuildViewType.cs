/// <summary>
/// Tabs of the guild information panel; the first one is the information page.
/// </summary>
public enum GuildViewType
{
	INFO = 0,
}

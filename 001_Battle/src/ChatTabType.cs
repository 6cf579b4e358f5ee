/// <summary>
/// Tabs of the chat panel, in the order of its TabController; a ChatJumpType opens the tab of the
/// same number (NOT opens the world tab).
/// </summary>
public enum ChatTabType
{
	WORLD,
	GUILD,
	PRIVATE,
	NOTICE,
}

/// <summary>
/// Guild member duty (User_guild_member.duty): 0 member, 1 elder, 2 leader.
/// </summary>
public enum GDUTY
{
	CHAIRMAN = 2,
}

/// <summary>
/// Animator state names compared with RoleBase.curretStuts.
/// </summary>
public static class RoleStatus
{
	public const string Idle = "Idle";
	public const string Aoyi = "Aoyi";
	public const string Change = "Change";
}

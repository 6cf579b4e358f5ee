/// <summary>
/// Animator state names of a role, set through ToString.
/// </summary>
public enum RoleAni
{
	Idle,
}

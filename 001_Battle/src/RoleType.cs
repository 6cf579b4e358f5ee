/// <summary>
/// Side names stored in FightRoleVo.type and compared through ToString.
/// </summary>
public enum RoleType
{
	enemy,
}

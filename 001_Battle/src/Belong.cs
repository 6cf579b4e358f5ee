/// <summary>
/// The side a fighter belongs to, as stored in FightRoleVo.type ("Role" is the player's side).
/// </summary>
public static class Belong
{
	public const string ROLE = "Role";
}

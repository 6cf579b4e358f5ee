/// <summary>
/// Three appear positions: left 0, middle 1 and right 2.
/// </summary>
public enum RoleAppearPos
{
	Left=0,
	Middle=1,
	Right=2
}

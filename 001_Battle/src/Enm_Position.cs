/// <summary>
/// Equip slots, numbered as Base_equip.type (slot 1 first).
/// </summary>
public enum Enm_Position
{
	Position_1 = 1,
}

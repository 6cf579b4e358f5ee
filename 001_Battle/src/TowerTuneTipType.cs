/// <summary>
/// Tower tip kinds, with None as the default value 0.
/// </summary>
public enum TowerTuneTipType
{
	None,
	Sneak,
	Energy,
	Wave,
}

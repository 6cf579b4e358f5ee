namespace Weak.Step
{
	/// <summary>
	/// Steps of WeakTip_StMisFirstRoleEquipStrong: BeginStrength is the step that opens the
	/// strengthening of the equipped weapon.
	/// </summary>
	public enum StMisFirstRoleEquipStrong
	{
		BeginStrength = 2,
	}
}

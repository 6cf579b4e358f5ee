/// <summary>
/// The value 4 is not used; Passive is 5.
/// </summary>
public enum SkillType
{
	/// <summary>
	/// 攻击
	/// </summary>
	Attack = 0,
	/// <summary>
	/// 通用
	/// </summary>
	Common = 1,
	/// <summary>
	/// 蓄力
	/// </summary>
	FocusEnergy = 2,
	/// <summary>
	/// 秘技
	/// </summary>
	Mystery = 3,
	/// <summary>
	/// 被动技能
	/// </summary>
	Passive = 5,
}

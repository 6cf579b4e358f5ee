public enum RoleStateType
{
	/// <summary>
	/// 受击控制类
	/// </summary>
	Control = 0,
	/// <summary>
	/// 攻击状态类
	/// </summary>
	Atk = 1,
	/// <summary>
	/// 技能类
	/// </summary>
	Skill = 2,
	/// <summary>
	/// 移动跳转类
	/// </summary>
	Mov = 3
}

namespace Battle.Enum
{
	/// <summary>
	/// 可能状态 - 受击抬起来是无法进行操作
	/// </summary>
	public enum PossibleStates
	{
		/// <summary>
		/// 站立
		/// </summary>
		Stand,
		/// <summary>
		/// 蹲
		/// </summary>
		Crouch,
		/// <summary>
		/// 跳起来
		/// </summary>
		StraightJump,
		/// <summary>
		/// 前跳
		/// </summary>
		ForwardJump,
		/// <summary>
		/// 后调
		/// </summary>
		BackJump,
		/// <summary>
		/// 出下地
		/// </summary>
		Down
	}
}

namespace Battle.Enum
{
	/// <summary>
	/// 根据哪个物体
	/// </summary>
	public enum GameObjectBasedUpon
	{
		/// <summary>
		/// 自己
		/// </summary>
        Owner,
		/// <summary>
		/// 目标
		/// </summary>
        Target,
        Self = Owner,
        Root = Owner,
	}
}

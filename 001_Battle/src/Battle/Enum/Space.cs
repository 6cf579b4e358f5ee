namespace Battle.Enum
{
	/// <summary>
	/// 生成特效所父物体所在的空间
	/// </summary>
	public enum Space
	{
		/// <summary>
		/// 世界
		/// </summary>
        World = 0,
		/// <summary>
		/// 自己下面
		/// </summary>
        Self = 1,
		/// <summary>
		/// 场景
		/// </summary>
        Root = 2,
        Nothing = World,
	}
}

namespace Battle
{
	/// <summary>
	/// 受击结果数据
	/// </summary>
	public struct GetHitResult {
		/// <summary>
		/// 是否受到攻击
		/// </summary>
		public bool isHit;

		/// <summary>
		/// 是否自动飞起
		/// </summary>
		public bool isAirHit;

		/// <summary>
		/// 是否抵挡住了攻击
		/// </summary>
		public bool isArmor;

		/// <summary>
		/// 是否是miss
		/// </summary>
		public bool isMiss;

		/// <summary>
		/// Set apart from isHit, so a hit can come with no animation.
		/// </summary>
		public bool isPlayAnimation;
	}
}

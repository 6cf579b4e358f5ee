namespace Battle.Enum
{
    /// <summary>
    /// 攻击类型
    /// </summary>
    public enum HitType
    {
        /// <summary>
        /// 伤害
        /// </summary>
        Damage,
		/// <summary>
		/// 助攻
		/// </summary>
        Help,
		/// <summary>
		/// Buff
		/// </summary>
        Buff,

        /// <summary>
        /// 只做测试用不受击
        /// </summary>
        OnlyTestHit = 100,
        /// <summary>
        /// 无伤
        /// </summary>
        NODamage,

		/// <summary>
		/// 强势 - 任何时候都造成伤害
		/// </summary>
		HeroicPriority,

        Normal = Damage,
        Hit = Damage,
    }
}

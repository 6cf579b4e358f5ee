namespace Battle
{
	/// <summary>
	/// 进入触发器的类型
	/// </summary>
	public enum OnTriggerType
	{
		/// <summary>
		/// Default, Hit and Blockable match the two target dictionaries.
		/// </summary>
		Default,
		Hit,
		Blockable
	}
}

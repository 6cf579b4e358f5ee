/// <summary>
/// Enum values and FormerlySerializedAs names keep data saved under the old names loading, so don't
/// remove the attributes.
/// </summary>
[System.Serializable]
public enum PlayerSide
{
	/// <summary>
	/// 友方
	/// </summary>
	[UnityEngine.Serialization.FormerlySerializedAs( "Player" )]
	Friend = 0,
	/// <summary>
	/// 敌人
	/// </summary>
	[UnityEngine.Serialization.FormerlySerializedAs( "Npc" )]
	Enemy,
}

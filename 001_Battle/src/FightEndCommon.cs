/// <summary>
/// 	PVE之外的战斗结算
/// </summary>
public class FightEndCommon : IFightEndType
{
	/// <summary>
	/// Result of a non-PVE battle; win is an int flag, not a bool.
	/// </summary>
	public int cid;
	public int starNum;
	public int getGold;
	//赢了?
	public int win;
}

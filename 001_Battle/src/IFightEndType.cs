/// <summary>
/// Marks a battle result (FightEndCommon, FightEndLadder).
/// </summary>
public interface IFightEndType
{
}

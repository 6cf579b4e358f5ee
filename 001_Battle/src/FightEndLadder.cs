/// <summary>
/// Ladder fight-end type that adds no fields to IFightEndType.
/// </summary>
public class FightEndLadder : IFightEndType
{
}

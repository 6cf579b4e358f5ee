/// <summary>
/// Ride skill states valued 0 to 2; NoSkill is CanNot's value 0.
/// </summary>
public enum RideSkillState
{
    CanNot = 0,
    Once = 1,
    Infinity = 2,
    NoSkill = CanNot,
}

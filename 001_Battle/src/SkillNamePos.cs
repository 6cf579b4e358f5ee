/// <summary>
/// Skill name placement, with None 0 as the default value.
/// </summary>
public enum SkillNamePos
{
    None=0,
    Up=1,
    Down=2,
}

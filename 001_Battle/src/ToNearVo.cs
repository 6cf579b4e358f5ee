/// <summary>
/// Settings of an AI approach step: whether a skill may be used on the way, the chance to sprint
/// instead of walking, and the chance to step back to the longest attack distance once near.
/// </summary>
public class ToNearVo
{
	public bool canSkill = true;
	public float sprintRate;
	public float backToMaxAtkDisRate;
}

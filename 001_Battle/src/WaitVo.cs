/// <summary>
/// Settings of an AI wait step: whether a skill may be used while waiting.
/// </summary>
public class WaitVo
{
	public bool canSkill = true;
}

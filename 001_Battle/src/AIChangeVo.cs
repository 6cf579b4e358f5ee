/// <summary>
/// One step of an AI action: what to do and its setting (a RandomFloat time, a ToNearVo, or the
/// name of the attack to use).
/// </summary>
public class AIChangeVo
{
	public AIChangeType type;
	public object data;
}

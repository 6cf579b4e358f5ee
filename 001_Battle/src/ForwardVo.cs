/// <summary>
/// Settings of an AI forward step: how long it walks.
/// </summary>
public class ForwardVo
{
	public RandomFloat time;
}

/// <summary>
/// Hurt bookkeeping a role may hold; it carries nothing yet.
/// </summary>
public class HurtData
{
}

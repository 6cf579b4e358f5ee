/// <summary>
/// Adds nothing to RoleBase; Ride_Role derives from it.
/// </summary>
public class Role : RoleBase
{
}

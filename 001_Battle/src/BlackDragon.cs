/// <summary>
/// Boss B_BlackDragon: a fighter hit by its Attack2 breaks off its skill and stands still for a
/// moment (RoleBase.SpecialBoss); the camera locks on it (cameraManager).
/// </summary>
public class BlackDragon : Enmey {
}

/// <summary>
/// Boss B_Iron_Dragon: a fighter killed by its Skill4 is hidden first, so the death counts as a
/// stealth death (RoleBase.SpecialBoss); the camera locks on it (cameraManager).
/// </summary>
public class Boss_Iron_Dragon : Enmey {
}

/// <summary>
/// State of a special slot of an artifact (User_artifact.spec): 0 locked, 1 ready to unlock,
/// 2 unlocked (its wings are shown).
/// </summary>
public enum TproArtifactSpec
{
	Wings = 2,
}

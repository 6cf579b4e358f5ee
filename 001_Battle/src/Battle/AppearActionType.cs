/*
 * Three ways an actor can appear: standing, rushing or appearing.
 */
namespace Battle
{
	public enum AppearActionType
	{
		Stand,
		Rush,
		Appear
	}
}

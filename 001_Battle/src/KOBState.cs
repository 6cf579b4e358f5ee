/// <summary>
/// Stages of the king of battle (Port_KingOfBattle.State): 1 enroll, 2 preliminaries, 3 their
/// end, 4 the round of sixteen (guesses allowed up to here), 5 to 8 the later rounds, 9 the result.
/// </summary>
public enum KOBState
{
	ROUND16_CLOSE = 5,
}

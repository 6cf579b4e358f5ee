/// <summary>
/// Vampire boss. While Vampire is set, FightEntrance counts each enemy death off VampireNum.
/// </summary>
public class Boss_Vampire : Enmey {
	public static bool Vampire = false;
	public static int VampireNum = 0;
}

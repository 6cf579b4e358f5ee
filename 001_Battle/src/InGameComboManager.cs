using UnityEngine;

/// <summary>
/// Counts the combo of hits on enemies: every hit within comboKeepTime of the last one adds to
/// the combo, a longer gap starts a new one. maxCombo keeps the best combo of the fight.
/// </summary>
public class InGameComboManager : M.BaseISingleton<InGameComboManager>
{
	public float comboKeepTime = 2f;
	public int combo;
	public int maxCombo;
	private float lastTime = float.NegativeInfinity;

	public void SetCombo()
	{
		if (Time.time - lastTime > comboKeepTime)
		{
			combo = 0;
		}
		lastTime = Time.time;
		combo++;
		if (combo > maxCombo)
		{
			maxCombo = combo;
		}
	}
}

// What the start watches for while the loop runs: the town (MainController started, and after a battle only once the player
// left its result screen, Fight.cs), or the connection error the game itself shows; and the battle's states as they step.
using System;
using UnityEngine;

static class Watch
{
	public static bool Done, Goal;
	public static string Reached, Last, Battle;
	static int townFrames;

	public static void OnLog(string message, string stack, LogType type) { if (!string.IsNullOrEmpty(message)) Last = message.Split('\n')[0]; }

	public static void Check()
	{
		townFrames = Kit.Live("MainController") != null && Fight.Over ? townFrames + 1 : 0;
		var battle = Kit.Live("Battle.InGameManager");
		var state = battle == null ? null : Kit.Get(Kit.Get(battle, "m_StateManager"), "<CurrentState>k__BackingField");
		if (state != null && state.GetType().Name != Battle) Console.WriteLine("[start] battle state " + (Battle = state.GetType().Name));
		if (townFrames > 1) End("the town: MainController.Start ran" + (Fight.Left ? ", after the battle's result" : ""), true);
		else if (Kit.Live("TipDialogTop_Cover") is Component tip)
			End("the game's own error: its retry dialog (TipDialogTop_Cover) \"" + Kit.TextOf(tip, "txtContent") + "\"", false);
	}

	static void End(string what, bool goal) { Done = true; Goal = goal; Reached = what; }
}

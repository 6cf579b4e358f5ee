// What the start watches for while the loop runs: the town (its steps in Town.cs; after a battle only once the player
// left its result screen, Fight.cs), the first battle's or the town's teaching waiting at a step the player did, or the connection
// error the game itself shows; and the battle's states as they step.
// An exception out of the game's code once the town begins to load ends the run.
using System;
using UnityEngine;

static class Watch
{
	public static bool Done, Goal;
	public static string Reached, Last, Battle;

	public static void OnLog(string message, string stack, LogType type)
	{
		if (!string.IsNullOrEmpty(message)) Last = message.Split('\n')[0];
		if (type == LogType.Exception && Town.Entered && !Done)
			End("an exception in the town: " + Last + " " + Array.Find(stack.Split('\n'), l => l.TrimStart().StartsWith("at "))?.Trim(), false);
	}

	public static void Check()
	{
		if (Fight.Over)
			for (string step; !Done && (step = Town.Next()) != null;) Console.WriteLine("[start] " + step);
		var battle = Kit.Live("Battle.InGameManager");
		var state = battle == null ? null : Kit.Get(Kit.Get(battle, "m_StateManager"), "<CurrentState>k__BackingField");
		if (state != null && state.GetType().Name != Battle) Console.WriteLine("[start] battle state " + (Battle = state.GetType().Name));
		if (Done) return;
		if (Town.Reached) End("the town: " + (Fight.Left ? "after the battle's result, " : "") + Town.Steps, true);
		else if (battle != null && Tutorial.Running && Tutorial.Waiting != null)
			End("the first battle: its teaching waits at its step \"" + Tutorial.Waiting + "\"", false);
		else if (Tutorial.InTown && Tutorial.Waiting != null)
			End("the town: its teaching waits at its step \"" + Tutorial.Waiting + "\"", false);
		else if (Kit.Live("TipDialogTop_Cover") is Component tip)
			End("the game's own error: its retry dialog (TipDialogTop_Cover) \"" + Kit.TextOf(tip, "txtContent") + "\"", false);
	}

	static void End(string what, bool goal) { Done = true; Goal = goal; Reached = what; }
}
